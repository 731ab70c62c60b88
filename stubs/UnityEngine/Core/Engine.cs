// Stand-in for the Unity engine: the world, the frame loop, messages, coroutines, Invoke, destruction and
// level loading, with the host's side (Engine.*), a surface of the stand-in's own. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static partial class Engine
	{
		internal sealed class Life { public bool awake, onEnabled, started; }
		internal sealed class InvokeEntry { public MonoBehaviour owner; public string method; public float time, repeat; }

		static readonly List<GameObject> s_Objects = new List<GameObject>();
		static readonly List<Component> s_Components = new List<Component>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
		static readonly List<Object> s_DestroyQueue = new List<Object>();
		static readonly List<KeyValuePair<Object, float>> s_DestroyLater = new List<KeyValuePair<Object, float>>();
		static bool s_Building;
		static string s_PendingLevel;
		static int s_PendingLevelIndex;
		internal static readonly List<string> s_Levels = new List<string>();

		// ---------------- the host's side ----------------
		/// <summary>Where printed lines go (Debug, [audio], [level]; the player prints them).</summary>
		public static Action<string> Output;
		/// <summary>Whether Debug lines are printed (the player's `log on|off`).</summary>
		public static bool ShowDebug = true;
		/// <summary>Builds the named level when Application.LoadLevel asks for it (objects created in it belong to the level).</summary>
		public static Action<string> LevelBuilder;
		/// <summary>The parts that other files of the stand-in fill in: the physics step after each FixedUpdate
		/// pass, the mouse messages before Update, the render pass after LateUpdate, the OnGUI pass, and their own reset.</summary>
		static partial void PhysicsStep();
		static partial void MousePass();
		static partial void AnimationPass();
		static partial void RenderPass();
		static partial void GuiPass();
		static partial void ResetParts();
		public static bool QuitRequested { get; internal set; }

		/// <summary>Empties the world: objects, time, input, log, resources, prefs, screen, quality.</summary>
		public static void Reset()
		{
			foreach (GameObject go in s_Objects.ToArray())
			{
				go.m_Destroyed = true;
				foreach (Component c in go.m_Components) c.m_Destroyed = true;
			}
			s_Objects.Clear(); s_Components.Clear(); s_Coroutines.Clear(); s_Invokes.Clear();
			s_DestroyQueue.Clear(); s_DestroyLater.Clear(); s_Levels.Clear();
			s_PendingLevel = null; s_Building = false; QuitRequested = false;
			Output = null; LevelBuilder = null; ShowDebug = true;
			Time.Reset(); Input.Reset(); Resources.s_Registered.Clear(); PlayerPrefs.Reset(); Screen.Reset(); QualitySettings.Reset();
			Application.Reset();
			ResetParts();
		}

		/// <summary>Objects created between BeginBuild and EndBuild wake together at EndBuild, as a loaded scene does.</summary>
		public static void BeginBuild() => s_Building = true;
		public static void EndBuild()
		{
			s_Building = false;
			foreach (GameObject go in s_Objects.ToArray()) if (!go.IsPrefab) Activate(go);
		}
		/// <summary>Marks a root object as a prefab: out of the running scene, kept for Instantiate.</summary>
		public static void MarkPrefab(GameObject go) => go.m_IsPrefab = true;

		public static void RegisterResource(string path, Object asset) => Resources.s_Registered[path] = asset;
		public static void SetDataPath(string path) { Application.s_DataPath = path; LayerMask.ResetTable(); }
		public static void SetPrefsFile(string path) => PlayerPrefs.Load(path);
		public static void SetScreen(int width, int height) { Screen.s_Width = width; Screen.s_Height = height; }
		public static void Seed(int seed) => Random.InitState(seed);
		public static void SetButton(string name, bool down) => Input.SetButton(name, down);
		public static void SetAxis(string name, float value) => Input.s_Axes[Input.Key(name)] = value;
		public static void SetMouse(float x, float y) => Input.s_MousePosition = new Vector3(x, y, 0f);
		public static void SetLevelName(string name) { Application.s_LoadedLevelName = name; LevelIndex(name); }

		public static void RunFrames(int n) { for (int i = 0; i < n && !QuitRequested; i++) Frame(); }
		public static void RunSeconds(float seconds) => RunFrames(Mathf.RoundToInt(seconds * 60f));

		/// <summary>One frame: fixed steps with physics, Start, Update, Invoke, coroutines, LateUpdate, render, GUI, end of frame.</summary>
		public static void Frame()
		{
			Time.BeginFrame();
			while (Time.s_FixedTime + Time.fixedDeltaTime <= Time.s_Time + 1e-5f && Time.timeScale > 0f)
			{
				Time.s_FixedTime += Time.fixedDeltaTime;
				Time.s_InFixed = true;
				RunStarts();
				Each("FixedUpdate");
				PhysicsStep();
				StepCoroutines(w => w is WaitForFixedUpdate);
				Time.s_InFixed = false;
			}
			MousePass();
			RunStarts();
			Each("Update");
			RunInvokes();
			StepCoroutines(w => w == null || w is WaitForSeconds);
			AnimationPass();
			Each("LateUpdate");
			RenderPass();
			GuiPass();
			StepCoroutines(w => w is WaitForEndOfFrame);
			RunDestroys();
			Input.EndFrame();
			if (s_PendingLevel != null) LoadPendingLevel();
		}

		/// <summary>Calls a method on a component as another script would; an IEnumerator result runs as a coroutine.</summary>
		public static object CallMethod(Component target, string method, object[] args)
		{
			MethodInfo m = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
			if (m == null) throw new MissingMethodException(target.GetType().Name, method);
			object result = Invoke(target, m, args);
			if (result is IEnumerator e && target is MonoBehaviour mb) StartCoroutine(mb, e);
			return result;
		}

		// ---------------- log ----------------
		internal static void Print(string line, bool isDebug)
		{
			if (!isDebug || ShowDebug) Output?.Invoke(line);
		}

		// ---------------- registry ----------------
		internal static void Register(GameObject go) { s_Objects.Add(go); }
		internal static IEnumerable<GameObject> SceneObjects() => s_Objects.Where(go => !go.m_Destroyed && !go.IsPrefab).ToArray();

		internal static void Track(Component c) => s_Components.Add(c);
		internal static void ComponentAdded(Component c)
		{
			s_Components.Add(c);
			if (!s_Building && !c.gameObject.IsPrefab && c.gameObject.activeInHierarchy) Wake(c);
		}

		/// <summary>Wakes a new hierarchy (Instantiate, a built scene): Awake and OnEnable of its active components.</summary>
		internal static void Activate(GameObject root)
		{
			if (s_Building || root.IsPrefab) return;
			foreach (Component c in Hierarchy(root).Where(g => g.activeInHierarchy).SelectMany(g => g.m_Components.ToArray()).ToArray())
				if (c.gameObject.activeInHierarchy) Wake(c);
		}

		static IEnumerable<GameObject> Hierarchy(GameObject root)
		{
			yield return root;
			foreach (Transform child in root.transform.m_Children.ToArray())
				foreach (GameObject g in Hierarchy(child.gameObject)) yield return g;
		}

		static void Wake(Component c)
		{
			if (!(c is MonoBehaviour mb) || c.m_Destroyed) return;
			if (!mb.m_Life.awake)
			{
				mb.m_Life.awake = true;
				Message(mb, "Awake");
			}
			if (mb.m_Enabled && !mb.m_Life.onEnabled && mb.gameObject.activeInHierarchy && !mb.m_Destroyed)
			{
				mb.m_Life.onEnabled = true;
				Message(mb, "OnEnable");
			}
		}

		static void Sleep(MonoBehaviour mb)
		{
			if (!mb.m_Life.onEnabled) return;
			mb.m_Life.onEnabled = false;
			Message(mb, "OnDisable");
		}

		internal static void ActiveChanged(GameObject go, bool wasActive)
		{
			if (s_Building || go.IsPrefab) return;
			bool now = go.activeInHierarchy;
			if (now == wasActive) return;
			foreach (GameObject g in Hierarchy(go).ToArray())
			{
				if (now && !g.activeInHierarchy) continue;
				foreach (Component c in g.m_Components.ToArray())
				{
					if (now) Wake(c);
					else if (c is MonoBehaviour mb)
					{
						Sleep(mb);
						foreach (Coroutine co in s_Coroutines) if (co.m_Owner == mb) co.m_Stopped = true;
					}
				}
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (!(b is MonoBehaviour mb) || s_Building || b.gameObject == null || b.gameObject.IsPrefab || !b.gameObject.activeInHierarchy) return;
			if (mb.m_Enabled) Wake(mb); else Sleep(mb);
		}

		// ---------------- the passes ----------------
		static void RunStarts()
		{
			foreach (Component c in s_Components.ToArray())
				if (c is MonoBehaviour mb && !mb.m_Life.started && mb.m_Life.awake && mb.m_Enabled && !mb.m_Destroyed && mb.gameObject.activeInHierarchy)
				{
					mb.m_Life.started = true;
					Message(mb, "Start");
				}
		}

		static void Each(string message)
		{
			foreach (Component c in s_Components.ToArray())
				if (c is MonoBehaviour mb && mb.m_Life.started && mb.m_Enabled && !mb.m_Destroyed && mb.gameObject.activeInHierarchy)
					Message(mb, message);
		}

		/// <summary>Calls an engine message on one behaviour; an IEnumerator result runs as a coroutine.</summary>
		static void Message(MonoBehaviour mb, string message)
		{
			MethodInfo m = MessageMethod(mb.GetType(), message);
			if (m == null) return;
			object result = Invoke(mb, m, m.GetParameters().Length == 0 ? Array.Empty<object>() : new object[] { null });
			if (result is IEnumerator e) StartCoroutine(mb, e);
		}

		static readonly Dictionary<(Type, string), MethodInfo[]> s_Methods = new Dictionary<(Type, string), MethodInfo[]>();
		static MethodInfo[] FindMethods(Type type, string name)
		{
			if (s_Methods.TryGetValue((type, name), out MethodInfo[] found)) return found;
			var list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters
						&& !list.Any(x => x.GetBaseDefinition() == m.GetBaseDefinition() || SameSignature(x, m)))
						list.Add(m);
			return s_Methods[(type, name)] = list.ToArray();
		}
		static bool SameSignature(MethodInfo a, MethodInfo b) =>
			a.GetParameters().Select(p => p.ParameterType).SequenceEqual(b.GetParameters().Select(p => p.ParameterType));

		static MethodInfo MessageMethod(Type type, string name)
		{
			MethodInfo[] ms = FindMethods(type, name);
			return ms.FirstOrDefault(m => m.GetParameters().Length == 0) ?? ms.FirstOrDefault();
		}

		static object Invoke(object target, MethodInfo m, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { LogException(e.InnerException ?? e); }
			catch (ArgumentException e) { LogException(e); }
			return null;
		}

		internal static void LogException(Exception e) => Debug.LogError(e.GetType().FullName + ": " + e.Message + "\n" + e.StackTrace);

		/// <summary>SendMessage on one object: every component with a method of that name (public or not, with
		/// or without its parameter). Returns whether any received it.</summary>
		internal static bool Send(GameObject go, string name, object value, bool withValue)
		{
			bool any = false;
			foreach (Component c in go.m_Components.ToArray())
			{
				if (c.m_Destroyed || !(c is MonoBehaviour)) continue;
				object result = Call(c, name, value, out bool called);
				if (!called) continue;
				any = true;
				if (result is IEnumerator e) StartCoroutine((MonoBehaviour)c, e);
			}
			return any;
		}

		internal static object Call(Component c, string name, object value, out bool called)
		{
			called = false;
			MethodInfo[] ms = FindMethods(c.GetType(), name);
			if (ms.Length == 0) return null;
			MethodInfo m = value != null
				? ms.FirstOrDefault(x => x.GetParameters().Length == 1 && x.GetParameters()[0].ParameterType.IsInstanceOfType(value))
				  ?? ms.FirstOrDefault(x => x.GetParameters().Length == 1 && Convertible(value, x.GetParameters()[0].ParameterType))
				  ?? ms.FirstOrDefault(x => x.GetParameters().Length == 0)
				: ms.FirstOrDefault(x => x.GetParameters().Length == 0) ?? ms.First();
			if (m == null) return null;
			called = true;
			object[] args = Array.Empty<object>();
			if (m.GetParameters().Length == 1)
			{
				Type pt = m.GetParameters()[0].ParameterType;
				object arg = value;
				if (arg == null) arg = pt.IsValueType ? Activator.CreateInstance(pt) : null;
				else if (!pt.IsInstanceOfType(arg)) arg = Convert.ChangeType(arg, pt, System.Globalization.CultureInfo.InvariantCulture);
				args = new[] { arg };
			}
			return Invoke(c, m, args);
		}
		static bool Convertible(object value, Type t) => value is IConvertible && (t.IsPrimitive || t == typeof(string));

		// ---------------- coroutines ----------------
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName = null)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.gameObject.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { m_Owner = owner, m_MethodName = methodName };
			co.m_Stack.Push(routine);
			s_Coroutines.Add(co);
			Advance(co);
			return co;
		}

		static void Advance(Coroutine co)
		{
			co.m_LastFrame = Time.frameCount;
			while (!co.m_Stopped && co.m_Stack.Count > 0)
			{
				IEnumerator top = co.m_Stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { LogException(e); co.m_Stack.Clear(); break; }
				if (!more) { co.m_Stack.Pop(); continue; }
				object current = top.Current;
				if (current is IEnumerator nested) { co.m_Stack.Push(nested); continue; }
				if (current is Coroutine child && (child.m_Done || child.m_Stopped)) continue;
				co.m_Wait = current;
				if (current is WaitForSeconds w) co.m_WaitUntil = Time.time + w.m_Seconds;
				return;
			}
			co.m_Done = true;
			s_Coroutines.Remove(co);
		}

		static void StepCoroutines(Func<object, bool> kind)
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
			{
				if (co.m_Stopped || co.m_Owner.m_Destroyed) { co.m_Done = true; s_Coroutines.Remove(co); continue; }
				object w = co.m_Wait;
				if (w is Coroutine child) { if (child.m_Done || child.m_Stopped) Advance(co); continue; }
				if (!kind(w)) continue;
				if (w == null && co.m_LastFrame == Time.frameCount && !Time.s_InFixed) continue;
				if (w is WaitForSeconds && Time.time < co.m_WaitUntil - 1e-5f) continue;
				if (w is WaitForFixedUpdate && co.m_LastFixed == Time.s_FixedTime) continue;
				co.m_LastFixed = Time.s_FixedTime;
				Advance(co);
			}
		}

		internal static void StopCoroutines(Func<Coroutine, bool> which)
		{
			foreach (Coroutine co in s_Coroutines) if (which(co)) co.m_Stopped = true;
		}

		// ---------------- Invoke ----------------
		internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float repeat) =>
			s_Invokes.Add(new InvokeEntry { owner = owner, method = method, time = Time.time + delay, repeat = repeat });
		internal static List<InvokeEntry> Invokes => s_Invokes;

		static void RunInvokes()
		{
			foreach (InvokeEntry inv in s_Invokes.ToArray())
			{
				if (inv.owner.m_Destroyed) { s_Invokes.Remove(inv); continue; }
				if (Time.time < inv.time - 1e-5f || !inv.owner.gameObject.activeInHierarchy) continue;
				if (inv.repeat > 0f) inv.time += inv.repeat; else s_Invokes.Remove(inv);
				object result = Call(inv.owner, inv.method, null, out bool called);
				if (!called) Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
				if (result is IEnumerator e) StartCoroutine(inv.owner, e);
			}
		}

		// ---------------- destruction ----------------
		internal static void QueueDestroy(Object obj)
		{
			if (obj.m_DestroyPending) return;
			obj.m_DestroyPending = true;
			s_DestroyQueue.Add(obj);
		}
		internal static void DestroyLater(Object obj, float t) => s_DestroyLater.Add(new KeyValuePair<Object, float>(obj, Time.time + t));

		static void RunDestroys()
		{
			foreach (var later in s_DestroyLater.ToArray())
				if (Time.time >= later.Value - 1e-5f) { s_DestroyLater.Remove(later); if (later.Key) QueueDestroy(later.Key); }
			while (s_DestroyQueue.Count > 0)
			{
				Object[] batch = s_DestroyQueue.ToArray();
				s_DestroyQueue.Clear();
				foreach (Object o in batch) if (o) DestroyNow(o);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj is GameObject go)
			{
				foreach (GameObject g in Hierarchy(go).Reverse().ToArray())
				{
					foreach (Component c in g.m_Components.ToArray()) DestroyComponent(c);
					g.m_Destroyed = true;
				}
				go.transform.SetParentRaw(null);
				s_Objects.RemoveAll(o => o.m_Destroyed);
			}
			else if (obj is Component c)
			{
				if (c is Transform) { DestroyNow(c.gameObject); return; }
				DestroyComponent(c);
				c.gameObject.m_Components.Remove(c);
			}
			else obj.m_Destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c.m_Destroyed) return;
			if (c is MonoBehaviour mb)
			{
				Sleep(mb);
				if (mb.m_Life.awake) Message(mb, "OnDestroy");
				StopCoroutines(co => co.m_Owner == mb);
				s_Invokes.RemoveAll(i => i.owner == mb);
			}
			c.m_Destroyed = true;
			s_Components.Remove(c);
		}

		// ---------------- levels ----------------
		internal static void RequestLevel(string name) { s_PendingLevel = name; s_PendingLevelIndex = LevelIndex(name); }
		/// <summary>
		/// Level indexes here follow the order in which names are first met through SetLevelName or
		/// a level request, with each new name appended; Unity takes Application.loadedLevel from
		/// the build settings list instead.
		/// </summary>
		internal static int LevelIndex(string name)
		{
			int i = s_Levels.IndexOf(name);
			if (i < 0) { s_Levels.Add(name); i = s_Levels.Count - 1; }
			return i;
		}

		static void LoadPendingLevel()
		{
			string level = s_PendingLevel;
			int index = s_PendingLevelIndex;
			s_PendingLevel = null;
			foreach (GameObject go in s_Objects.ToArray())
				if (!go.m_Destroyed && go.transform.m_Parent == null && !go.m_KeepOnLoad && !go.IsPrefab) DestroyNow(go);
			Application.s_LoadedLevelName = level;
			Application.s_LoadedLevel = index;
			Print("[level] " + level, false);
			BeginBuild();
			LevelBuilder?.Invoke(level);
			EndBuild();
			foreach (GameObject go in SceneObjects())
				if (go.activeInHierarchy) Send(go, "OnLevelWasLoaded", index, true);
		}

		// ---------------- types by name ----------------
		static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
		public static Type FindType(string name)
		{
			if (s_Types.TryGetValue(name, out Type t)) return t;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (a.IsDynamic) continue;
				Type[] types;
				try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
				t = types.FirstOrDefault(x => x.FullName == name) ?? types.FirstOrDefault(x => x.Name == name && (x.Namespace == null || x.Namespace == "UnityEngine"));
				if (t != null) break;
			}
			return s_Types[name] = t;
		}
	}
}
