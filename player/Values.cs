// The player: objects by path, types and members by name, values read from words and printed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Player
{
	/// <summary>The words of a value, read one after another.</summary>
	sealed class Words
	{
		readonly string[] m_Words;
		int m_At;
		/// <summary>
		/// The words are copied into an array once; m_At is the index of the next word to hand out.
		/// </summary>
		public Words(IEnumerable<string> words) { m_Words = words.ToArray(); }
		public bool More => m_At < m_Words.Length;
		public int Left => m_Words.Length - m_At;
		/// <summary>
		/// Peek returns null past the end, which callers treat as no such word.
		/// </summary>
		public string Peek(int ahead) => m_At + ahead < m_Words.Length ? m_Words[m_At + ahead] : null;
		public string Next() => More ? m_Words[m_At++] : throw new SceneException("a value is missing");
		/// <summary>
		/// Called after reading, End turns leftover words into an error naming them.
		/// </summary>
		public void End() { if (More) throw new SceneException("too many values: " + string.Join(" ", m_Words.Skip(m_At))); }
	}

	static partial class Program
	{
		/// <summary>
		/// The invariant culture makes 1.5 parse and print the same on every machine.
		/// </summary>
		static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
		/// <summary>
		/// DeclaredOnly is used because FindMember and Set walk the base types themselves, one at a
		/// time.
		/// </summary>
		const BindingFlags Members = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		// ---------------- objects, types, members ----------------
		/// <summary>An object by path, inactive ones and prefabs included: built ones (newest file first; a path
		/// below a built root through Transform.Find), else GameObject.Find (active scene objects).</summary>
		static GameObject FindObject(string path)
		{
			// The exact path is looked up in each file's objects, newest first. Destroyed objects
			// fail Unity's bool test and are passed over.
			foreach (var built in s_Built)
				if (built.TryGetValue(path, out GameObject go) && go) return go;
			// Then the first segment is taken as a built root and the rest is found below it;
			// Player/Gun/Muzzle with Player built finds Gun/Muzzle under Player, even among
			// objects made by scripts or inactive ones.
			int slash = path.IndexOf('/');
			string root = slash < 0 ? path : path.Substring(0, slash);
			foreach (var built in s_Built)
				if (built.TryGetValue(root, out GameObject go) && go)
				{
					Transform t = slash < 0 ? go.transform : go.transform.Find(path.Substring(slash + 1));
					if (t) return t.gameObject;
				}
			GameObject found = GameObject.Find(path);
			// The ternary turns a destroyed object into a real null, so callers can use ?? and
			// `is` on the result.
			return found ? found : null;
		}

		static GameObject Obj(string path) => FindObject(path) ?? throw new SceneException("unknown object " + path);

		static Type TypeNamed(string name) => Engine.FindType(name) ?? throw new SceneException("unknown type " + name);

		/// <summary>TYPE.MEMBER[.MEMBER...]: the first prefix that names a type, and the member path after it.</summary>
		static (Type, string[]) MemberOf(string word)
		{
			// The shortest prefix that names a type wins: Enemy.Patrol.speed tries Enemy, then
			// Enemy.Patrol. A word without a dot never enters the loop and fails below, and at
			// least one member name is always left.
			string[] parts = word.Split('.');
			for (int i = 1; i < parts.Length; i++)
			{
				Type t = Engine.FindType(string.Join(".", parts, 0, i));
				if (t != null) return (t, parts.Skip(i).ToArray());
			}
			if (parts.Length < 2) throw new SceneException("TYPE.MEMBER expected, not " + word);
			throw new SceneException("unknown type " + string.Join(".", parts, 0, parts.Length - 1));
		}

		/// <summary>The object itself for GameObject, else its component of the type.</summary>
		static object Target(GameObject go, Type t, string name)
		{
			if (t == typeof(GameObject)) return go;
			// Any type that is not GameObject must be a component type, since only those hang on a
			// GameObject.
			if (!typeof(Component).IsAssignableFrom(t)) throw new SceneException(t.Name + " is not a component");
			Component c = go.GetComponent(t);
			return c ? c : throw new SceneException(name + " has no " + t.Name);
		}

		static Object AssetOf(string name, Type t)
		{
			if (!s_Assets.TryGetValue(name, out Object a)) throw new SceneException("unknown asset " + name);
			// The asset must be an instance of the requested type or a subclass of it.
			return t.IsInstanceOfType(a) ? a : throw new SceneException("asset " + name + " is a " + a.GetType().Name + ", not a " + t.Name);
		}

		/// <summary>A field or property (public or not) of the type or a base class.</summary>
		static MemberInfo FindMember(Type type, string name)
		{
			// At each level a field is tried before a property, and the derived type before its
			// base; indexers are never matched.
			for (Type t = type; t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, Members);
				if (f != null) return f;
				PropertyInfo p = t.GetProperties(Members).FirstOrDefault(x => x.Name == name && x.GetIndexParameters().Length == 0);
				if (p != null) return p;
			}
			throw new SceneException(type.Name + " has no member " + name);
		}

		static Type TypeOf(MemberInfo m) => m is FieldInfo f ? f.FieldType : ((PropertyInfo)m).PropertyType;
		static object Get(object target, MemberInfo m) => m is FieldInfo f ? f.GetValue(target) : ((PropertyInfo)m).GetValue(target);

		/// <summary>Sets a field or property; a property without a setter through its backing field.</summary>
		static void Set(object target, MemberInfo m, object value)
		{
			if (m is FieldInfo f) { f.SetValue(target, value); return; }
			var p = (PropertyInfo)m;
			if (p.GetSetMethod(true) != null) { p.SetValue(target, value); return; }
			FieldInfo backing = null;
			// A property without a setter is written through the compiler's backing field,
			// searched from its declaring type upward.
			for (Type t = p.DeclaringType; t != null && backing == null; t = t.BaseType)
				backing = t.GetField("<" + p.Name + ">k__BackingField", Members);
			if (backing == null) throw new SceneException(p.Name + " can't be set");
			backing.SetValue(target, value);
		}

		/// <summary>Sets target.a.b.c; a number steps into an array or list item; struct members on the way are written back.</summary>
		static void SetPath(object target, string[] path, int i, Func<Type, object> read)
		{
			// A segment of digits indexes an array or list. NumberStyles.None refuses a sign, so
			// -1 is looked up as a member name, not as an index.
			if (target is IList list && int.TryParse(path[i], NumberStyles.None, Inv, out int n))
			{
				if (n >= list.Count) throw new SceneException("no item " + n + " in " + list.Count);
				// The item type is the array's element type or the list's generic argument; it
				// tells read what to produce.
				Type item = list.GetType().IsArray ? list.GetType().GetElementType() : list.GetType().GetGenericArguments()[0];
				if (i == path.Length - 1) { list[n] = read(item); return; }
				object element = list[n] ?? throw new SceneException("item " + n + " is null");
				SetPath(element, path, i + 1, read);
				// A struct item is a copy, so after it changes it has to be stored back into the
				// list.
				if (element.GetType().IsValueType) list[n] = element;
				return;
			}
			MemberInfo m = FindMember(target.GetType(), path[i]);
			if (i == path.Length - 1) { Set(target, m, read(TypeOf(m))); return; }
			object inner = Get(target, m) ?? throw new SceneException(path[i] + " is null");
			SetPath(inner, path, i + 1, read);
			// Struct members are copies too: for Transform.position.x the Vector3 is read, its x
			// set, and the whole Vector3 written back to position.
			if (inner.GetType().IsValueType) Set(target, m, inner);
		}

		static object GetPath(object target, string[] path)
		{
			foreach (string name in path)
			{
				// A null midway through the path yields null, which Format prints as null.
				if (target == null) return null;
				target = target is IList list && int.TryParse(name, NumberStyles.None, Inv, out int n) && n < list.Count ? list[n]
					: Get(target, FindMember(target.GetType(), name));
			}
			return target;
		}

		// ---------------- reading values ----------------
		/// <summary>A value of type t from the words; arrays and lists take all words that are left.</summary>
		static object Read(Type t, Words w)
		{
			bool isList = t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
			if (!t.IsArray && !isList) return ReadOne(t, w, 0);
			Type item = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
			// For colors, the words must split evenly: a count divisible by 4 reads RGBA, anything
			// else RGB. 8 words give two RGBA colors, 6 give two RGB ones, and 12 give three RGBA,
			// not four RGB.
			int colorWords = item == typeof(Color) || item == typeof(Color32) ? (w.Left % 4 == 0 ? 4 : 3) : 0;
			var items = new List<object>();
			while (w.More) items.Add(ReadOne(item, w, colorWords));
			if (isList)
			{
				var list = (IList)Activator.CreateInstance(t);
				foreach (object o in items) list.Add(o);
				return list;
			}
			Array array = Array.CreateInstance(item, items.Count);
			for (int i = 0; i < items.Count; i++) array.SetValue(items[i], i);
			return array;
		}

		static object ReadOne(Type t, Words w, int colorWords)
		{
			// A string is one word; quotes in the scene line let it hold blanks.
			if (t == typeof(string)) return w.Next();
			if (t == typeof(bool))
			{
				string s = w.Next();
				// Only lowercase true and false are accepted.
				return s == "true" ? true : s == "false" ? (object)false : throw Bad(s, t);
			}
			if (t.IsEnum)
			{
				string s = w.Next();
				// Flags join with |, so A|B becomes A,B for Enum.TryParse; names are
				// case-sensitive.
				return Enum.TryParse(t, s.Replace('|', ','), false, out object v) ? v : throw Bad(s, t);
			}
			if (t == typeof(float) || t == typeof(double) || t == typeof(decimal))
			{
				string s = w.Next();
				// The value is parsed as a double and converted, so a decimal keeps only a
				// double's precision.
				return double.TryParse(s, NumberStyles.Float, Inv, out double d) ? Convert.ChangeType(d, t, Inv) : throw Bad(s, t);
			}
			if (t.IsPrimitive && t != typeof(char))
			{
				string s = w.Next();
				// Integers are parsed as long and then narrowed; 300 for a byte throws on
				// conversion and is reported as a bad value.
				try { return Convert.ChangeType(long.Parse(s, NumberStyles.Integer, Inv), t, Inv); }
				catch (Exception) { throw Bad(s, t); }
			}
			if (t == typeof(Vector2)) return new Vector2(ReadFloat(w), ReadFloat(w));
			if (t == typeof(Vector3)) return new Vector3(ReadFloat(w), ReadFloat(w), ReadFloat(w));
			if (t == typeof(Vector4)) return new Vector4(ReadFloat(w), ReadFloat(w), ReadFloat(w), ReadFloat(w));
			// A rotation is written as Euler angles in degrees, the same form Format prints.
			if (t == typeof(Quaternion)) return Quaternion.Euler(ReadFloat(w), ReadFloat(w), ReadFloat(w));
			if (t == typeof(Rect)) return new Rect(ReadFloat(w), ReadFloat(w), ReadFloat(w), ReadFloat(w));
			if (t == typeof(Color) || t == typeof(Color32))
			{
				// On its own, a color takes 4 words if at least 4 are left and the fourth parses
				// as a number; with 1 0 0 next, alpha is 1 and next is left for the following
				// value.
				int n = colorWords > 0 ? colorWords : w.Left >= 4 && double.TryParse(w.Peek(3), NumberStyles.Float, Inv, out _) ? 4 : 3;
				var c = new Color(ReadFloat(w), ReadFloat(w), ReadFloat(w), n == 4 ? ReadFloat(w) : 1f);
				// A Color32 is made from the float Color, so its components are written as 0 to 1,
				// not 0 to 255.
				return t == typeof(Color) ? c : (object)(Color32)c;
			}
			if (t == typeof(LayerMask))
			{
				int mask = 0;
				// Layers join with |, and each part may be a number or a layer name; Default|8
				// sets bit 0 and bit 8.
				foreach (string part in w.Next().Split('|'))
				{
					int layer = int.TryParse(part, NumberStyles.Integer, Inv, out int n) ? n : LayerMask.NameToLayer(part);
					if (layer < 0 || layer > 31) throw new SceneException("unknown layer " + part);
					mask |= 1 << layer;
				}
				return (LayerMask)mask;
			}
			if (typeof(Object).IsAssignableFrom(t)) return ReadObject(t, w.Next());
			if (t == typeof(object)) return Guess(w.Next());
			// The word new makes a fresh instance of a reference type, also through a non-public
			// constructor.
			if (!t.IsValueType && !t.IsAbstract && w.Peek(0) == "new") { w.Next(); return Activator.CreateInstance(t, true); }
			if (t.IsClass && t.IsSerializable && t.GetConstructor(Type.EmptyTypes) != null)
			{
				// a [Serializable] class (an item of a list): its public fields one after the other
				object o = Activator.CreateInstance(t);
				// A [Serializable] class is read one public instance field after another, each
				// field as a single value.
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public)) f.SetValue(o, ReadOne(f.FieldType, w, 0));
				return o;
			}
			throw new SceneException("a value of type " + t.Name + " can't be read");
		}

		static float ReadFloat(Words w) => (float)ReadOne(typeof(float), w, 0);
		static SceneException Bad(string word, Type t) => new SceneException("bad " + t.Name + " value " + word);

		/// <summary>A scene object (or its component of the type) or an asset by name; none for null.</summary>
		static Object ReadObject(Type t, string name)
		{
			// none stands for null for any object or asset type.
			if (name == "none") return null;
			if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
			{
				GameObject go = Obj(name);
				if (t == typeof(GameObject)) return go;
				Component c = go.GetComponent(t);
				return c ? c : throw new SceneException(name + " has no " + t.Name);
			}
			// For a type that can hold a GameObject, such as Object, a scene object is tried
			// before an asset.
			if (t.IsAssignableFrom(typeof(GameObject)) && FindObject(name) is GameObject found) return found;
			if (s_Assets.ContainsKey(name)) return AssetOf(name, t);
			throw new SceneException("unknown object or asset " + name);
		}

		/// <summary>A loosely typed value (send's argument): a number, true/false, an object, an asset, or text.</summary>
		static object Guess(string word)
		{
			// An int is tried first so that 3 stays an int, while 3.5 becomes a float. A word that
			// parses as a number is never looked up as an object.
			if (int.TryParse(word, NumberStyles.Integer, Inv, out int i)) return i;
			if (float.TryParse(word, NumberStyles.Float, Inv, out float f)) return f;
			if (word == "true" || word == "false") return word == "true";
			GameObject go = FindObject(word);
			if (go) return go;
			if (s_Assets.TryGetValue(word, out Object a)) return a;
			return word;
		}

		// ---------------- printing ----------------
		/// <summary>The value that `print NAME [TYPE.]MEMBER` shows; (no object) when NAME is gone.</summary>
		static string PrintValue(string name, string what)
		{
			GameObject go = FindObject(name);
			if (!what.Contains('.'))
			{
				if (!go) return "(no object)";
				switch (what)
				{
					// These three names print the active state in the hierarchy, the names of the
					// direct children, and the world rotation in degrees.
					case "active": return Format(go.activeInHierarchy);
					case "children": return Format(go.transform.Cast<Transform>().Select(c => c.gameObject.name).ToArray());
					case "rotation": return Format(go.transform.rotation.eulerAngles);
				}
				// Any other name is a member of the GameObject or else of its Transform, so `print
				// Player position` shows the Transform's position.
				foreach (object holder in new object[] { go, go.transform })
				{
					MemberInfo m;
					try { m = FindMember(holder.GetType(), what); } catch (SceneException) { continue; }
					return Format(Get(holder, m));
				}
				throw new SceneException("unknown member " + what);
			}
			(Type t, string[] path) = MemberOf(what);
			// The first member is checked even when the object is gone, so a misspelt member still
			// fails instead of printing (no object).
			FindMember(t, path[0]);
			// A name that is not an object but an asset prints the asset's member, unless a
			// component type is asked for.
			if (!go && s_Assets.ContainsKey(name) && !typeof(Component).IsAssignableFrom(t)) return Format(GetPath(AssetOf(name, t), path));
			if (!go) return "(no object)";
			if (t != typeof(GameObject) && !typeof(Component).IsAssignableFrom(t)) throw new SceneException(t.Name + " is not a component");
			object target = t == typeof(GameObject) ? go : go.GetComponent(t);
			// A missing component prints (no TYPE) instead of failing, so a scene can show that it
			// was removed.
			if (target is Object o && !o) return "(no " + t.Name + ")";
			return Format(GetPath(target, path));
		}

		static string Format(object v)
		{
			switch (v)
			{
				case null: return "null";
				// Components come before other Objects so they print their object's name; a
				// destroyed object prints null.
				case Component c: return c ? c.gameObject.name : "null";
				case Object o: return o ? o.name : "null";
				case string s: return s;
				case bool b: return b ? "true" : "false";
				case float f: return Number(f);
				case double d: return Number(d);
				case Vector2 a: return "(" + Number(a.x) + ", " + Number(a.y) + ")";
				case Vector3 a: return "(" + Number(a.x) + ", " + Number(a.y) + ", " + Number(a.z) + ")";
				case Vector4 a: return "(" + Number(a.x) + ", " + Number(a.y) + ", " + Number(a.z) + ", " + Number(a.w) + ")";
				case Quaternion q: return Format(q.eulerAngles);
				case Color c: return "(" + Number(c.r) + ", " + Number(c.g) + ", " + Number(c.b) + ", " + Number(c.a) + ")";
				case Color32 c: return Format((Color)c);
				case Rect r: return "(" + Number(r.x) + ", " + Number(r.y) + ", " + Number(r.width) + ", " + Number(r.height) + ")";
				case LayerMask m:
					// Each set bit prints as its layer name, or its number when the layer has no
					// name, joined by | as ReadOne reads them.
					return m.value == 0 ? "0" : string.Join("|", Enumerable.Range(0, 32).Where(i => (m.value & (1 << i)) != 0)
						.Select(i => LayerMask.LayerToName(i) is string n && n != "" ? n : i.ToString(Inv)));
				// Flags print as A|B, the same form ReadOne accepts.
				case Enum e: return e.ToString().Replace(", ", "|");
				// Strings are matched before IEnumerable, so they are never split into characters.
				case IEnumerable items: return string.Join(", ", items.Cast<object>().Select(Format));
				default: return Convert.ToString(v, Inv);
			}
		}

		static string Number(double x)
		{
			string s = x.ToString("0.000", Inv);
			// Three decimals keep the output stable; a small negative such as -0.0001 rounds to
			// -0.000, which is printed as 0.000.
			return s == "-0.000" ? "0.000" : s;
		}
	}
}
