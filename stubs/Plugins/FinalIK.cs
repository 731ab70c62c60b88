// Replacement for the RootMotion / Final IK plugin: only the members the game calls. Not the original code.
// The IK components and solvers are plain stand-ins that hold the values the game sets; they do not pose bones
// (a full-body IK solver would outgrow all its callers). Interp.Float is a real easing curve.
using UnityEngine;

namespace RootMotion
{
	/// <summary>The easing curves Interp.Float knows.</summary>
	public enum InterpolationMode { OutBack }

	public static class Interp
	{
		/// <summary>Eases t (clamped to 0..1) by the mode; OutBack is a back ease-out: 0 at 0, about 1.1 near 0.63, 1 at 1.</summary>
		public static float Float(float t, InterpolationMode mode)
		{
			t = Mathf.Clamp01(t);
			switch (mode)
			{
				case InterpolationMode.OutBack:
				default:
					const float s = 1.70158f;
					float u = t - 1f;
					return 1f + u * u * ((s + 1f) * u + s);
			}
		}
	}
}

namespace RootMotion.FinalIK
{
	/// <summary>The nine effectors of a full-body biped.</summary>
	public enum FullBodyBipedEffector { Body, LeftShoulder, RightShoulder, LeftThigh, RightThigh, LeftHand, RightHand, LeftFoot, RightFoot }

	/// <summary>One IK goal: where (and how much) a body part is pulled.</summary>
	[System.Serializable]
	public class IKEffector
	{
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public float positionWeight, rotationWeight;
		/// <summary>Offset added for one solver update; the solver clears it after each Update.</summary>
		public Vector3 positionOffset;
		public float maintainRelativePositionWeight;
	}

	/// <summary>The shared part of the solvers: the goal position and its weight.</summary>
	[System.Serializable]
	public class IKSolver
	{
		public Vector3 IKPosition;
		public float IKPositionWeight = 1f;
		/// <summary>One solver step; the stand-in poses nothing.</summary>
		public virtual void Update() { }
	}

	[System.Serializable]
	public class IKSolverFullBodyBiped : IKSolver
	{
		public IKEffector[] effectors = new IKEffector[9];
		public IKSolverFullBodyBiped() { for (int i = 0; i < effectors.Length; i++) effectors[i] = new IKEffector(); }
		public IKEffector GetEffector(FullBodyBipedEffector effector) => effectors[(int)effector];
		public IKEffector bodyEffector => effectors[(int)FullBodyBipedEffector.Body];
		public IKEffector leftShoulderEffector => effectors[(int)FullBodyBipedEffector.LeftShoulder];
		public IKEffector rightShoulderEffector => effectors[(int)FullBodyBipedEffector.RightShoulder];
		public IKEffector leftHandEffector => effectors[(int)FullBodyBipedEffector.LeftHand];
		public IKEffector rightHandEffector => effectors[(int)FullBodyBipedEffector.RightHand];
		/// <summary>Uses up the one-update position offsets.</summary>
		public override void Update() { foreach (IKEffector e in effectors) e.positionOffset = Vector3.zero; }
	}

	[System.Serializable]
	public class IKSolverLookAt : IKSolver
	{
		public float bodyWeight = 0.5f, headWeight = 0.5f;
	}

	[System.Serializable]
	public class IKSolverAim : IKSolver { }

	/// <summary>An IK component: updates its solver after animation (LateUpdate) while enabled.</summary>
	public abstract class IK : MonoBehaviour
	{
		public abstract IKSolver GetIKSolver();
		/// <summary>Turns off the automatic update, so the owner calls solver.Update() itself.</summary>
		public void Disable() => enabled = false;
		void LateUpdate() => GetIKSolver().Update();
	}

	public class FullBodyBipedIK : IK
	{
		public IKSolverFullBodyBiped solver = new IKSolverFullBodyBiped();
		public override IKSolver GetIKSolver() => solver;
	}

	public class LookAtIK : IK
	{
		public IKSolverLookAt solver = new IKSolverLookAt();
		public override IKSolver GetIKSolver() => solver;
	}

	public class AimIK : IK
	{
		public IKSolverAim solver = new IKSolverAim();
		public override IKSolver GetIKSolver() => solver;
	}

	/// <summary>A grounder: how much it adapts the feet to the ground (0..1).</summary>
	public abstract class Grounder : MonoBehaviour
	{
		public float weight = 1f;
	}

	public class GrounderFBBIK : Grounder { }
}
