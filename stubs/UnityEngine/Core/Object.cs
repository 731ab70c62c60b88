// Stand-in for the Unity engine: Object (names, Instantiate, Destroy, Find*). Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>Marks an engine field that Instantiate leaves out (runtime bookkeeping).</summary>
	[AttributeUsage(AttributeTargets.Field)]
	internal sealed class NoCopyAttribute : Attribute { }

	[Serializable]
	public class Object
	{
		[NoCopy] string m_Name = "";
		[NoCopy] internal bool m_Destroyed;
		[NoCopy] internal bool m_DestroyPending;
		[NoCopy] static int s_NextId = 1;
		[NoCopy] readonly int m_Id = s_NextId++;

		public string name
		{
			get => this is Component c && c.m_GameObject != null ? c.m_GameObject.name : m_Name;
			set { if (this is Component c && c.m_GameObject != null) c.m_GameObject.name = value; else m_Name = value ?? ""; }
		}
		public override int GetHashCode() => m_Id;
		public override bool Equals(object other) => other is Object o ? this == o : other == null && !this;
		public override string ToString() => name + " (" + GetType().FullName + ")";

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.m_Destroyed;
			bool bNull = ReferenceEquals(b, null) || b.m_Destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.m_Destroyed;

		// ---- Instantiate ----
		public static Object Instantiate(Object original) => Cloner.Clone(original, null, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Cloner.Clone(original, position, rotation);
		public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Cloner.Clone(original, position, rotation);

		// ---- Destroy ----
		public static void Destroy(Object obj) => Destroy(obj, 0f);
		public static void Destroy(Object obj, float t)
		{
			if (!obj) return;
			if (t <= 0f) Engine.QueueDestroy(obj);
			else Engine.DestroyLater(obj, t);
		}
		public static void DestroyImmediate(Object obj) { if (obj) Engine.DestroyNow(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go) go.transform.root.gameObject.m_KeepOnLoad = true;
		}

		// ---- Find ----
		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}
		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsAssignableFrom(typeof(GameObject))) found.Add(go);
				foreach (Component c in go.m_Components)
					if (type.IsInstanceOfType(c) && c) found.Add(c);
			}
			Array typed = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) typed.SetValue(found[i], i);
			return (Object[])typed;
		}
		public static T[] FindObjectsOfType<T>() where T : Object => (T[])FindObjectsOfType(typeof(T));
	}

	/// <summary>Instantiate's deep copy: the hierarchy, its components and their serialized fields, with
	/// references that point inside the copy remapped to the copy.</summary>
	internal static class Cloner
	{
		public static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject sourceGo = original as GameObject ?? (original as Component)?.gameObject;
			if (sourceGo == null)
			{
				// An asset (material, mesh, ...): a field-by-field copy.
				var copy = (Object)CopyAsset(original);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = CopyHierarchy(sourceGo, map, true);
			foreach (var pair in new List<KeyValuePair<object, object>>(map))
				if (pair.Key is Component src && !(src is Transform)) CopyFields(src, pair.Value, map, 0);
			Transform t = root.transform;
			if (position.HasValue) { t.position = position.Value; t.rotation = rotation.Value; }
			Engine.Activate(root);
			return (Object)map[original];
		}

		static GameObject CopyHierarchy(GameObject src, Dictionary<object, object> map, bool isRoot)
		{
			var go = new GameObject(isRoot ? src.name + "(Clone)" : src.name);
			go.m_Tag = src.m_Tag; go.m_Layer = src.m_Layer; go.m_ActiveSelf = src.m_ActiveSelf;
			map[src] = go;
			Transform st = src.transform, dt = go.transform;
			map[st] = dt;
			dt.m_LocalPosition = st.m_LocalPosition; dt.m_LocalRotation = st.m_LocalRotation; dt.m_LocalScale = st.m_LocalScale;
			foreach (Component c in src.m_Components)
			{
				if (c is Transform) continue;
				Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
				nc.m_GameObject = go;
				go.m_Components.Add(nc);
				Engine.Track(nc);
				map[c] = nc;
			}
			foreach (Transform child in st.m_Children.ToArray())
				CopyHierarchy(child.gameObject, map, false).transform.SetParentRaw(dt);
			return go;
		}

		internal static bool IsEngineType(Type t) => t.Assembly == typeof(Object).Assembly;

		static IEnumerable<FieldInfo> Fields(Type type)
		{
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					yield return f;
		}

		internal static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute))) return false;
			if (!f.IsPublic && !f.IsDefined(typeof(SerializeField))) return false;
			return IsSerializableType(f.FieldType);
		}

		internal static bool IsSerializableType(Type t)
		{
			// Nested collections pass this check because an element type that is itself an array
			// or a List is checked the same way, so a List of arrays counts as serialized and
			// Instantiate copies it. Unity's serializer does not serialize nested arrays or lists.
			if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0]);
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (IsEngineType(t) && t.IsValueType) return true;
			if (t.IsInterface || t.IsAbstract || t.IsGenericType) return false;
			return t.IsDefined(typeof(SerializableAttribute), false) && t.Namespace != "System" && t.Namespace != "System.Collections";
		}

		static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
		{
			foreach (FieldInfo f in Fields(src.GetType()))
			{
				if (f.IsDefined(typeof(NoCopyAttribute))) continue;
				bool engineField = IsEngineType(f.DeclaringType);
				if (engineField ? f.IsStatic : !IsSerialized(f)) continue;
				f.SetValue(dst, Remap(f.GetValue(src), map, depth, engineField));
			}
		}

		static object Remap(object value, Dictionary<object, object> map, int depth, bool engineField)
		{
			if (value == null) return null;
			if (value is Object o) return map.TryGetValue(o, out object m) ? m : value;
			Type t = value.GetType();
			if (t.IsValueType || value is string) return value;
			if (value is Array arr)
			{
				Array copy = Array.CreateInstance(t.GetElementType(), arr.Length);
				for (int i = 0; i < arr.Length; i++) copy.SetValue(Remap(arr.GetValue(i), map, depth, engineField), i);
				return copy;
			}
			if (value is IList list && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var copy = (IList)Activator.CreateInstance(t);
				foreach (object item in list) copy.Add(Remap(item, map, depth, engineField));
				return copy;
			}
			if (depth >= 7 || engineField && !IsSerializableType(t)) return value;
			// A plain serializable object reached twice in one Instantiate maps to a single copy,
			// so shared references stay shared in the clone. Unity's serializer (without
			// SerializeReference) stores such objects by value, which gives each field its own
			// instance.
			if (map.TryGetValue(value, out object done)) return done;
			object inst = CreateInstance(t);
			map[value] = inst;
			CopyFields(value, inst, map, depth + 1);
			return inst;
		}

		internal static object CreateInstance(Type t)
		{
			return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true)
				: System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
		}

		static object CopyAsset(object original)
		{
			object copy = CreateInstance(original.GetType());
			foreach (FieldInfo f in Fields(original.GetType()))
			{
				if (f.IsStatic || f.IsDefined(typeof(NoCopyAttribute))) continue;
				object v = f.GetValue(original);
				f.SetValue(copy, v is Array a ? a.Clone() : v);
			}
			return copy;
		}

		/// <summary>The editor serializer's defaults for a new component: null strings, arrays, lists and
		/// [Serializable] classes in serialized fields get an empty value.</summary>
		internal static void ApplyDefaults(object target, int depth)
		{
			if (depth > 7) return;
			foreach (FieldInfo f in Fields(target.GetType()))
			{
				if (IsEngineType(f.DeclaringType) || !IsSerialized(f) || f.GetValue(target) != null) continue;
				Type t = f.FieldType;
				object v = null;
				if (t == typeof(string)) v = "";
				else if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
				else if (t.IsGenericType) v = Activator.CreateInstance(t);
				else if (!typeof(Object).IsAssignableFrom(t) && !t.IsValueType && t != target.GetType())
				{
					v = CreateInstance(t);
					ApplyDefaults(v, depth + 1);
				}
				if (v != null) f.SetValue(target, v);
			}
		}
	}
}
