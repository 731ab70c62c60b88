// Stand-in for the Unity engine: the physics step (bodies, contacts, push-out, fixed joints) and the queries,
// plain and by bounds. Not Unity's code.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	internal static class PhysicsWorld
	{
		static readonly HashSet<(Collider, Collider)> s_Ignored = new HashSet<(Collider, Collider)>();
		static HashSet<(Collider, Collider)> s_Touching = new HashSet<(Collider, Collider)>();
		static readonly Dictionary<FixedJoint, (Rigidbody, Vector3, Quaternion)> s_Joints = new Dictionary<FixedJoint, (Rigidbody, Vector3, Quaternion)>();

		internal static void Reset() { s_Ignored.Clear(); s_Touching.Clear(); s_Joints.Clear(); }
		internal static void Ignore(Collider a, Collider b, bool ignore)
		{
			if (ignore) { s_Ignored.Add((a, b)); s_Ignored.Add((b, a)); }
			else { s_Ignored.Remove((a, b)); s_Ignored.Remove((b, a)); }
		}

		static IEnumerable<T> Live<T>() where T : Component =>
			Engine.SceneObjects().Where(go => go.activeInHierarchy).SelectMany(go => go.m_Components.OfType<T>()).Where(c => !c.m_Destroyed);
		static List<Collider> Colliders() => Live<Collider>().Where(c => c.enabled).ToList();

		// ---------------- the step ----------------
		internal static void Step()
		{
			float dt = Time.fixedDeltaTime;
			List<Rigidbody> bodies = Live<Rigidbody>().ToList();
			foreach (Rigidbody rb in bodies) Integrate(rb, dt);
			foreach (FixedJoint j in Live<FixedJoint>().ToList()) Hold(j);
			Contacts();
			foreach (Rigidbody rb in bodies) Settle(rb);
		}

		static void Integrate(Rigidbody rb, float dt)
		{
			if (rb.isKinematic) { rb.m_PendingForce = rb.m_PendingTorque = Vector3.zero; return; }
			if (rb.m_Sleeping) return;
			Vector3 v = rb.m_Velocity + rb.m_PendingForce * dt;
			if (rb.useGravity) v += Physics.gravity * dt;
			v *= Mathf.Clamp01(1f - rb.drag * dt);
			Vector3 w = (rb.m_AngularVelocity + rb.m_PendingTorque * dt) * Mathf.Clamp01(1f - rb.angularDrag * dt);
			w = Vector3.ClampMagnitude(w, rb.maxAngularVelocity);
			rb.m_PendingForce = rb.m_PendingTorque = Vector3.zero;
			RigidbodyConstraints c = rb.constraints;
			if ((c & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0f;
			if ((c & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0f;
			if ((c & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0f;
			if (rb.freezeRotation) w = Vector3.zero;
			if ((c & RigidbodyConstraints.FreezeRotationX) != 0) w.x = 0f;
			if ((c & RigidbodyConstraints.FreezeRotationY) != 0) w.y = 0f;
			if ((c & RigidbodyConstraints.FreezeRotationZ) != 0) w.z = 0f;
			rb.m_Velocity = v; rb.m_AngularVelocity = w;
			Transform t = rb.transform;
			Vector3 com = rb.worldCenterOfMass;
			Move(rb, () =>
			{
				if (w.sqrMagnitude > 0f) t.rotation = Quaternion.AngleAxis(w.magnitude * dt * Mathf.Rad2Deg, w) * t.rotation;
				t.position += com - rb.worldCenterOfMass + v * dt;
			});
		}

		/// <summary>Moves a body's transform; the non-kinematic bodies under it keep their own world poses, as each
		/// body does in Unity (a kinematic one follows its transform).</summary>
		static void Move(Rigidbody rb, System.Action move)
		{
			var kept = rb.transform.childCount == 0 ? null : rb.GetComponentsInChildren<Rigidbody>()
				.Where(c => c != rb && !c.isKinematic).Select(c => (c.transform, c.transform.position, c.transform.rotation)).ToList();
			move();
			if (kept != null)
				foreach ((Transform t, Vector3 position, Quaternion rotation) in kept) { t.position = position; t.rotation = rotation; }
		}

		/// <summary>A body still after its contacts (resting on a floor too) for a second sleeps.</summary>
		static void Settle(Rigidbody rb)
		{
			// Sleeping here follows a fixed speed threshold held for one second, not Unity's
			// mass-normalized energy test against sleepThreshold.
			if (!rb || rb.isKinematic || rb.m_Sleeping) return;
			if (rb.m_Velocity.sqrMagnitude > 0.0025f || rb.m_AngularVelocity.sqrMagnitude > 0.0025f) rb.m_StillSince = Time.time;
			else if (Time.time - rb.m_StillSince >= 1f) rb.Sleep();
		}

		/// <summary>A FixedJoint keeps its body at the pose it had relative to its connected body when joined.</summary>
		static void Hold(FixedJoint j)
		{
			Rigidbody other = j.connectedBody, rb = j.GetComponent<Rigidbody>();
			if (!other || !rb) { s_Joints.Remove(j); return; }
			Transform t = j.transform, o = other.transform;
			if (!s_Joints.TryGetValue(j, out var joined) || joined.Item1 != other)
				s_Joints[j] = joined = (other, o.InverseTransformPoint(t.position), Quaternion.Inverse(o.rotation) * t.rotation);
			Move(rb, () => { t.position = o.TransformPoint(joined.Item2); t.rotation = o.rotation * joined.Item3; });
			// The joined body is placed exactly and given its partner's velocity, and no joint
			// breaks, since breakForce and breakTorque are not read here.
			rb.m_Velocity = other.m_Velocity;
		}

		/// <summary>
		/// Each pair is tested by world-space axis-aligned bounds rather than by true shapes as in
		/// Unity, so a rotated or round collider touches sooner than it would there.
		/// </summary>
		static void Contacts()
		{
			List<Collider> all = Colliders();
			Rigidbody[] bodies = all.Select(c => c.attachedRigidbody).ToArray();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++)
				for (int k = i + 1; k < all.Count; k++)
				{
					Collider a = all[i], b = all[k];
					Rigidbody ra = bodies[i], rb = bodies[k];
					if (ra != null && ra == rb || s_Ignored.Contains((a, b)) || Jointed(ra, rb) || Jointed(rb, ra)) continue;
					// Only pairs with neither a body nor a trigger are skipped, so two kinematic
					// bodies, or a trigger with no body and a static collider, still exchange
					// messages here, which Unity's collision matrix does not send.
					if (!(ra || rb || a.isTrigger || b.isTrigger)) continue;
					if (ra && !ra.detectCollisions || rb && !rb.detectCollisions) continue;
					Bounds ba = a.bounds, bb = b.bounds;
					if (!ba.Intersects(bb)) continue;
					now.Add((a, b));
					bool enter = !s_Touching.Contains((a, b));
					if (a.isTrigger || b.isTrigger)
					{
						string msg = enter ? "OnTriggerEnter" : "OnTriggerStay";
						Tell(a, ra, msg, b); Tell(b, rb, msg, a);
						continue;
					}
					Vector3 normal = PushOut(a, ra, ba, b, rb, bb, out Vector3 va, out Vector3 vb);
					string cmsg = enter ? "OnCollisionEnter" : "OnCollisionStay";
					// Each side gets one contact point, the centre of the two bounds' overlap,
					// where Unity reports the actual contact points.
					Tell(a, ra, cmsg, Hit(a, b, va - vb, ba, bb, -normal));
					Tell(b, rb, cmsg, Hit(b, a, vb - va, bb, ba, normal));
				}
			foreach ((Collider a, Collider b) in s_Touching)
			{
				if (now.Contains((a, b))) continue;
				if (!a.isTrigger && !b.isTrigger) { Wake(a); Wake(b); }
				if (!a || !b) continue;
				if (a.isTrigger || b.isTrigger) { Tell(a, a.attachedRigidbody, "OnTriggerExit", b); Tell(b, b.attachedRigidbody, "OnTriggerExit", a); }
				else
				{
					Tell(a, a.attachedRigidbody, "OnCollisionExit", Hit(a, b, Vector3.zero, a.bounds, b.bounds, Vector3.up));
					Tell(b, b.attachedRigidbody, "OnCollisionExit", Hit(b, a, Vector3.zero, b.bounds, a.bounds, Vector3.up));
				}
			}
			s_Touching = now;
		}

		/// <summary>A body that loses a contact wakes (it may have been lying on the other).</summary>
		static void Wake(Collider c)
		{
			Rigidbody rb = c ? c.attachedRigidbody : null;
			if (rb) rb.WakeUp();
		}

		/// <summary>A joint on a's object to b, without enableCollision: the two bodies don't collide.</summary>
		static bool Jointed(Rigidbody a, Rigidbody b) => a && b && a.GetComponents<Joint>().Any(j => j.connectedBody == b && !j.enableCollision);

		static void Tell(Collider c, Rigidbody rb, string message, object arg)
		{
			if (!c || !c.gameObject.activeInHierarchy) return;
			Engine.Send(c.gameObject, message, arg, true);
			if (rb && rb.gameObject != c.gameObject && rb.gameObject.activeInHierarchy) Engine.Send(rb.gameObject, message, arg, true);
		}

		static Collision Hit(Collider self, Collider other, Vector3 relativeVelocity, Bounds bs, Bounds bo, Vector3 normal)
		{
			Vector3 min = Vector3.Max(bs.min, bo.min), max = Vector3.Min(bs.max, bo.max);
			var contact = new ContactPoint { m_Point = (min + max) * 0.5f, m_Normal = normal, m_This = self, m_Other = other };
			return new Collision { m_Collider = other, m_RelativeVelocity = relativeVelocity, m_Contacts = new[] { contact } };
		}

		/// <summary>Pushes the dynamic bodies apart along the axis of least overlap; the approach speed along it
		/// goes into the other body (shared by mass when both move). Returns the normal from a to b.</summary>
		static Vector3 PushOut(Collider a, Rigidbody ra, Bounds ba, Collider b, Rigidbody rb, Bounds bb, out Vector3 va, out Vector3 vb)
		{
			va = ra ? ra.m_Velocity : Vector3.zero;
			vb = rb ? rb.m_Velocity : Vector3.zero;
			int axis = 0;
			float best = float.MaxValue, sign = 1f;
			for (int i = 0; i < 3; i++)
			{
				float overlap = Mathf.Min(ba.max[i], bb.max[i]) - Mathf.Max(ba.min[i], bb.min[i]);
				if (overlap < best) { best = overlap; axis = i; sign = ba.center[i] < bb.center[i] ? 1f : -1f; }
			}
			Vector3 n = Vector3.zero;
			n[axis] = sign;
			bool da = ra && !ra.isKinematic, db = rb && !rb.isKinematic;
			if (!da && !db) return n;
			float shareA = da && db ? rb.mass / (ra.mass + rb.mass) : da ? 1f : 0f;
			if (da) Move(ra, () => ra.transform.position -= n * best * shareA);
			if (db) Move(rb, () => rb.transform.position += n * best * (1f - shareA));
			float approach = Vector3.Dot(va - vb, n);
			// Friction and bounciness from a PhysicMaterial are not applied here as they are in
			// Unity: the approach speed along the normal is only removed or shared by mass.
			if (approach > 0f)
			{
				float total = (da ? ra.mass : 0f) + (db ? rb.mass : 0f);
				float common = da && db ? (Vector3.Dot(va, n) * ra.mass + Vector3.Dot(vb, n) * rb.mass) / total : 0f;
				if (da) ra.m_Velocity = va - n * (Vector3.Dot(va, n) - common);
				if (db) rb.m_Velocity = vb - n * (Vector3.Dot(vb, n) - common);
				if (da && Vector3.Dot(va - vb, n) > 0.5f) ra.WakeUp();
				if (db && Vector3.Dot(va - vb, n) > 0.5f) rb.WakeUp();
			}
			return n;
		}

		// ---------------- queries ----------------
		static bool InMask(Collider c, int mask) => (mask & (1 << c.gameObject.layer)) != 0;

		/// <summary>With startOverlaps (SphereCastAll), a collider that the sweep starts in is hit at distance 0, point zero,
		/// with the normal opposite to the sweep, as in Unity.</summary>
		internal static RaycastHit[] CastAll(Ray ray, float radius, float maxDistance, int layerMask, bool startOverlaps = false)
		{
			var hits = new List<RaycastHit>();
			foreach (Collider c in Colliders())
				if (InMask(c, layerMask) && Cast(c, ray, radius, maxDistance, out RaycastHit hit, startOverlaps)) hits.Add(hit);
			return hits.OrderBy(h => h.distance).ToArray();
		}

		/// <summary>A ray (widened by radius) against one collider: its bounds, or a mesh collider's triangles.
		/// A collider the ray starts inside is not hit, but for startOverlaps (for a mesh: inside its bounds, its
		/// triangles are still tested).</summary>
		internal static bool Cast(Collider c, Ray ray, float radius, float maxDistance, out RaycastHit hit, bool startOverlaps = false)
		{
			hit = default;
			if (!c || !c.enabled) return false;
			bool mesh = c is MeshCollider mc && mc.sharedMesh != null && mc.sharedMesh.triangles.Length > 0;
			Bounds b = c.bounds;
			b.Expand(radius * 2f);
			bool inside = !mesh && b.Contains(ray.origin);
			if (inside && startOverlaps) hit = new RaycastHit { m_Collider = c, normal = -ray.direction };
			if (inside || !SlabHit(b, ray, out float dist, out Vector3 normal) || dist > maxDistance) return inside && startOverlaps;
			hit = new RaycastHit { m_Collider = c, point = ray.GetPoint(dist) - normal * radius, normal = normal, distance = dist };
			return !mesh || MeshHit((MeshCollider)c, ray, maxDistance, ref hit);
		}

		static bool SlabHit(Bounds b, Ray ray, out float dist, out Vector3 normal)
		{
			float tmin = 0f, tmax = float.MaxValue;
			normal = Vector3.zero; dist = 0f;
			for (int i = 0; i < 3; i++)
			{
				float o = ray.origin[i], d = ray.direction[i];
				if (Mathf.Abs(d) < 1e-8f) { if (o < b.min[i] || o > b.max[i]) return false; continue; }
				float t1 = (b.min[i] - o) / d, t2 = (b.max[i] - o) / d;
				float s = -1f;
				if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; s = 1f; }
				if (t1 > tmin) { tmin = t1; normal = Vector3.zero; normal[i] = s; }
				tmax = Mathf.Min(tmax, t2);
				if (tmin > tmax) return false;
			}
			dist = tmin;
			return true;
		}

		static bool MeshHit(MeshCollider mc, Ray ray, float maxDistance, ref RaycastHit hit)
		{
			Mesh mesh = mc.sharedMesh;
			Vector3[] v = mesh.vertices;
			Vector2[] uv = mesh.uv;
			int[] tris = mesh.triangles;
			Transform t = mc.transform;
			float best = maxDistance;
			bool found = false;
			for (int i = 0; i + 2 < tris.Length; i += 3)
			{
				Vector3 p0 = t.TransformPoint(v[tris[i]]), p1 = t.TransformPoint(v[tris[i + 1]]), p2 = t.TransformPoint(v[tris[i + 2]]);
				Vector3 e1 = p1 - p0, e2 = p2 - p0, pv = Vector3.Cross(ray.direction, e2);
				float det = Vector3.Dot(e1, pv);
				if (Mathf.Abs(det) < 1e-9f) continue;
				Vector3 tv = ray.origin - p0;
				float u = Vector3.Dot(tv, pv) / det;
				if (u < 0f || u > 1f) continue;
				Vector3 qv = Vector3.Cross(tv, e1);
				float w = Vector3.Dot(ray.direction, qv) / det;
				if (w < 0f || u + w > 1f) continue;
				float d = Vector3.Dot(e2, qv) / det;
				if (d < 0f || d > best) continue;
				best = d; found = true;
				// The normal is turned toward the ray, so back faces and faces seen from inside
				// the mesh are hit too, unlike Unity, whose mesh queries skip back faces unless
				// queriesHitBackfaces is set.
				Vector3 n = Vector3.Cross(e1, e2).normalized;
				hit = new RaycastHit
				{
					m_Collider = mc, point = ray.GetPoint(d), distance = d, normal = Vector3.Dot(n, ray.direction) > 0f ? -n : n,
					triangleIndex = i / 3,
					textureCoord = uv.Length == v.Length ? uv[tris[i]] * (1f - u - w) + uv[tris[i + 1]] * u + uv[tris[i + 2]] * w : Vector2.zero,
				};
			}
			return found;
		}

		internal static Collider[] Overlap(Vector3 position, float radius, int layerMask) =>
			Colliders().Where(c => InMask(c, layerMask) && (c.bounds.ClosestPoint(position) - position).sqrMagnitude <= radius * radius).ToArray();
	}
}
