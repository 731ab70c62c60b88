// Replacement for the iTween plugin: only the members the game calls. Not the original code.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>One running tween: a component on the object it moves or scales, stepped on the frame loop.
/// A new tween replaces a running one of the same kind (move, or scale/punch) on the same object.</summary>
public class iTween : MonoBehaviour
{
	enum Kind { Move, Scale, Punch }

	static readonly List<iTween> s_Running = new List<iTween>();

	Kind m_Kind;
	float m_Time = 1f, m_Delay, m_Elapsed;
	bool m_Local, m_Begun, m_Stopped, m_Paused;
	Func<float, float> m_Ease = EaseOutExpo;
	Vector3 m_From, m_To, m_Amount;
	float?[] m_Axes = new float?[3];
	bool m_HasBase;

	/// <summary>Builds a Hashtable from key, value, key, value ... pairs.</summary>
	public static Hashtable Hash(params object[] args)
	{
		var h = new Hashtable(args.Length / 2);
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	/// <summary>Moves to "position" and/or "x", "y", "z" (world, or local with "islocal") over "time" after "delay", with "easetype".</summary>
	public static void MoveTo(GameObject target, Hashtable args) => Launch(target, args, Kind.Move);
	/// <summary>Scales (localScale) to "scale" and/or "x", "y", "z" over "time" after "delay", with "easetype".</summary>
	public static void ScaleTo(GameObject target, Hashtable args) => Launch(target, args, Kind.Scale);
	/// <summary>Shakes localScale by "amount" (or "scale") and/or "x", "y", "z" and settles back to where it was, over "time" after "delay".</summary>
	public static void PunchScale(GameObject target, Hashtable args) => Launch(target, args, Kind.Punch);

	/// <summary>Stops and removes the tweens on the object (and its children when includechildren).</summary>
	public static void Stop(GameObject target, bool includechildren)
	{
		if (!target) return;
		foreach (iTween t in includechildren ? target.GetComponentsInChildren<iTween>(true) : target.GetComponents<iTween>()) t.Kill();
	}
	/// <summary>Freezes every running tween where it is.</summary>
	public static void Pause() { foreach (iTween t in s_Running.ToArray()) if (t) t.m_Paused = true; }
	/// <summary>Lets every paused tween carry on from where it was.</summary>
	public static void Resume() { foreach (iTween t in s_Running.ToArray()) if (t) t.m_Paused = false; }

	static void Launch(GameObject target, Hashtable args, Kind kind)
	{
		if (!target) return;
		iTween replaced = null;
		foreach (iTween old in target.GetComponents<iTween>())
			if (!old.m_Stopped && (old.m_Kind == Kind.Move) == (kind == Kind.Move)) { replaced = old; old.Kill(); }
		var t = target.AddComponent<iTween>();
		t.m_Kind = kind;
		args = args ?? new Hashtable();
		if (args["time"] != null) t.m_Time = Mathf.Max(0f, Convert.ToSingle(args["time"]));
		if (args["delay"] != null) t.m_Delay = Convert.ToSingle(args["delay"]);
		if (args["islocal"] != null) t.m_Local = Convert.ToBoolean(args["islocal"]);
		if (args["easetype"] != null) t.m_Ease = Ease(args["easetype"].ToString());
		object whole = kind == Kind.Move ? args["position"] : kind == Kind.Scale ? args["scale"] : args["amount"] ?? args["scale"];
		if (whole is Vector3 v) for (int i = 0; i < 3; i++) t.m_Axes[i] = v[i];
		string[] names = { "x", "y", "z" };
		for (int i = 0; i < 3; i++) if (args[names[i]] != null) t.m_Axes[i] = Convert.ToSingle(args[names[i]]);
		// A punch that cuts into another keeps the rest value of the first, so repeated punches do not drift.
		if (kind == Kind.Punch && replaced != null && replaced.m_Kind == Kind.Punch && (replaced.m_Begun || replaced.m_HasBase)) { t.m_From = replaced.m_From; t.m_HasBase = true; }
		s_Running.RemoveAll(x => !x);
		s_Running.Add(t);
	}

	void Kill() { m_Stopped = true; s_Running.Remove(this); Destroy(this); }
	void OnDestroy() => s_Running.Remove(this);

	Vector3 Value
	{
		get => m_Kind != Kind.Move ? transform.localScale : m_Local ? transform.localPosition : transform.position;
		set { if (m_Kind != Kind.Move) transform.localScale = value; else if (m_Local) transform.localPosition = value; else transform.position = value; }
	}

	void Update()
	{
		if (m_Stopped || m_Paused) return;
		float dt = Time.deltaTime;
		if (m_Delay > 0f) { m_Delay -= dt; if (m_Delay > 0f) return; dt = -m_Delay; m_Delay = 0f; }
		if (!m_Begun)
		{
			m_Begun = true;
			if (!m_HasBase) m_From = Value;
			for (int i = 0; i < 3; i++)
			{
				m_To[i] = m_Kind == Kind.Punch ? m_From[i] : m_Axes[i] ?? m_From[i];
				m_Amount[i] = m_Axes[i] ?? 0f;
			}
		}
		m_Elapsed += dt;
		float p = m_Time <= 0f ? 1f : Mathf.Clamp01(m_Elapsed / m_Time);
		if (p >= 0.9999f) { Value = m_To; Kill(); return; }
		Value = m_Kind == Kind.Punch ? m_From + m_Amount * Punch(p) : m_From + (m_To - m_From) * m_Ease(p);
	}

	// ---- curves: p runs 0..1 ----
	/// <summary>Shake for a punch: starts at 0, swings out to about the amount, rings 2.5 times, dies out to 0.</summary>
	static float Punch(float p) => Mathf.Sin(p * Mathf.PI * 5f) * (1f - p) * (1f - p) * 1.2f;

	static Func<float, float> Ease(string name)
	{
		switch (name.ToLowerInvariant())
		{
			case "linear": return p => p;
			case "easeinback": return EaseInBack;
			case "easeoutelastic": return EaseOutElastic;
			case "easeoutexpo": return EaseOutExpo;
			default: Debug.LogWarning("iTween: unknown easetype " + name + ", using easeOutExpo"); return EaseOutExpo;
		}
	}
	static float EaseOutExpo(float p) => p >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * p);
	/// <summary>Pulls back a little (to about -10 %) before going to the end.</summary>
	static float EaseInBack(float p) { const float s = 1.70158f; return p * p * ((s + 1f) * p - s); }
	/// <summary>Shoots past the end and rings into it.</summary>
	static float EaseOutElastic(float p) =>
		p <= 0f ? 0f : p >= 1f ? 1f : Mathf.Pow(2f, -10f * p) * Mathf.Sin((p * 10f - 0.75f) * (2f * Mathf.PI / 3f)) + 1f;
}
