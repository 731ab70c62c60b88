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

		public Component GetComponent(Type type) => m_GameObject.GetComponent(type);
		public T GetComponent<T>() => m_GameObject.GetComponent<T>();
		public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();
		public T[] GetComponentsInChildren<T>() => m_GameObject.GetComponentsInChildren<T>();
		public T GetComponentInParent<T>() => m_GameObject.GetComponentInParent<T>();

		public void SendMessage(string methodName) => m_GameObject.SendMessage(methodName);
		public void SendMessage(string methodName, object value) => m_GameObject.SendMessage(methodName, value);
		public void SendMessage(string methodName, SendMessageOptions options) => m_GameObject.SendMessage(methodName, options);
		public void BroadcastMessage(string methodName) => m_GameObject.BroadcastMessage(methodName);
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

		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
		public Coroutine StartCoroutine(string methodName, object value)
		{
			object result = Engine.Call(this, methodName, value, out bool _);
			// A missing method, or one that returns no IEnumerator, gives null here with nothing
			// logged; Unity logs an error saying the coroutine couldn't be started.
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
