// Stand-in for the Unity engine: Animator, AnimatorStateInfo, RuntimeAnimatorController, legacy Animation and
// AnimationState, AnimationClip, AnimationEvent, HumanBodyBones (values held; no clip plays). Not Unity's code.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum HumanBodyBones
	{
		Hips, LeftUpperLeg, RightUpperLeg, LeftLowerLeg, RightLowerLeg, LeftFoot, RightFoot, Spine, Chest, Neck, Head,
		LeftShoulder, RightShoulder, LeftUpperArm, RightUpperArm, LeftLowerArm, RightLowerArm, LeftHand, RightHand,
		LeftToes, RightToes, LeftEye, RightEye, Jaw,
		LeftThumbProximal, LeftThumbIntermediate, LeftThumbDistal, LeftIndexProximal, LeftIndexIntermediate, LeftIndexDistal,
		LeftMiddleProximal, LeftMiddleIntermediate, LeftMiddleDistal, LeftRingProximal, LeftRingIntermediate, LeftRingDistal,
		LeftLittleProximal, LeftLittleIntermediate, LeftLittleDistal,
		RightThumbProximal, RightThumbIntermediate, RightThumbDistal, RightIndexProximal, RightIndexIntermediate, RightIndexDistal,
		RightMiddleProximal, RightMiddleIntermediate, RightMiddleDistal, RightRingProximal, RightRingIntermediate, RightRingDistal,
		RightLittleProximal, RightLittleIntermediate, RightLittleDistal,
		LastBone
	}

	public class RuntimeAnimatorController : Object { }

	public struct AnimatorStateInfo
	{
		internal string m_Name;
		/// <summary>A state's name, with or without its layer ("Base Layer.Jump" or "Jump").</summary>
		public bool IsName(string name)
		{
			if (string.IsNullOrEmpty(m_Name) || string.IsNullOrEmpty(name)) return false;
			if (name == m_Name) return true;
			return (!name.Contains('.') || !m_Name.Contains('.')) && Short(name) == Short(m_Name);
		}
		static string Short(string s) => s.Substring(s.LastIndexOf('.') + 1);
	}

	public class Animator : Behaviour
	{
		[NoCopy] readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();
		[NoCopy] readonly Dictionary<string, int> m_Ints = new Dictionary<string, int>();
		[NoCopy] readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
		[NoCopy] readonly Dictionary<int, string> m_States = new Dictionary<int, string>();
		[NoCopy] Vector3? m_RootPosition;
		[NoCopy] Quaternion? m_RootRotation;
		// By bone; an array of transforms, so that Instantiate maps it into the copy.
		Transform[] m_Bones = new Transform[(int)HumanBodyBones.LastBone];

		public float speed { get; set; } = 1f;
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public bool applyRootMotion { get; set; }

		public void SetFloat(string name, float value) => m_Floats[name] = value;
		public float GetFloat(string name) => m_Floats.TryGetValue(name, out float v) ? v : 0f;
		public void SetInteger(string name, int value) => m_Ints[name] = value;
		public int GetInteger(string name) => m_Ints.TryGetValue(name, out int v) ? v : 0;
		public void SetBool(string name, bool value) => m_Bools[name] = value;
		public bool GetBool(string name) => m_Bools.TryGetValue(name, out bool v) && v;
		public void SetTrigger(string name) => m_Bools[name] = true;

		/// <summary>The root motion of one frame of the playing clip, held as the host gives it (a scene's `set`);
		/// nothing until it does.</summary>
		public Vector3 deltaPosition { get; internal set; }
		public Quaternion deltaRotation { get; internal set; } = Quaternion.identity;
		public Vector3 rootPosition { get => m_RootPosition ?? transform.position; set => m_RootPosition = value; }
		public Quaternion rootRotation { get => m_RootRotation ?? transform.rotation; set => m_RootRotation = value; }
		public Vector3 pivotPosition => transform.position;

		public void Play(string stateName) => Play(stateName, -1);
		public void Play(string stateName, int layer) => m_States[layer < 0 ? 0 : layer] = stateName;
		public void CrossFade(string stateName, float transitionDuration) => Play(stateName, -1);
		public void CrossFade(string stateName, float transitionDuration, int layer) => Play(stateName, layer);
		public void CrossFade(string stateName, float transitionDuration, int layer, float normalizedTime) => Play(stateName, layer);
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
			new AnimatorStateInfo { m_Name = m_States.TryGetValue(layerIndex, out string s) ? s : null };
		/// <summary>Play and CrossFade switch at once, so there is never a next state.</summary>
		public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) => default;

		public Transform GetBoneTransform(HumanBodyBones humanBoneId) =>
			(int)humanBoneId >= 0 && (int)humanBoneId < m_Bones.Length ? m_Bones[(int)humanBoneId] : null;
		/// <summary>The host's side: the transform that GetBoneTransform gives for that bone.</summary>
		public void SetBoneTransform(HumanBodyBones humanBoneId, Transform bone) => m_Bones[(int)humanBoneId] = bone;
	}

	public sealed class AnimationEvent
	{
		public string functionName { get; set; } = "";
		public float time { get; set; }
	}

	public sealed class AnimationClip : Object
	{
		AnimationEvent[] m_Events = new AnimationEvent[0];
		/// <summary>Seconds; the host sets it (the setter is the stand-in's, reached by reflection).</summary>
		public float length { get; internal set; }
		public AnimationEvent[] events { get => (AnimationEvent[])m_Events.Clone(); set => m_Events = value == null ? new AnimationEvent[0] : (AnimationEvent[])value.Clone(); }
		public void AddEvent(AnimationEvent evt) => m_Events = m_Events.Append(evt).OrderBy(e => e.time).ToArray();
	}

	public sealed class AnimationState
	{
		internal AnimationState(string name) { this.name = name; }
		public string name { get; set; }
		public float speed { get; set; } = 1f;
	}

	/// <summary>Legacy animation: a state per clip, its speed held (no clip plays).</summary>
	public class Animation : Behaviour, IEnumerable
	{
		AnimationClip[] m_Clips = new AnimationClip[0];
		string[] m_Names = new string[0];
		[NoCopy] readonly List<AnimationState> m_States = new List<AnimationState>();

		public AnimationClip clip { get; }

		List<AnimationState> States
		{
			get
			{
				if (clip && !m_Clips.Contains(clip)) AddClip(clip, clip.name);
				for (int i = m_States.Count; i < m_Clips.Length; i++) m_States.Add(new AnimationState(m_Names[i]));
				return m_States;
			}
		}

		public IEnumerator GetEnumerator() => States.ToArray().GetEnumerator();

		public void AddClip(AnimationClip clip, string newName)
		{
			m_Clips = m_Clips.Append(clip).ToArray();
			m_Names = m_Names.Append(newName).ToArray();
		}
	}
}
