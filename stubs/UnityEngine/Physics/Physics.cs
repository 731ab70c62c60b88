// Stand-in for the Unity engine: physics types (Rigidbody, colliders, joints, contacts, queries). Not Unity's code.
using System;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezePosition = 14,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezeRotation = 112, FreezeAll = 126
	}

	public class PhysicMaterial : Object
	{
		public PhysicMaterial() { }
	}

	public class Rigidbody : Component
	{
		internal Vector3 m_Velocity, m_AngularVelocity, m_PendingForce, m_PendingTorque;
		internal float m_StillSince;
		internal bool m_Sleeping;
		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public bool useGravity { get; set; } = true;
		public bool isKinematic { get; set; }
		public bool detectCollisions { get; set; } = true;
		/// <summary>
		/// Has no setter and so stays false, unlike Unity, where freezeRotation can be set.
		/// </summary>
		public bool freezeRotation { get; }
		public RigidbodyConstraints constraints { get; set; }
		/// <summary>
		/// Read-only here, unlike Unity, where maxAngularVelocity can be set.
		/// </summary>
		public float maxAngularVelocity { get; } = 7f;
		public Vector3 centerOfMass { get; set; }
		public Vector3 worldCenterOfMass => transform.TransformPoint(centerOfMass);
		public Vector3 velocity { get => m_Velocity; set { m_Velocity = value; WakeUp(); } }
		public Vector3 angularVelocity { get => m_AngularVelocity; set { m_AngularVelocity = value; WakeUp(); } }
		public Vector3 position { get => transform.position; set => transform.position = value; }
		public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }

		public void AddForce(Vector3 force) => AddForce(force, ForceMode.Force);
		public void AddForce(Vector3 force, ForceMode mode)
		{
			WakeUp();
			switch (mode)
			{
				case ForceMode.Force: m_PendingForce += force / mass; break;
				case ForceMode.Acceleration: m_PendingForce += force; break;
				case ForceMode.Impulse: m_Velocity += force / mass; break;
				default: m_Velocity += force; break;
			}
		}
		public void AddRelativeForce(Vector3 force) => AddForce(transform.TransformDirection(force));
		public void AddRelativeForce(Vector3 force, ForceMode mode) => AddForce(transform.TransformDirection(force), mode);
		public void AddTorque(Vector3 torque) => AddTorque(torque, ForceMode.Force);
		public void AddTorque(Vector3 torque, ForceMode mode)
		{
			WakeUp();
			switch (mode)
			{
				// Torque is divided by mass, not applied through an inertia tensor as in Unity.
				case ForceMode.Force: m_PendingTorque += torque / mass; break;
				case ForceMode.Acceleration: m_PendingTorque += torque; break;
				case ForceMode.Impulse: m_AngularVelocity += torque / mass; break;
				default: m_AngularVelocity += torque; break;
			}
		}
		public void AddForceAtPosition(Vector3 force, Vector3 position) => AddForceAtPosition(force, position, ForceMode.Force);
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode)
		{
			AddForce(force, mode);
			AddTorque(Vector3.Cross(position - worldCenterOfMass, force), mode);
		}
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius) => AddExplosionForce(explosionForce, explosionPosition, explosionRadius, 0f, ForceMode.Force);
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
		{
			Vector3 from = explosionPosition - Vector3.up * upwardsModifier;
			Vector3 d = worldCenterOfMass - from;
			float dist = d.magnitude;
			if (explosionRadius > 0f && dist > explosionRadius) return;
			float falloff = explosionRadius > 0f ? 1f - dist / explosionRadius : 1f;
			AddForce((dist > 0f ? d / dist : Vector3.up) * explosionForce * falloff, mode);
		}
		/// <summary>
		/// Moves the transform at once, whereas Unity carries out MovePosition and MoveRotation
		/// during the next physics step.
		/// </summary>
		public void MovePosition(Vector3 position) => this.position = position;
		public void MoveRotation(Quaternion rot) => rotation = rot;
		public Vector3 GetPointVelocity(Vector3 worldPoint) => m_Velocity + Vector3.Cross(m_AngularVelocity, worldPoint - worldCenterOfMass);
		public void Sleep() { m_Sleeping = true; m_Velocity = m_AngularVelocity = Vector3.zero; }
		public bool IsSleeping() => m_Sleeping;
		public void WakeUp() { m_Sleeping = false; m_StillSince = Time.time; }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public PhysicMaterial material { get; set; }
		public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
		/// <summary>The world axis-aligned box of the shape under the object's transform.</summary>
		public Bounds bounds
		{
			get
			{
				Vector3[] corners = LocalCorners();
				var b = new Bounds(transform.TransformPoint(corners[0]), Vector3.zero);
				foreach (Vector3 c in corners) b.Encapsulate(transform.TransformPoint(c));
				return b;
			}
		}
		internal virtual Vector3[] LocalCorners() => new[] { Vector3.zero };
		internal static Vector3[] Box(Vector3 center, Vector3 size)
		{
			var corners = new Vector3[8];
			for (int i = 0; i < 8; i++)
				corners[i] = center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
			return corners;
		}
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) => PhysicsWorld.Cast(this, ray, 0f, maxDistance, out hitInfo);
	}
	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		internal override Vector3[] LocalCorners() => Box(center, size);
	}
	public class SphereCollider : Collider
	{
		/// <summary>
		/// Has no setter here, unlike Unity, where center can be set, and the shape is treated as a
		/// box of side twice the radius, not a true sphere.
		/// </summary>
		public Vector3 center { get; }
		public float radius { get; set; } = 0.5f;
		internal override Vector3[] LocalCorners() => Box(center, Vector3.one * radius * 2f);
	}
	public class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		/// <summary>
		/// Read-only and fixed to the Y axis here, unlike Unity, where direction can be set, and
		/// the capsule is treated as a box.
		/// </summary>
		public int direction { get; } = 1;
		internal override Vector3[] LocalCorners()
		{
			Vector3 size = Vector3.one * radius * 2f;
			size[direction] = Mathf.Max(height, radius * 2f);
			return Box(center, size);
		}
	}
	public class MeshCollider : Collider
	{
		public Mesh sharedMesh { get; set; }
		public bool convex { get; set; }
		internal override Vector3[] LocalCorners() => sharedMesh == null || sharedMesh.vertices.Length == 0 ? base.LocalCorners() : sharedMesh.vertices;
	}
	/// <summary>
	/// Has no shape here: its bounds are a single point at its transform, where Unity uses the
	/// terrain's extent.
	/// </summary>
	public class TerrainCollider : Collider { }

	public class Joint : Component
	{
		public Rigidbody connectedBody { get; set; }
		public float breakForce { get; set; } = float.PositiveInfinity;
		public float breakTorque { get; set; } = float.PositiveInfinity;
		public Vector3 connectedAnchor { get; set; }
		public bool autoConfigureConnectedAnchor { get; set; } = true;
		public bool enableCollision { get; set; }
	}
	/// <summary>
	/// These joints exert no constraint here, and only FixedJoint is held in place by the physics
	/// step.
	/// </summary>
	public class HingeJoint : Joint { }
	public class FixedJoint : Joint { }
	public class ConfigurableJoint : Joint { }
	public class CharacterJoint : Joint { }
	public class SpringJoint : Joint { }

	public struct ContactPoint
	{
		internal Vector3 m_Point, m_Normal;
		internal Collider m_This, m_Other;
		public Vector3 point => m_Point;
		public Vector3 normal => m_Normal;
		public Collider thisCollider => m_This;
		public Collider otherCollider => m_Other;
	}

	public class Collision
	{
		internal Vector3 m_RelativeVelocity;
		internal Collider m_Collider;
		internal ContactPoint[] m_Contacts = new ContactPoint[0];
		public Vector3 relativeVelocity => m_RelativeVelocity;
		public Collider collider => m_Collider;
		public Rigidbody rigidbody => m_Collider ? m_Collider.attachedRigidbody : null;
		public GameObject gameObject => m_Collider ? m_Collider.gameObject : null;
		public Transform transform => m_Collider ? m_Collider.transform : null;
		public ContactPoint[] contacts => m_Contacts;
	}

	public struct RaycastHit
	{
		internal Collider m_Collider;
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Vector2 textureCoord { get; internal set; }
		public int triangleIndex { get; internal set; }
		public Collider collider => m_Collider;
		public Rigidbody rigidbody => m_Collider ? m_Collider.attachedRigidbody : null;
		public Transform transform => m_Collider ? m_Collider.transform : null;
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) => Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) => Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers);
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) => SphereCast(ray, 0f, out hitInfo, maxDistance, layerMask);
		/// <summary>
		/// Hits come sorted nearest first here, whereas Unity returns RaycastAll results in no set
		/// order.
		/// </summary>
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask) => PhysicsWorld.CastAll(ray, 0f, maxDistance, layerMask);

		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) => SphereCast(new Ray(origin, direction), radius, out hitInfo, maxDistance, layerMask);
		public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			RaycastHit[] hits = PhysicsWorld.CastAll(ray, radius, maxDistance, layerMask);
			hitInfo = hits.Length > 0 ? hits[0] : default;
			return hits.Length > 0;
		}
		public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask) => SphereCastAll(new Ray(origin, direction), radius, maxDistance, layerMask);
		public static RaycastHit[] SphereCastAll(Ray ray, float radius, float maxDistance, int layerMask) => PhysicsWorld.CastAll(ray, radius, maxDistance, layerMask, true);
		public static bool Linecast(Vector3 start, Vector3 end) => Linecast(start, end, out _, DefaultRaycastLayers);
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask) =>
			Raycast(new Ray(start, end - start), out hitInfo, Vector3.Distance(start, end), layerMask);
		public static Collider[] OverlapSphere(Vector3 position, float radius) => OverlapSphere(position, radius, DefaultRaycastLayers);
		/// <summary>
		/// Tests each collider's world bounds rather than its true shape, as Unity does.
		/// </summary>
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) => PhysicsWorld.Overlap(position, radius, layerMask);
		public static bool CheckSphere(Vector3 position, float radius) => OverlapSphere(position, radius).Length > 0;
		public static bool CheckSphere(Vector3 position, float radius, int layerMask) => OverlapSphere(position, radius, layerMask).Length > 0;
		public static void IgnoreCollision(Collider collider1, Collider collider2) => IgnoreCollision(collider1, collider2, true);
		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore) => PhysicsWorld.Ignore(collider1, collider2, ignore);
	}
}
