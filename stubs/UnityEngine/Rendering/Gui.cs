// Stand-in for the Unity engine: immediate-mode GUI (GUI, GUILayout and their styles; each control is recorded and
// answers what the host scripted), GUIText, Gizmos. Nothing is drawn. Not Unity's code.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
	/// <summary>One OnGUI pass: the controls drawn, and the host's scripted answers (clicks, typed text, slider values).</summary>
	internal static class Imgui
	{
		internal static readonly List<string> s_PendingClicks = new List<string>(), s_PendingTyped = new List<string>();
		internal static readonly Dictionary<string, float> s_PendingSlides = new Dictionary<string, float>();
		static readonly List<string> s_Clicks = new List<string>();
		static readonly Queue<string> s_Typed = new Queue<string>();
		static readonly Dictionary<string, float> s_Slides = new Dictionary<string, float>();
		static List<string> s_Controls = new List<string>();
		internal static IReadOnlyList<string> s_Last = new List<string>();
		static string s_Label;
		static int s_SlidersAfterLabel;

		internal static void BeginPass()
		{
			s_Clicks.Clear(); s_Clicks.AddRange(s_PendingClicks); s_PendingClicks.Clear();
			s_Typed.Clear(); foreach (string t in s_PendingTyped) s_Typed.Enqueue(t); s_PendingTyped.Clear();
			s_Slides.Clear(); foreach (var p in s_PendingSlides) s_Slides[p.Key] = p.Value; s_PendingSlides.Clear();
			s_Controls = new List<string>();
			s_Label = null;
		}
		internal static void EndPass() { s_Last = s_Controls; s_Clicks.Clear(); s_Typed.Clear(); s_Slides.Clear(); }
		internal static void Reset()
		{
			s_PendingClicks.Clear(); s_PendingTyped.Clear(); s_PendingSlides.Clear();
			BeginPass(); EndPass(); s_Last = new List<string>();
		}

		static void Record(string kind, string text) => s_Controls.Add(string.IsNullOrEmpty(text) ? kind : kind + ": " + text);
		static bool Click(string text) => text != null && s_Clicks.Remove(text);

		internal static void Label(string kind, string text) { Record(kind, text); s_Label = text; s_SlidersAfterLabel = 0; }
		internal static void Group(string kind) => Record(kind, null);
		internal static bool Button(string text) { Record("Button", text); return Click(text); }
		internal static bool Toggle(bool value, string text) { Record("Toggle", text); return Click(text) ? !value : value; }
		internal static string TextField(string text, int maxLength)
		{
			if (s_Typed.Count > 0) text = s_Typed.Dequeue();
			if (maxLength >= 0 && text != null && text.Length > maxLength) text = text.Substring(0, maxLength);
			Record("TextField", text);
			return text;
		}
		/// <summary>The host names a slider by the label before it: "TEXT" is the first slider after it, "TEXT#2" the second.</summary>
		internal static float Slider(string kind, float value)
		{
			s_SlidersAfterLabel++;
			if (s_Label != null && (s_Slides.TryGetValue(s_Label + "#" + s_SlidersAfterLabel, out float v)
				|| s_SlidersAfterLabel == 1 && s_Slides.TryGetValue(s_Label, out v)))
				value = v;
			Record(kind, value.ToString("0.###", CultureInfo.InvariantCulture));
			return value;
		}
		internal static int SelectionGrid(int selected, string[] texts)
		{
			Record("SelectionGrid", string.Join(" | ", texts));
			for (int i = 0; i < texts.Length; i++) if (Click(texts[i])) return i;
			return selected;
		}
		internal static Rect Window(int id, Rect clientRect, GUI.WindowFunction func, string text)
		{
			Record("Window", text);
			func?.Invoke(id);
			return clientRect;
		}
	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);
		public static GUISkin skin { get; set; }

		/// <summary>
		/// The position is ignored: the button counts as clicked only when the host scripted a
		/// click on its text.
		/// </summary>
		public static bool Button(Rect position, string text) => Imgui.Button(text);
		/// <summary>Calls the window's function at once with its id.</summary>
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text) => Imgui.Window(id, clientRect, func, text);
	}

	public sealed class GUILayoutOption { }

	public static class GUILayout
	{
		public static void Label(string text, params GUILayoutOption[] options) => Imgui.Label("Label", text);
		public static bool Button(string text, params GUILayoutOption[] options) => Imgui.Button(text);
		public static bool Toggle(bool value, string text, params GUILayoutOption[] options) => Imgui.Toggle(value, text);
		public static string TextField(string text, int maxLength, params GUILayoutOption[] options) => Imgui.TextField(text, maxLength);
		/// <summary>
		/// The ends are ignored, so a scripted value outside them comes back unclamped; Unity's
		/// slider keeps its result between leftValue and rightValue.
		/// </summary>
		public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) => Imgui.Slider("HorizontalSlider", value);
		public static int SelectionGrid(int selected, string[] texts, int xCount, params GUILayoutOption[] options) => Imgui.SelectionGrid(selected, texts);
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { Imgui.Group("BeginScrollView"); return scrollPosition; }
		public static void EndScrollView() => Imgui.Group("EndScrollView");
	}

	public class GUIStyle { }

	public sealed class GUISkin : Object { }

	public class GUIContent
	{
		public GUIContent() { }
		public GUIContent(string text) { this.text = text; }
		public string text { get; set; } = "";
	}

	public sealed class GUIText : Behaviour
	{
		public string text { get; set; } = "";
	}

	/// <summary>Draws nothing.</summary>
	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}
}
