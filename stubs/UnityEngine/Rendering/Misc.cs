// Stand-in for the Unity engine: Light, ParticleSystem, ParticleEmitter, Terrain, TerrainData (values held) and
// NavMeshAgent (a straight line to its destination; there is no navmesh). Not Unity's code.
namespace UnityEngine
{
	public sealed class Light : Behaviour { }

	public sealed class ParticleSystem : Component
	{
		[NoCopy] bool m_Playing, m_Paused;
		public bool isPlaying => m_Playing;
		public bool isPaused => m_Paused;
		public void Play() { m_Playing = true; m_Paused = false; }
		public void Pause() { if (m_Playing) { m_Playing = false; m_Paused = true; } }
		public void Stop() { m_Playing = false; m_Paused = false; }
	}

	public sealed class ParticleEmitter : Component
	{
		public bool enabled { get; set; } = true;
	}

	public sealed class TerrainData : Object { }

	public sealed class Terrain : Behaviour
	{
		public TerrainData terrainData { get; set; }
		public Terrain leftNeighbor { get; private set; }
		public Terrain topNeighbor { get; private set; }
		public Terrain rightNeighbor { get; private set; }
		public Terrain bottomNeighbor { get; private set; }
		public void SetNeighbors(Terrain left, Terrain top, Terrain right, Terrain bottom)
		{
			leftNeighbor = left; topNeighbor = top; rightNeighbor = right; bottomNeighbor = bottom;
		}
	}

	/// <summary>Goes in a straight line to its destination; with updatePosition it moves its object each frame
	/// (before LateUpdate) at its speed until within stoppingDistance.</summary>
	public sealed class NavMeshAgent : Behaviour
	{
		[NoCopy] Vector3 m_Destination;
		[NoCopy] bool m_HasPath, m_Stopped;

		public float speed { get; set; } = 3.5f;
		public float stoppingDistance { get; }
		public bool updatePosition { get; set; } = true;
		public bool updateRotation { get; set; } = true;
		public bool hasPath => m_HasPath;
		public Vector3 destination { get => m_HasPath ? m_Destination : transform.position; set => SetDestination(value); }
		public float remainingDistance => m_HasPath ? Vector3.Distance(transform.position, m_Destination) : 0f;

		public bool SetDestination(Vector3 target)
		{
			if (!isActiveAndEnabled)
			{
				Debug.LogError("\"SetDestination\" can only be called on an active agent that has been placed on a NavMesh.");
				return false;
			}
			m_Destination = target; m_HasPath = true;
			return true;
		}
		public void Stop() => m_Stopped = true;
		public void Resume() => m_Stopped = false;

		/// <summary>Toward the destination at the agent's speed; zero when stopped, without a path, or arrived.</summary>
		public Vector3 desiredVelocity
		{
			get
			{
				if (!m_HasPath || m_Stopped || !isActiveAndEnabled) return Vector3.zero;
				Vector3 to = m_Destination - transform.position;
				return to.magnitude <= Mathf.Max(stoppingDistance, 1e-4f) ? Vector3.zero : to.normalized * speed;
			}
		}

		internal void Step(float dt)
		{
			Vector3 v = desiredVelocity;
			if (v == Vector3.zero) return;
			if (updatePosition)
			{
				float left = remainingDistance - stoppingDistance;
				transform.position += v.normalized * Mathf.Min(speed * dt, left);
			}
			var flat = new Vector3(v.x, 0f, v.z);
			if (updateRotation && flat.sqrMagnitude > 1e-8f) transform.rotation = Quaternion.LookRotation(flat);
		}
	}
}
