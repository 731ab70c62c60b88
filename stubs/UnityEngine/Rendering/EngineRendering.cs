// Stand-in for the Unity engine: the world's animation, render and GUI passes, and the host's GUI script (Engine.Gui*),
// a surface of the stand-in's own. Not Unity's code.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static partial class Engine
	{
		// ---------------- the host's side: the scripted GUI ----------------
		/// <summary>In the next OnGUI pass, the control showing TEXT is clicked (a button, toggle or grid option).</summary>
		public static void GuiClick(string text) => Imgui.s_PendingClicks.Add(text);
		/// <summary>In the next OnGUI pass, the next text field (one per call, in order) holds TEXT.</summary>
		public static void GuiType(string text) => Imgui.s_PendingTyped.Add(text);
		/// <summary>In the next OnGUI pass, the slider after the label TEXT ("TEXT#2": the second one after it) answers VALUE.</summary>
		public static void GuiSlide(string label, float value) => Imgui.s_PendingSlides[label] = value;
		/// <summary>The controls of the last completed OnGUI pass, each as "KIND: text" (or "KIND" without text).</summary>
		public static IReadOnlyList<string> GuiControls => Imgui.s_Last;

		static Component[] LiveComponents() =>
			SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.m_Components).Where(c => c is Animator || c is NavMeshAgent || c is Renderer).ToArray();

		/// <summary>Before LateUpdate, as Unity's animation update: agents move, then OnAnimatorMove goes to each enabled Animator's object.</summary>
		static partial void AnimationPass()
		{
			Component[] live = LiveComponents();
			foreach (NavMeshAgent agent in live.OfType<NavMeshAgent>()) if (agent && agent.isActiveAndEnabled) agent.Step(Time.deltaTime);
			foreach (Animator animator in live.OfType<Animator>())
				if (animator && animator.isActiveAndEnabled) Send(animator.gameObject, "OnAnimatorMove", null, false);
		}

		/// <summary>For each enabled camera in depth order: Camera.current, OnPreRender to its object, OnWillRenderObject
		/// to each object with an enabled renderer.</summary>
		static partial void RenderPass()
		{
			Camera[] cameras = Camera.Live().OrderBy(c => c.depth).ToArray();
			if (cameras.Length == 0) return;
			Renderer[] renderers = LiveComponents().OfType<Renderer>().ToArray();
			foreach (Camera cam in cameras)
			{
				if (!cam || !cam.isActiveAndEnabled) continue;
				Camera.current = cam;
				Send(cam.gameObject, "OnPreRender", null, false);
				foreach (GameObject go in renderers.Where(r => r && r.enabled && r.gameObject.activeInHierarchy).Select(r => r.gameObject).Distinct().ToArray())
					Send(go, "OnWillRenderObject", null, false);
			}
			Camera.current = null;
		}

		/// <summary>OnGUI once a frame for each enabled, started behaviour; the pass's controls become GuiControls.</summary>
		static partial void GuiPass()
		{
			Imgui.BeginPass();
			Each("OnGUI");
			Imgui.EndPass();
		}

		static partial void ResetParts() { RenderParts.Reset(); PhysicsWorld.Reset(); }
	}

	/// <summary>The static state of the rendering, sound, animation and GUI parts.</summary>
	internal static class RenderParts
	{
		internal static void Reset()
		{
			Camera.current = null;
			Imgui.Reset();
			GUI.skin = null;
			Gizmos.color = Color.white;
		}
	}
}
