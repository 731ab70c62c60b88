// Stand-in for the Unity engine: Component, Behaviour, MonoBehaviour, coroutines and yield instructions. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		[NoCopy] internal GameObject m_GameObject;

		public GameObject gameObject => m_GameObject;
		public Transform transform => m_GameObject?.transform;
		public string tag { get => m_GameObject.tag; set => m_GameObject.tag = value; }
		public bool CompareTag(string tag) => m_GameObject.CompareTag(tag);

		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Collider collider => GetComponent<Collider>();
		public Renderer renderer => GetComponent<Renderer>();
		public Camera camera => GetComponent<Camera>();
		public Animation animation => GetComponent<Animation>();
		public AudioSource audio => GetComponent<AudioSource>();
		public Light light => GetComponent<Light>();
		public ParticleSystem particleSystem => GetComponent<ParticleSystem>();
		public GUIText guiText => GetComponent<GUIText>();

		public Component GetComponent(Type type) => m_GameObject.GetComponent(type);
		public T GetComponent<T>() => m_GameObject.GetComponent<T>();
		public Component GetComponent(string type) => m_GameObject.GetComponent(type);
		public Component[] GetComponents(Type type) => m_GameObject.GetComponents(type);
		public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();
		public Component GetComponentInChildren(Type type) => m_GameObject.GetComponentInChildren(type);
		public Component GetComponentInChildren(Type type, bool includeInactive) => m_GameObject.GetComponentInChildren(type, includeInactive);
		public T GetComponentInChildren<T>() => m_GameObject.GetComponentInChildren<T>();
		public T GetComponentInChildren<T>(bool includeInactive) => m_GameObject.GetComponentInChildren<T>(includeInactive);
		public Component[] GetComponentsInChildren(Type type) => m_GameObject.GetComponentsInChildren(type);
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) => m_GameObject.GetComponentsInChildren(type, includeInactive);
		public T[] GetComponentsInChildren<T>() => m_GameObject.GetComponentsInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
		public Component GetComponentInParent(Type type) => m_GameObject.GetComponentInParent(type);
		public T GetComponentInParent<T>() => m_GameObject.GetComponentInParent<T>();
		public Component[] GetComponentsInParent(Type type, bool includeInactive = false) => m_GameObject.GetComponentsInParent(type, includeInactive);
		public T[] GetComponentsInParent<T>(bool includeInactive = false) => m_GameObject.GetComponentsInParent<T>(includeInactive);

		public void SendMessage(string methodName) => m_GameObject.SendMessage(methodName);
		public void SendMessage(string methodName, object value) => m_GameObject.SendMessage(methodName, value);
		public void SendMessage(string methodName, SendMessageOptions options) => m_GameObject.SendMessage(methodName, options);
		public void SendMessage(string methodName, object value, SendMessageOptions options) => m_GameObject.SendMessage(methodName, value, options);
		public void SendMessageUpwards(string methodName) => m_GameObject.SendMessageUpwards(methodName);
		public void SendMessageUpwards(string methodName, object value) => m_GameObject.SendMessageUpwards(methodName, value);
		public void SendMessageUpwards(string methodName, SendMessageOptions options) => m_GameObject.SendMessageUpwards(methodName, options);
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) => m_GameObject.SendMessageUpwards(methodName, value, options);
		public void BroadcastMessage(string methodName) => m_GameObject.BroadcastMessage(methodName);
		public void BroadcastMessage(string methodName, object parameter) => m_GameObject.BroadcastMessage(methodName, parameter);
		public void BroadcastMessage(string methodName, SendMessageOptions options) => m_GameObject.BroadcastMessage(methodName, options);
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) => m_GameObject.BroadcastMessage(methodName, parameter, options);
	}

	public class Behaviour : Component
	{
		internal bool m_Enabled = true;
		public bool enabled
		{
			get => m_Enabled;
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				Engine.EnabledChanged(this);
			}
		}
		public bool isActiveAndEnabled => m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		[NoCopy] internal readonly Engine.Life m_Life = new Engine.Life();

		public bool useGUILayout { get; set; } = true;

		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
		public Coroutine StartCoroutine(string methodName, object value)
		{
			object result = Engine.Call(this, methodName, value, out bool _);
			return result is IEnumerator e ? Engine.StartCoroutine(this, e, methodName) : null;
		}
		public Coroutine StartCoroutine_Auto(IEnumerator routine) => StartCoroutine(routine);
		public void StopCoroutine(IEnumerator routine) => Engine.StopCoroutines(c => c.m_Owner == this && c.Contains(routine));
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.m_Stopped = true; }
		public void StopCoroutine(string methodName) => Engine.StopCoroutines(c => c.m_Owner == this && c.m_MethodName == methodName);
		public void StopAllCoroutines() => Engine.StopCoroutines(c => c.m_Owner == this);

		public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, -1f);
		public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddInvoke(this, methodName, time, repeatRate);
		public void CancelInvoke() => Engine.Invokes.RemoveAll(i => i.owner == this);
		public void CancelInvoke(string methodName) => Engine.Invokes.RemoveAll(i => i.owner == this && i.method == methodName);
		public bool IsInvoking() => Engine.Invokes.Exists(i => i.owner == this);
		public bool IsInvoking(string methodName) => Engine.Invokes.Exists(i => i.owner == this && i.method == methodName);

		public static void print(object message) => Debug.Log(message);
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	/// <summary>A running coroutine: a stack of enumerators and what the top one waits for.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal object m_Wait;
		internal float m_WaitUntil;
		internal bool m_Stopped, m_Done;
		internal string m_MethodName;
		internal MonoBehaviour m_Owner;
		internal int m_LastFrame;
		internal float m_LastFixed = -1f;
		internal bool Contains(IEnumerator e) => m_Stack.Contains(e);
	}
}
