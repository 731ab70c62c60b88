// Stand-in for the Unity engine: GameObject. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		[NoCopy] internal readonly List<Component> m_Components = new List<Component>();
		[NoCopy] internal string m_Tag = "Untagged";
		[NoCopy] internal int m_Layer;
		[NoCopy] internal bool m_ActiveSelf = true;
		[NoCopy] internal bool m_KeepOnLoad;
		[NoCopy] internal bool m_IsPrefab;
		[NoCopy] readonly Transform m_Transform;

		public GameObject(string name)
		{
			this.name = name;
			m_Transform = new Transform { m_GameObject = this };
			m_Components.Add(m_Transform);
			Engine.Register(this);
		}

		public GameObject gameObject => this;
		public Transform transform => m_Transform;
		/// <summary>
		/// Any string is taken as a tag here; Unity throws when a tag that is not defined in its
		/// tag manager is set.
		/// </summary>
		public string tag { get => m_Tag; set => m_Tag = value; }
		/// <summary>
		/// Any int is stored here; Unity reports an error for a layer outside 0 to 31 and does not
		/// store it.
		/// </summary>
		public int layer { get => m_Layer; set => m_Layer = value; }
		public bool activeSelf => m_ActiveSelf;
		public bool activeInHierarchy => m_ActiveSelf && !m_Destroyed && (m_Transform.m_Parent == null || m_Transform.m_Parent.gameObject.activeInHierarchy);
		public bool active => activeInHierarchy;
		internal bool IsPrefab => transform.root.gameObject.m_IsPrefab;
		public bool CompareTag(string tag) => m_Tag == tag;

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			bool was = activeInHierarchy;
			m_ActiveSelf = value;
			Engine.ActiveChanged(this, was);
		}
		public void SetActiveRecursively(bool state)
		{
			foreach (Transform t in m_Transform.m_Children.ToArray()) t.gameObject.SetActiveRecursively(state);
			SetActive(state);
		}

		// ---- components ----
		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (rc.m_Type0 != null && GetComponent(rc.m_Type0) == null) AddComponent(rc.m_Type0.IsAbstract ? typeof(BoxCollider) : rc.m_Type0);
			if (componentType == typeof(Transform)) return m_Transform;
			var c = (Component)Activator.CreateInstance(componentType, true);
			c.m_GameObject = this;
			Cloner.ApplyDefaults(c, 0);
			m_Components.Add(c);
			Engine.ComponentAdded(c);
			return c;
		}
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(string className) => AddComponent(Engine.FindType(className));

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components) if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
			return null;
		}
		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponent(string type)
		{
			Type t = Engine.FindType(type);
			return t == null ? null : GetComponent(t);
		}
		public Component[] GetComponents(Type type) => Typed(type, m_Components.Where(c => type.IsInstanceOfType(c) && !c.m_Destroyed));
		public T[] GetComponents<T>() => (T[])(object)GetComponents(typeof(T));

		public Component GetComponentInChildren(Type type) => GetComponentInChildren(type, false);
		public Component GetComponentInChildren(Type type, bool includeInactive) => GetComponentsInChildren(type, includeInactive).FirstOrDefault();
		public T GetComponentInChildren<T>() => (T)(object)GetComponentInChildren(typeof(T));
		public Component[] GetComponentsInChildren(Type type) => GetComponentsInChildren(type, false);
		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			var found = new List<Component>();
			Collect(this, type, includeInactive, found);
			return Typed(type, found);
		}
		public T[] GetComponentsInChildren<T>() => (T[])(object)GetComponentsInChildren(typeof(T), false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) => (T[])(object)GetComponentsInChildren(typeof(T), includeInactive);

		public Component GetComponentInParent(Type type)
		{
			for (Transform t = m_Transform; t != null; t = t.m_Parent)
				if (t.gameObject.activeInHierarchy || t == m_Transform)
				{
					Component c = t.gameObject.GetComponent(type);
					if (c) return c;
				}
			return null;
		}
		public T GetComponentInParent<T>() => (T)(object)GetComponentInParent(typeof(T));
		public Component[] GetComponentsInParent(Type type, bool includeInactive = false)
		{
			var found = new List<Component>();
			for (Transform t = m_Transform; t != null; t = t.m_Parent)
				if (includeInactive || t.gameObject.activeInHierarchy)
					found.AddRange(t.gameObject.GetComponents(type));
			return Typed(type, found);
		}
		public T[] GetComponentsInParent<T>(bool includeInactive = false) => (T[])(object)GetComponentsInParent(typeof(T), includeInactive);

		static void Collect(GameObject go, Type type, bool includeInactive, List<Component> found)
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			foreach (Component c in go.m_Components) if (type.IsInstanceOfType(c) && !c.m_Destroyed) found.Add(c);
			foreach (Transform child in go.m_Transform.m_Children.ToArray()) Collect(child.gameObject, type, includeInactive, found);
		}

		internal static Component[] Typed(Type type, IEnumerable<Component> items)
		{
			List<Component> list = items.ToList();
			Type element = typeof(Component).IsAssignableFrom(type) ? type : typeof(Component);
			Array arr = Array.CreateInstance(element, list.Count);
			for (int i = 0; i < list.Count; i++) arr.SetValue(list[i], i);
			return arr as Component[] ?? list.ToArray();
		}

		// ---- legacy shortcuts ----
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Collider collider => GetComponent<Collider>();
		public Renderer renderer => GetComponent<Renderer>();
		public Camera camera => GetComponent<Camera>();
		public Animation animation => GetComponent<Animation>();
		public AudioSource audio => GetComponent<AudioSource>();
		public Light light => GetComponent<Light>();

		// ---- messages ----
		public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!activeInHierarchy) return;
			if (!Engine.Send(this, methodName, value, true) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void SendMessageUpwards(string methodName) => SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver);
		public void SendMessageUpwards(string methodName, object value) => SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver);
		public void SendMessageUpwards(string methodName, SendMessageOptions options) => SendMessageUpwards(methodName, null, options);
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			bool any = false;
			for (Transform t = m_Transform; t != null; t = t.m_Parent)
				if (t.gameObject.activeInHierarchy) any |= Engine.Send(t.gameObject, methodName, value, true);
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void BroadcastMessage(string methodName) => BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			if (!Broadcast(this, methodName, parameter) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		static bool Broadcast(GameObject go, string methodName, object parameter)
		{
			if (!go.activeInHierarchy) return false;
			bool any = Engine.Send(go, methodName, parameter, true);
			foreach (Transform child in go.m_Transform.m_Children.ToArray()) any |= Broadcast(child.gameObject, methodName, parameter);
			return any;
		}

		// ---- finding ----
		public static GameObject Find(string name)
		{
			if (name.Contains('/'))
			{
				string[] parts = name.TrimStart('/').Split('/');
				foreach (GameObject go in Engine.SceneObjects())
					if (go.transform.m_Parent == null && go.name == parts[0] && go.activeInHierarchy)
					{
						Transform t = parts.Length == 1 ? go.transform : go.transform.Find(string.Join("/", parts, 1, parts.Length - 1));
						if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
					}
				return null;
			}
			return Engine.SceneObjects().FirstOrDefault(go => go.name == name && go.activeInHierarchy);
		}
		public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
		/// <summary>
		/// A tag that is not defined gives null or an empty array here, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) => Engine.SceneObjects().FirstOrDefault(go => go.m_Tag == tag && go.activeInHierarchy);
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.SceneObjects().Where(go => go.m_Tag == tag && go.activeInHierarchy).ToArray();

	}
}
