// The player: does the Unity player's part for the game's scripts on the stand-in engine. It reads a scene file
// (SCENE-FORMAT.md), builds its objects as a loaded scene, then carries out its running statements.
//   player FILE.scene... [--data DIR] [--prefs FILE]
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Player
{
	/// <summary>A statement that can't be carried out; At is the statement once known.</summary>
	sealed class SceneException : Exception
	{
		/// <summary>
		/// The statement the error belongs to, or null when a helper such as Split, Need or Read
		/// threw it; Read and Carry then rethrow it with the statement so the message can be
		/// prefixed with file and line.
		/// </summary>
		public readonly Statement At;
		public SceneException(string message, Statement at = null) : base(message) { At = at; }
	}

	/// <summary>
	/// One non-empty line of a scene file; Read never keeps a line with no words, so Verb can
	/// always index Words[0].
	/// </summary>
	sealed class Statement
	{
		public string File;
		public int Line;
		public string[] Words;
		public string Verb => Words[0];
		/// <summary>The words from index i up to end, joined by blanks (button names, GUI texts).</summary>
		public string Rest(int i, int end = -1) => string.Join(" ", Words.Skip(i).Take((end < 0 ? Words.Length : end) - i));
	}

	public static partial class Program
	{
		/// <summary>
		/// Read rejects any line whose verb is in neither list. Build carries out the building
		/// verbs between BeginBuild and EndBuild, and Play carries out the running verbs
		/// afterwards. A new verb therefore belongs in one of these lists and in the matching
		/// switch of BuildOne or Run.
		/// </summary>
		static readonly string[] s_Building = { "object", "tag", "layer", "inactive", "add", "set", "asset", "prefab", "resource", "bone", "prefs", "screen", "seed" };
		static readonly string[] s_Running = { "run", "frames", "hold", "release", "press", "axis", "mouse", "click", "type", "slide", "call", "send", "load", "print", "gui", "log" };

		/// <summary>The objects built from each file (newest file first), by path; the assets by name.</summary>
		static readonly List<Dictionary<string, GameObject>> s_Built = new List<Dictionary<string, GameObject>>();
		/// <summary>
		/// Assets made by `asset` statements, keyed by their name. Play clears them, and a level
		/// built through BuildLevel adds to the same dictionary.
		/// </summary>
		static readonly Dictionary<string, Object> s_Assets = new Dictionary<string, Object>();
		/// <summary>
		/// The folder of the file being played; BuildLevel looks for LEVEL.scene there.
		/// </summary>
		static string s_Folder;

		/// <summary>
		/// Arguments are checked before anything runs. An option other than --data or --prefs, or
		/// one of those two with no value after it, clears the file list, so usage is printed and 1
		/// is returned.
		/// </summary>
		static int Main(string[] args)
		{
			string data = null, prefs = null;
			var files = new List<string>();
			for (int i = 0; i < args.Length; i++)
			{
				// `--data` takes the next argument as its value, so `player a.scene --data Assets
				// b.scene` plays a.scene and b.scene with Assets as the data folder.
				if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
				else if (args[i] == "--prefs" && i + 1 < args.Length) prefs = args[++i];
				else if (!args[i].StartsWith("--")) files.Add(args[i]);
				else { files.Clear(); break; }
			}
			if (files.Count == 0)
			{
				Console.Error.WriteLine("usage: player FILE.scene... [--data DIR] [--prefs FILE]");
				return 1;
			}
			// Every file must exist before the first one is played, so a misspelt second file
			// stops the run before any output.
			foreach (string file in files)
				if (!File.Exists(file)) { Console.Error.WriteLine(file + ": no such file"); return 1; }

			// The engine is reset once here, not per file, which is what lets later files play
			// into the objects and state the earlier ones left behind.
			Engine.Reset();
			Engine.Output = Console.WriteLine;
			// Several files are played one after the other into the same world (a shared scene, then a job's).
			int code = 0;
			// Play stops at the first file that fails or after the game asked to quit; the code of
			// the last file played is returned.
			foreach (string file in files)
				if ((code = Play(file, data, prefs)) != 0 || Engine.QuitRequested) break;
			return code;
		}

		/// <summary>Builds the scene file and carries out its running statements in the world as it is
		/// (the tests run their scenes through this too); returns the exit code.</summary>
		public static int Play(string file, string data = null, string prefs = null)
		{
			// Assemblies are loaded in Play rather than in Main because the tests call Play
			// directly.
			LoadAssemblies();
			// Without --data, the data folder is Assets under the repository root that
			// RepositoryRoot finds.
			Engine.SetDataPath(Path.GetFullPath(data ?? Path.Combine(RepositoryRoot(), "Assets")));
			if (prefs != null) Engine.SetPrefsFile(Path.GetFullPath(prefs));
			s_Folder = Path.GetDirectoryName(file);
			// The built objects and assets of earlier files are forgotten here. After this,
			// FindObject reaches those objects only through GameObject.Find.
			s_Built.Clear();
			s_Assets.Clear();
			// The engine calls BuildLevel when a level is loaded, so `load NAME` or a script's
			// level load builds NAME.scene from the same folder.
			Engine.LevelBuilder = BuildLevel;
			try
			{
				// The whole file is read first, so a bad quote or an unknown verb on any line
				// fails before a single object is built.
				List<Statement> statements = Read(file);
				Engine.SetLevelName(Path.GetFileNameWithoutExtension(file));
				Engine.BeginBuild();
				// Running statements come after all building ones, in file order, wherever they
				// stand among the building statements.
				Build(statements);
				Engine.EndBuild();
				foreach (Statement st in statements.Where(s => s_Running.Contains(s.Verb)))
				{
					Carry(st, Run);
					if (Engine.QuitRequested) break;
				}
				// Prefs are saved only when every statement succeeded; a SceneException returns
				// before this line.
				PlayerPrefs.Save();
				return 0;
			}
			catch (SceneException e)
			{
				// The pending output is flushed first so that the error appears after whatever the
				// scene already printed.
				Console.Out.Flush();
				Console.Error.WriteLine(e.At == null ? e.Message : e.At.File + ":" + e.At.Line + ": " + e.Message);
				return 1;
			}
		}

		/// <summary>Loads the game's, the stand-in's, the Boo runtime's and the plugins' assemblies (every
		/// assembly beside the program) so that Engine.FindType sees their types.</summary>
		static void LoadAssemblies()
		{
			// Each typeof makes sure the assembly that holds it is loaded, even before any of its
			// code has run.
			_ = typeof(StartScene).Assembly;
			_ = typeof(GameObject).Assembly;
			_ = typeof(Boo.Lang.Hash).Assembly;
			// Every DLL beside the program is tried; native libraries and other files that are not
			// assemblies throw, and those are skipped.
			foreach (string dll in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
				try { Assembly.Load(AssemblyName.GetAssemblyName(dll)); } catch (Exception) { }
		}

		/// <summary>The folder that holds the .sln/.slnx or .git, above the program or the current folder.</summary>
		static string RepositoryRoot()
		{
			// The search walks upward from the program's folder, then from the current folder.
			// .git may be a folder or a file. If nothing matches, the current folder is used.
			foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
				for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
					if (Directory.Exists(Path.Combine(d.FullName, ".git")) || File.Exists(Path.Combine(d.FullName, ".git"))
						|| d.GetFiles("*.sln").Length > 0 || d.GetFiles("*.slnx").Length > 0)
						return d.FullName;
			return Directory.GetCurrentDirectory();
		}

		// ---------------- reading ----------------
		static List<Statement> Read(string file)
		{
			var list = new List<Statement>();
			string[] lines = File.ReadAllLines(file);
			for (int i = 0; i < lines.Length; i++)
			{
				// Line numbers start at 1 and count blank and comment lines, so messages match the
				// file as it is opened in an editor.
				var st = new Statement { File = file, Line = i + 1 };
				// Split knows no statement; its error is rethrown here with the line attached.
				try { st.Words = Split(lines[i]); } catch (SceneException e) { throw new SceneException(e.Message, st); }
				// Lines that are blank or hold only a comment are skipped.
				if (st.Words.Length == 0) continue;
				if (!s_Building.Contains(st.Verb) && !s_Running.Contains(st.Verb)) throw new SceneException("unknown statement " + st.Verb, st);
				list.Add(st);
			}
			return list;
		}

		/// <summary>Words split on blanks; "double quotes" keep blanks; # starts a comment.</summary>
		static string[] Split(string line)
		{
			// For example, `click "Start Game" # go` splits into click and Start Game. `""` gives
			// an empty word, a"b c"d gives the single word ab cd, and a # inside quotes is kept.
			var words = new List<string>();
			var word = new StringBuilder();
			bool quoted = false, any = false;
			foreach (char c in line)
			{
				if (quoted) { if (c == '"') quoted = false; else word.Append(c); continue; }
				// Setting any here makes an empty pair of quotes still produce a word, an empty
				// one.
				if (c == '"') { quoted = any = true; continue; }
				if (c == '#') break;
				if (char.IsWhiteSpace(c))
				{
					if (any) { words.Add(word.ToString()); word.Clear(); any = false; }
					continue;
				}
				word.Append(c);
				any = true;
			}
			if (quoted) throw new SceneException("unclosed quote");
			if (any) words.Add(word.ToString());
			return words.ToArray();
		}

		/// <summary>Carries out one statement; its errors name its line.</summary>
		static void Carry(Statement st, Action<Statement> action)
		{
			// An error that already names a statement keeps it, for example one from a level file
			// read by BuildLevel. Any other exception, such as one thrown by game code through
			// reflection, is turned into a SceneException with its type, message and stack trace.
			// A TargetInvocationException is unwrapped to the game's own exception first.
			try { action(st); }
			catch (SceneException e) when (e.At == null) { throw new SceneException(e.Message, st); }
			catch (SceneException) { throw; }
			catch (Exception e)
			{
				if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
				throw new SceneException(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace, st);
			}
		}

		/// <summary>
		/// The verb is not counted. With max left at -1, exactly min words must follow; Need(st, 1,
		/// 99) accepts 1 to 99 words.
		/// </summary>
		static void Need(Statement st, int min, int max = -1)
		{
			int n = st.Words.Length - 1;
			if (n < min) throw new SceneException(st.Verb + ": too few words");
			if (n > (max < 0 ? min : max)) throw new SceneException(st.Verb + ": too many words");
		}

		// ---------------- building ----------------
		/// <summary>Engine.LevelBuilder: the building statements of LEVEL.scene beside the first file, if there is one.</summary>
		static void BuildLevel(string level)
		{
			string file = Path.Combine(s_Folder, level + ".scene");
			// Only the building statements of a level file are used, since Build skips all other
			// verbs; a missing file builds nothing.
			if (File.Exists(file)) Build(Read(file));
		}

		/// <summary>The building statements of a file: objects and assets first, then the rest in file order.</summary>
		static void Build(List<Statement> statements)
		{
			// A new dictionary goes in front, so FindObject looks in the newest file first and
			// MakeObject's duplicate check sees only this file's objects.
			s_Built.Insert(0, new Dictionary<string, GameObject>());
			// Objects and assets are made in a first pass, so tag, set and the other verbs may
			// name them from any line. A parent must still stand before its children, because
			// MakeObject looks the parent up.
			foreach (Statement st in statements.Where(s => s.Verb == "object" || s.Verb == "asset")) Carry(st, BuildOne);
			foreach (Statement st in statements.Where(s => s.Verb != "object" && s.Verb != "asset" && s_Building.Contains(s.Verb))) Carry(st, BuildOne);
		}

		static void BuildOne(Statement st)
		{
			string[] w = st.Words;
			switch (st.Verb)
			{
				case "object": MakeObject(st); break;
				case "tag": Need(st, 2); Obj(w[1]).tag = w[2]; break;
				case "layer":
				{
					Need(st, 2);
					// A number is taken as is. A name goes through NameToLayer, whose -1 for an
					// unknown name is caught by the range check.
					int layer = int.TryParse(w[2], out int n) ? n : LayerMask.NameToLayer(w[2]);
					if (layer < 0 || layer > 31) throw new SceneException("unknown layer " + w[2]);
					Obj(w[1]).layer = layer;
					break;
				}
				case "inactive": Need(st, 1); Obj(w[1]).SetActive(false); break;
				case "add":
				{
					Need(st, 2);
					Type t = TypeNamed(w[2]);
					if (!typeof(Component).IsAssignableFrom(t) || t.IsAbstract) throw new SceneException(w[2] + " is not a component that can be added");
					Obj(w[1]).AddComponent(t);
					break;
				}
				case "set":
				{
					// set NAME TYPE.MEMBER VALUE...; for example, `set Player
					// Transform.localPosition 1 2 3`.
					if (w.Length < 4) throw new SceneException("set: too few words");
					(Type t, string[] path) = MemberOf(w[2]);
					// A component or GameObject type, or a name that is not an asset, is looked up
					// as a scene object; only other types on a known asset name go to the asset.
					object target = typeof(Component).IsAssignableFrom(t) || t == typeof(GameObject) || !s_Assets.ContainsKey(w[1])
						? Target(Obj(w[1]), t, w[1]) : AssetOf(w[1], t);
					var values = new Words(w.Skip(3));
					SetPath(target, path, 0, type => Read(type, values));
					// Every value word must be used, so `set X Transform.localScale 1 2 3 4` fails
					// with too many values.
					values.End();
					break;
				}
				case "asset":
				{
					Need(st, 2);
					Type t = TypeNamed(w[1]);
					if (!typeof(Object).IsAssignableFrom(t) || typeof(Component).IsAssignableFrom(t) || t == typeof(GameObject) || t.IsAbstract)
						throw new SceneException(w[1] + " is not an asset type");
					// Non-public constructors are allowed; a later asset with the same name
					// replaces the earlier one in s_Assets.
					var asset = (Object)Activator.CreateInstance(t, true);
					asset.name = w[2];
					s_Assets[w[2]] = asset;
					break;
				}
				case "prefab":
				{
					Need(st, 1);
					GameObject go = Obj(w[1]);
					// Only a root object can be marked, so a prefab never sits below another
					// object.
					if (go.transform.parent != null) throw new SceneException(w[1] + " is not a root object");
					Engine.MarkPrefab(go);
					break;
				}
				case "resource":
				{
					Need(st, 2);
					// A scene object wins over an asset of the same name.
					Object o = FindObject(w[2]) ?? (s_Assets.TryGetValue(w[2], out Object a) ? a : null);
					if (o == null) throw new SceneException("unknown object or asset " + w[2]);
					Engine.RegisterResource(w[1], o);
					break;
				}
				case "bone":
				{
					Need(st, 3);
					Animator animator = Obj(w[1]).GetComponent<Animator>();
					if (animator == null) throw new SceneException(w[1] + " has no Animator");
					// The bone name is read as a HumanBodyBones value, the same way any other enum
					// is read.
					animator.SetBoneTransform((HumanBodyBones)Read(typeof(HumanBodyBones), new Words(new[] { w[2] })), Obj(w[3]).transform);
					break;
				}
				case "prefs":
				{
					Need(st, 3);
					var v = new Words(new[] { w[3] });
					// prefs KEY int|float|string VALUE; a string value is stored as written,
					// without being parsed.
					if (w[2] == "int") PlayerPrefs.SetInt(w[1], (int)Read(typeof(int), v));
					else if (w[2] == "float") PlayerPrefs.SetFloat(w[1], (float)Read(typeof(float), v));
					else if (w[2] == "string") PlayerPrefs.SetString(w[1], w[3]);
					else throw new SceneException("prefs: int, float or string, not " + w[2]);
					break;
				}
				case "screen":
				{
					Need(st, 2);
					var v = new Words(w.Skip(1));
					// screen WIDTH HEIGHT, both read as integers in that order.
					Engine.SetScreen((int)Read(typeof(int), v), (int)Read(typeof(int), v));
					break;
				}
				case "seed": Need(st, 1); Engine.Seed((int)Read(typeof(int), new Words(w.Skip(1)))); break;
			}
		}

		/// <summary>object NAME [at X Y Z] [rot X Y Z] [scale X Y Z]</summary>
		static void MakeObject(Statement st)
		{
			if (st.Words.Length < 2) throw new SceneException("object: too few words");
			string path = st.Words[1];
			Dictionary<string, GameObject> built = s_Built[0];
			// Only a live object of the same file counts as a duplicate, so the path of a
			// destroyed object may be built again.
			if (built.TryGetValue(path, out GameObject old) && old) throw new SceneException("object " + path + " already exists");
			int slash = path.LastIndexOf('/');
			// For A/B/C the parent is A/B, which must already exist, and the new object is named
			// C.
			Transform parent = slash < 0 ? null : Obj(path.Substring(0, slash)).transform;
			var go = new GameObject(path.Substring(slash + 1));
			// worldPositionStays is false, so at, rot and scale below are relative to the parent.
			if (parent != null) go.transform.SetParent(parent, false);
			var words = new Words(st.Words.Skip(2));
			// The keys may come in any order or more than once; the last one of a kind wins.
			while (words.More)
			{
				string key = words.Next();
				if (key == "at") go.transform.localPosition = (Vector3)Read(typeof(Vector3), words);
				else if (key == "rot") go.transform.localRotation = (Quaternion)Read(typeof(Quaternion), words);
				else if (key == "scale") go.transform.localScale = (Vector3)Read(typeof(Vector3), words);
				else throw new SceneException("object: at, rot or scale, not " + key);
			}
			// Objects are keyed by their full path, the same path that FindObject and Obj look up
			// first.
			built[path] = go;
		}

		// ---------------- running ----------------
		static void Run(Statement st)
		{
			string[] w = st.Words;
			switch (st.Verb)
			{
				case "run": Need(st, 1); Engine.RunSeconds((float)Read(typeof(float), new Words(w.Skip(1)))); break;
				case "frames": Need(st, 1); Engine.RunFrames((int)Read(typeof(int), new Words(w.Skip(1)))); break;
				// The remaining words are joined, so `hold left shift` holds the button named left
				// shift.
				case "hold": Need(st, 1, 99); Engine.SetButton(st.Rest(1), true); break;
				case "release": Need(st, 1, 99); Engine.SetButton(st.Rest(1), false); break;
				case "press":
					Need(st, 1, 99);
					Engine.SetButton(st.Rest(1), true);
					// press holds the button for exactly one frame, then releases it.
					Engine.Frame();
					Engine.SetButton(st.Rest(1), false);
					break;
				// The last word is the value and the words between the verb and it form the name,
				// so `axis Mouse X 0.5` sets Mouse X to 0.5.
				case "axis": Need(st, 2, 99); Engine.SetAxis(st.Rest(1, w.Length - 1), (float)Read(typeof(float), new Words(w.Skip(w.Length - 1)))); break;
				case "mouse":
				{
					Need(st, 2, 3);
					var v = new Words(w.Skip(1).Take(2));
					Engine.SetMouse((float)Read(typeof(float), v), (float)Read(typeof(float), v));
					// mouse X Y [down|up]; down or up also sets the mouse0 button.
					if (w.Length == 4)
					{
						if (w[3] != "down" && w[3] != "up") throw new SceneException("mouse: down or up, not " + w[3]);
						Engine.SetButton("mouse0", w[3] == "down");
					}
					break;
				}
				case "click": Need(st, 1, 99); Engine.GuiClick(st.Rest(1)); break;
				case "type": Need(st, 1, 99); Engine.GuiType(st.Rest(1)); break;
				case "slide": Need(st, 2, 99); Engine.GuiSlide(st.Rest(1, w.Length - 1), (float)Read(typeof(float), new Words(w.Skip(w.Length - 1)))); break;
				case "call": CallStatement(st); break;
				case "send":
				{
					Need(st, 2, 3);
					GameObject go = Obj(w[1]);
					// The optional argument goes through Guess, so 3 arrives as an int and a known
					// object's name arrives as that GameObject.
					if (w.Length == 3) go.SendMessage(w[2]);
					else go.SendMessage(w[2], Guess(w[3]));
					break;
				}
				case "load": Need(st, 1); Application.LoadLevel(w[1]); break;
				// The output repeats the words, as in `Player Transform.position = (1.000, 2.000,
				// 3.000)`.
				case "print": Need(st, 2); Out(w[1] + " " + w[2] + " = " + PrintValue(w[1], w[2])); break;
				case "gui": Need(st, 0); foreach (string control in Engine.GuiControls) Out(control); break;
				case "log":
					Need(st, 1);
					if (w[1] != "on" && w[1] != "off") throw new SceneException("log: on or off, not " + w[1]);
					Engine.ShowDebug = w[1] == "on";
					break;
			}
		}

		/// <summary>
		/// Output is dropped when no writer is set.
		/// </summary>
		static void Out(string line) => Engine.Output?.Invoke(line);

		/// <summary>call NAME TYPE.METHOD [ARGS]: the first method of that name (fewest parameters first) whose
		/// parameters read the words. A static method needs no object (NAME may be `-`); NAME may be an asset.</summary>
		static void CallStatement(Statement st)
		{
			string[] w = st.Words;
			if (w.Length < 3) throw new SceneException("call: too few words");
			(Type type, string[] path) = MemberOf(w[2]);
			if (path.Length != 1) throw new SceneException("call: TYPE.METHOD, not " + w[2]);
			List<MethodInfo> methods = Methods(type, path[0]);
			if (methods.Count == 0) throw new SceneException(type.Name + " has no method " + path[0]);
			MethodInfo method = null;
			object[] args = null;
			string why = null;
			// Candidates are tried from fewest parameters up; the first whose parameters read all
			// the words wins. why keeps the last failure to show when none fits.
			foreach (MethodInfo m in methods.OrderBy(m => m.GetParameters().Length))
			{
				try { args = ReadArguments(m.GetParameters(), w.Skip(3)); method = m; break; }
				catch (SceneException e) { why = e.Message; }
			}
			if (method == null) throw new SceneException(type.Name + "." + path[0] + " does not take these arguments (" + why + ")");

			// A static method gets no target. A name that is not a live object but is an asset
			// calls on the asset; otherwise the object's component of the type is used.
			object target = method.IsStatic ? null : !FindObject(w[1]) && s_Assets.ContainsKey(w[1]) ? AssetOf(w[1], type) : Target(Obj(w[1]), type, w[1]);
			bool onlyOneOfItsCount = methods.Count(m => m.GetParameters().Length == args.Length) == 1;
			// Engine.CallMethod is taken only for a MonoBehaviour target, at most one argument, a
			// method that is alone with its parameter count, and one declared on a subclass of
			// MonoBehaviour. Every other call is invoked directly.
			if (target is MonoBehaviour mb && args.Length <= 1 && onlyOneOfItsCount
				&& method.DeclaringType != typeof(MonoBehaviour) && method.DeclaringType.IsSubclassOf(typeof(MonoBehaviour)))
			{
				Engine.CallMethod(mb, method.Name, args);
				return;
			}
			object result;
			try { result = method.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return; }
			if (result is IEnumerator routine)
			{
				// A returned IEnumerator is started as a coroutine on the target or, for a static
				// method, on the first MonoBehaviour of NAME's object.
				MonoBehaviour owner = target as MonoBehaviour ?? FindObject(w[1])?.GetComponent<MonoBehaviour>();
				if (owner == null) throw new SceneException("the coroutine of " + path[0] + " needs a MonoBehaviour on " + w[1]);
				owner.StartCoroutine(routine);
			}
		}

		/// <summary>
		/// Base types are walked upward and a method is kept only if no method sharing its base
		/// definition was found first, so an override hides the method it overrides. Open generic
		/// methods are skipped.
		/// </summary>
		static List<MethodInfo> Methods(Type type, string name)
		{
			var found = new List<MethodInfo>();
			for (Type t = type; t != null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.ContainsGenericParameters && !found.Any(f => f.GetBaseDefinition() == m.GetBaseDefinition()))
						found.Add(m);
			return found;
		}

		/// <summary>
		/// Trailing parameters with defaults take them once the words run out; a null default for a
		/// value type becomes that type's zero value. Every word must be used.
		/// </summary>
		static object[] ReadArguments(ParameterInfo[] parameters, IEnumerable<string> words)
		{
			var w = new Words(words);
			var args = new object[parameters.Length];
			for (int i = 0; i < parameters.Length; i++)
			{
				Type t = parameters[i].ParameterType;
				// A ref or out parameter makes this overload fail, so CallStatement moves on to
				// the next candidate.
				if (t.IsByRef) throw new SceneException("a ref or out parameter");
				if (!w.More && parameters[i].HasDefaultValue)
					args[i] = parameters[i].DefaultValue ?? (t.IsValueType ? Activator.CreateInstance(t) : null);
				else args[i] = Read(t, w);
			}
			w.End();
			return args;
		}
	}
}
