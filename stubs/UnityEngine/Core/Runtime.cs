// Stand-in for the Unity engine: Time, Input, Debug, Resources, Application, PlayerPrefs, Screen, QualitySettings,
// RenderSettings, LayerMask, TextAsset and the inspector attributes. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		internal static float s_Time, s_FixedTime, s_DeltaTime;
		internal static bool s_InFixed;
		static int s_FrameCount;
		static readonly DateTime s_Start = DateTime.UtcNow;

		public static float time => s_InFixed ? s_FixedTime : s_Time;
		public static float deltaTime => s_InFixed ? fixedDeltaTime : s_DeltaTime;
		/// <summary>
		/// This is not smoothed and is the same as deltaTime, unlike Unity, which smooths it over
		/// recent frames.
		/// </summary>
		public static float smoothDeltaTime => deltaTime;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float fixedTime => s_FixedTime;
		public static float timeScale { get; set; } = 1f;
		public static int frameCount => s_FrameCount;
		public static float realtimeSinceStartup => (float)(DateTime.UtcNow - s_Start).TotalSeconds;

		internal static void Reset() { s_Time = s_FixedTime = s_DeltaTime = 0f; s_FrameCount = 0; timeScale = 1f; fixedDeltaTime = 0.02f; s_InFixed = false; }
		internal static void BeginFrame()
		{
			s_FrameCount++;
			// Each frame advances by a fixed sixtieth of a second times timeScale, so at timeScale
			// 0.5 deltaTime is about 0.00833. Unity measures the real time between frames instead.
			s_DeltaTime = timeScale / 60f;
			s_Time += s_DeltaTime;
		}
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
		Mouse0 = 323, Mouse1, Mouse2,
	}

	/// <summary>Answers the state that the host sets. Names are compared without case or blanks.</summary>
	public static class Input
	{
		static readonly HashSet<string> s_Down = new HashSet<string>(), s_Prev = new HashSet<string>();
		internal static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
		internal static Vector3 s_MousePosition;

		internal static string Key(string name) => name.Replace(" ", "").ToLowerInvariant();
		internal static void SetButton(string name, bool down) { if (down) s_Down.Add(Key(name)); else s_Down.Remove(Key(name)); }
		internal static void Reset() { s_Down.Clear(); s_Prev.Clear(); s_Axes.Clear(); s_MousePosition = Vector3.zero; }
		internal static void EndFrame() { s_Prev.Clear(); s_Prev.UnionWith(s_Down); }

		static bool Held(string name) => s_Down.Contains(Key(name));
		static bool Pressed(string name) => s_Down.Contains(Key(name)) && !s_Prev.Contains(Key(name));
		static bool Released(string name) => !s_Down.Contains(Key(name)) && s_Prev.Contains(Key(name));

		public static float GetAxis(string axisName) => s_Axes.TryGetValue(Key(axisName), out float v) ? v : 0f;
		/// <summary>
		/// Neither method smooths: both return the value the host set, while Unity smooths GetAxis
		/// only.
		/// </summary>
		public static float GetAxisRaw(string axisName) => GetAxis(axisName);
		public static bool GetButton(string buttonName) => Held(buttonName);
		public static bool GetButtonDown(string buttonName) => Pressed(buttonName);
		public static bool GetButtonUp(string buttonName) => Released(buttonName);
		/// <summary>
		/// A name that matches no key gives false here, whereas Unity throws an ArgumentException
		/// for an unknown key name.
		/// </summary>
		public static bool GetKey(string name) => Held(name);
		public static bool GetKeyDown(string name) => Pressed(name);
		public static bool GetKeyUp(string name) => Released(name);
		/// <summary>
		/// The enum name is the lookup key, so KeyCode.A matches GetKey("a"), but Alpha1 and
		/// UpArrow match "alpha1" and "uparrow", not Unity's names "1" and "up".
		/// </summary>
		public static bool GetKey(KeyCode key) => Held(key.ToString());
		public static bool GetKeyDown(KeyCode key) => Pressed(key.ToString());
		public static bool GetKeyUp(KeyCode key) => Released(key.ToString());
		public static bool GetMouseButton(int button) => Held("mouse" + button);
		public static bool GetMouseButtonDown(int button) => Pressed("mouse" + button);
		public static bool GetMouseButtonUp(int button) => Released("mouse" + button);
		public static Vector3 mousePosition => s_MousePosition;
		public static bool anyKey => s_Down.Count > 0;
	}

	public static class Debug
	{
		static string Stamp => "[t=" + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + "] ";
		/// <summary>
		/// Messages get a time stamp, and warnings and errors get a text prefix, which Unity's
		/// console does not add.
		/// </summary>
		public static void Log(object message) => Engine.Print(Stamp + message, true);
		public static void LogWarning(object message) => Engine.Print(Stamp + "warning: " + message, true);
		public static void LogError(object message) => Engine.Print(Stamp + "error: " + message, true);
		public static void LogException(Exception exception) => Engine.LogException(exception);
		/// <summary>
		/// The Draw methods do nothing, unlike Unity, which draws these lines in the scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
	}

	public class TextAsset : Object
	{
		public TextAsset() { }
		public TextAsset(string text) { m_Text = text; }
		[NoCopy] internal string m_Text = "";
		public string text { get => m_Text; set => m_Text = value; }
		public override string ToString() => m_Text;
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> s_Registered = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			if (s_Registered.TryGetValue(path, out Object o) && o) return o;
			string full = Path.Combine(Application.dataPath, "Resources", path);
			string dir = Path.GetDirectoryName(full), stem = Path.GetFileName(full);
			if (!Directory.Exists(dir)) return null;
			string file = Directory.GetFiles(dir, stem + ".*").OrderBy(f => f).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == stem);
			if (file == null) return null;
			// Any file with that stem comes back as a new TextAsset of its bytes read as UTF-8,
			// whatever its kind, and a new one is made on each call. Unity loads the asset as its
			// own type.
			return new TextAsset(System.Text.Encoding.UTF8.GetString(File.ReadAllBytes(file))) { name = stem };
		}
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object o = Load(path);
			return systemTypeInstance.IsInstanceOfType(o) ? o : null;
		}
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	public static class Application
	{
		internal static string s_DataPath = Path.Combine(Directory.GetCurrentDirectory(), "Assets");
		internal static string s_LoadedLevelName = "";
		internal static int s_LoadedLevel;

		internal static void Reset() { s_LoadedLevelName = ""; s_LoadedLevel = 0; }
		public static string dataPath => s_DataPath;
		public static string persistentDataPath => Path.Combine(Path.GetTempPath(), "standin-persistent");
		public static string loadedLevelName => s_LoadedLevelName;
		public static int loadedLevel => s_LoadedLevel;
		public static void LoadLevel(string name) => Engine.RequestLevel(name);
		public static void LoadLevel(int index) => Engine.RequestLevel(index < Engine.s_Levels.Count ? Engine.s_Levels[index] : index.ToString());
		public static bool isEditor => false;
		public static bool isPlaying => true;
		public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
		public static void Quit() => Engine.QuitRequested = true;
	}

	/// <summary>A key-value store that the host may load from a file (KEY, int|float|string, VALUE; tab-separated)
	/// and that Save and the end of the run write back.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();
		static string s_File;

		internal static void Reset() { s_Values.Clear(); s_File = null; }
		internal static void Load(string file)
		{
			s_File = file;
			if (!File.Exists(file)) return;
			foreach (string line in File.ReadAllLines(file))
			{
				string[] p = line.Split('\t');
				if (p.Length < 3) continue;
				s_Values[p[0]] = p[1] == "int" ? int.Parse(p[2], CultureInfo.InvariantCulture)
					: p[1] == "float" ? (object)float.Parse(p[2], CultureInfo.InvariantCulture) : p[2];
			}
		}
		public static void Save()
		{
			// Nothing is written unless Load named a file first, unlike Unity, which always
			// persists the values.
			if (s_File == null) return;
			File.WriteAllLines(s_File, s_Values.Select(kv => kv.Key + "\t" + (kv.Value is int ? "int" : kv.Value is float ? "float" : "string") + "\t"
				+ Convert.ToString(kv.Value, CultureInfo.InvariantCulture)));
		}

		public static int GetInt(string key) => GetInt(key, 0);
		public static int GetInt(string key, int defaultValue) => s_Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static float GetFloat(string key) => GetFloat(key, 0f);
		public static float GetFloat(string key, float defaultValue) => s_Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
		public static string GetString(string key, string defaultValue) => s_Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
		public static void SetInt(string key, int value) => s_Values[key] = value;
		public static void SetFloat(string key, float value) => s_Values[key] = value;
		public static void SetString(string key, string value) => s_Values[key] = value;
		public static bool HasKey(string key) => s_Values.ContainsKey(key);
		public static void DeleteKey(string key) => s_Values.Remove(key);
		public static void DeleteAll() => s_Values.Clear();
	}

	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
		public int refreshRate { get; set; }
		public override string ToString() => width + " x " + height + " @ " + refreshRate + "Hz";
	}

	public static class Screen
	{
		internal static int s_Width = 1280, s_Height = 720;
		internal static void Reset() { s_Width = 1280; s_Height = 720; fullScreen = false; lockCursor = false; showCursor = true; }
		public static int width => s_Width;
		public static int height => s_Height;
		public static bool fullScreen { get; set; }
		public static bool lockCursor { get; set; }
		public static bool showCursor { get; set; } = true;
		public static Resolution currentResolution => new Resolution { width = s_Width, height = s_Height, refreshRate = 60 };
		public static Resolution[] resolutions => new[] { (640, 480), (800, 600), (1024, 768), (1280, 720), (1366, 768), (1600, 900), (1920, 1080) }
			.Select(r => new Resolution { width = r.Item1, height = r.Item2, refreshRate = 60 }).ToArray();
		public static void SetResolution(int width, int height, bool fullscreen) { s_Width = width; s_Height = height; fullScreen = fullscreen; }
	}

	public static class QualitySettings
	{
		static int s_Level = 5;
		internal static void Reset() { s_Level = 5; vSyncCount = 1; }
		public static string[] names => new[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
		public static int GetQualityLevel() => s_Level;
		public static void SetQualityLevel(int index) => s_Level = Mathf.Clamp(index, 0, 5);
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) => SetQualityLevel(index);
		public static int vSyncCount { get; set; } = 1;
	}

	public static class RenderSettings
	{
		public static Color fogColor { get; set; } = new Color(0.5f, 0.5f, 0.5f, 1f);
	}

	[Serializable]
	public struct LayerMask
	{
		int m_Mask;
		public int value => m_Mask;
		public static implicit operator int(LayerMask mask) => mask.m_Mask;
		public static implicit operator LayerMask(int intVal) => new LayerMask { m_Mask = intVal };

		static Dictionary<int, string> s_Table;
		static Dictionary<int, string> Table
		{
			get
			{
				if (s_Table != null) return s_Table;
				s_Table = new Dictionary<int, string>();
				string file = Path.Combine(Application.dataPath, "..", "ProjectSettings", "Layers.txt");
				if (File.Exists(file))
					foreach (string line in File.ReadAllLines(file))
					{
						string l = line.Trim();
						if (l.Length == 0 || l[0] == '#') continue;
						int sp = l.IndexOf(' ');
						s_Table[int.Parse(l.Substring(0, sp), CultureInfo.InvariantCulture)] = l.Substring(sp + 1).Trim();
					}
				return s_Table;
			}
		}
		internal static void ResetTable() => s_Table = null;
		public static int NameToLayer(string layerName)
		{
			foreach (var kv in Table) if (kv.Value == layerName) return kv.Key;
			return -1;
		}
		public static string LayerToName(int layer) => Table.TryGetValue(layer, out string n) ? n : "";
	}

	// ---- inspector attributes ----
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
	/// <summary>
	/// The bounds are dropped here, whereas Unity's RangeAttribute keeps them in min and max
	/// fields.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal readonly Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}
}
