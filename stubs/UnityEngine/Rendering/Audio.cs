// Stand-in for the Unity engine: AudioSource, AudioClip, AudioListener (nothing is heard; each play is printed). Not Unity's code.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		/// <summary>Seconds; the host sets it (the setter is the stand-in's, reached by reflection).</summary>
		public float length { get; internal set; }
	}

	public sealed class AudioListener : Behaviour { }

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }

		[NoCopy] bool m_Playing;
		[NoCopy] float m_StartTime, m_Offset;   // game time at Play, clip time at Play

		float Elapsed => (Time.time - m_StartTime) * Mathf.Abs(pitch);
		float Length => clip ? clip.length : 0f;

		/// <summary>True from Play until Stop, Pause, or the clip's length has passed at its pitch (never, when looping).</summary>
		public bool isPlaying => m_Playing && (loop ? pitch != 0f : m_Offset + Elapsed < Length);

		public float time
		{
			get
			{
				if (!m_Playing) return m_Offset;
				float t = m_Offset + Elapsed;
				return loop && Length > 0f ? t % Length : Mathf.Min(t, Length);
			}
			set { m_Offset = value; m_StartTime = Time.time; }
		}

		bool Announce(AudioClip c)
		{
			if (!c) return false;
			if (!isActiveAndEnabled) { Debug.LogWarning("Can not play a disabled audio source"); return false; }
			Engine.Print("[audio] " + c.name + " on " + gameObject.name, false);
			return true;
		}

		public void Play()
		{
			if (!Announce(clip)) return;
			if (m_Playing) m_Offset = 0f;   // playing or played to its end: from the beginning; after Pause: from where it was
			m_Playing = true;
			m_StartTime = Time.time;
		}
		public void PlayOneShot(AudioClip clip) => Announce(clip);
		/// <summary>As in Unity: a new "One shot audio" object at the position plays the clip and is destroyed when it has played.</summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f)
		{
			var go = new GameObject("One shot audio");
			go.transform.position = position;
			AudioSource source = go.AddComponent<AudioSource>();
			source.clip = clip;
			source.volume = volume;
			source.Play();
			Object.Destroy(go, clip.length * (Time.timeScale < 0.01f ? 0.01f : Time.timeScale));
		}
		public void Stop() { m_Playing = false; m_Offset = 0f; }
		public void Pause() { if (!m_Playing) return; m_Offset = time; m_Playing = false; }
	}
}
