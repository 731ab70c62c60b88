// Stand-in for the Unity engine: Transform (hierarchy and local/world pose). Not Unity's code.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { World = 0, Self = 1 }

	public class Transform : Component, IEnumerable
	{
		[NoCopy] internal Vector3 m_LocalPosition;
		[NoCopy] internal Quaternion m_LocalRotation = Quaternion.identity;
		[NoCopy] internal Vector3 m_LocalScale = Vector3.one;
		[NoCopy] internal Transform m_Parent;
		[NoCopy] internal readonly List<Transform> m_Children = new List<Transform>();

		public bool hasChanged { get; set; } = true;

		public Vector3 localPosition { get => m_LocalPosition; set { m_LocalPosition = value; hasChanged = true; } }
		// As in Unity, a rotation is kept at unit length (a product of slightly short rotations would shrink to nothing).
		public Quaternion localRotation { get => m_LocalRotation; set { m_LocalRotation = Mathf.Abs(Quaternion.Dot(value, value) - 1f) > 1e-5f ? Quaternion.Normalize(value) : value; hasChanged = true; } }
		public Vector3 localScale { get => m_LocalScale; set { m_LocalScale = value; hasChanged = true; } }
		public Vector3 localEulerAngles { get => m_LocalRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }

		public Vector3 position
		{
			get => m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition);
			set => localPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value);
		}
		public Quaternion rotation
		{
			get => m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation;
			set => localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		/// <summary>
		/// Scales multiply per axis and ignore parent rotation, and TransformPoint builds on this
		/// value. Under a rotated, non-uniformly scaled parent the results therefore differ from
		/// Unity, whose world matrix can skew.
		/// </summary>
		public Vector3 lossyScale => m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale);

		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 up => rotation * Vector3.up;
		public Vector3 right => rotation * Vector3.right;

		public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale;
			Vector3 local = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(Div(local.x, s.x), Div(local.y, s.y), Div(local.z, s.z));
		}
		public Vector3 TransformDirection(Vector3 d) => rotation * d;
		public Vector3 InverseTransformDirection(Vector3 d) => Quaternion.Inverse(rotation) * d;
		static float Div(float a, float b) => b == 0f ? 0f : a / b;

		// ---- hierarchy ----
		public Transform parent { get => m_Parent; set => SetParent(value, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == m_Parent) return;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			bool wasActive = gameObject.activeInHierarchy;
			SetParentRaw(p);
			if (worldPositionStays)
			{
				position = pos; rotation = rot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				m_LocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			if (wasActive != gameObject.activeInHierarchy) Engine.ActiveChanged(gameObject, wasActive);
		}
		internal void SetParentRaw(Transform p)
		{
			m_Parent?.m_Children.Remove(this);
			m_Parent = p;
			p?.m_Children.Add(this);
		}
		public Transform root { get { Transform t = this; while (t.m_Parent != null) t = t.m_Parent; return t; } }
		public int childCount => m_Children.Count;
		public Transform GetChild(int index) => m_Children[index];
		public void DetachChildren() { foreach (Transform c in m_Children.ToArray()) c.parent = null; }
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.m_Children) if (c.gameObject.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}
		public IEnumerator GetEnumerator() => m_Children.ToArray().GetEnumerator();

		// ---- motion ----
		public void Translate(Vector3 translation) => Translate(translation, Space.Self);
		public void Translate(Vector3 translation, Space relativeTo) =>
			position += relativeTo == Space.World ? translation : TransformDirection(translation);
		public void Rotate(Vector3 eulerAngles) => Rotate(eulerAngles, Space.Self);
		public void Rotate(Vector3 eulerAngles, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler(eulerAngles);
			if (relativeTo == Space.Self) localRotation = m_LocalRotation * q;
			else rotation = q * rotation;
		}
		public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
		public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);
		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 dir = worldPosition - position;
			if (dir.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(dir, worldUp);
		}
	}
}
