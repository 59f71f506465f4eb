// Stand-in for the engine's immediate-mode GUI (UnityEngine.GUI and GUILayout). Each OnGUI pass
// records what it draws, in order: window titles, labels, buttons, toggles, sliders, text fields and
// toolbars. That record is the screen. Clicks, typed text and slider moves queued by the Launcher are
// handed to the matching control in the next pass. Layout, skins, colours and alpha are accepted and
// otherwise ignored.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Queued input reaches controls in two ways. Sliders and text fields are matched by position,
	/// counted from one again in each pass. Buttons, toggles and toolbar entries are matched by
	/// trimmed text, and a matched click is spent, so only the first such control in a pass takes
	/// it.
	/// </summary>
	public class GUIStyleState
	{
		public Color textColor;
		public Texture2D background;
	}

	public class GUIStyle
	{
		public string name;
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyle(string name = "") { this.name = name; }
		public static implicit operator GUIStyle(string name) => GUI.skin.GetStyle(name);
	}

	public class GUISkin : Object
	{
		readonly Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>();
		public GUIStyle GetStyle(string styleName)
		{
			if (!styles.TryGetValue(styleName, out var s)) styles[styleName] = s = new GUIStyle(styleName);
			return s;
		}
	}

	public class GUIContent
	{
		public string text, tooltip;
		public GUIContent(string text, string tooltip) { this.text = text; this.tooltip = tooltip; }
	}

	public class GUILayoutOption { }

	public enum EventType { MouseDown, MouseUp, Layout, Repaint }

	public class Event
	{
		/// <summary>
		/// This stub keeps one shared event whose type stays Repaint unless code sets it, unlike
		/// Unity, which sets the current event's type to the event being handled, such as layout,
		/// repaint or a mouse event.
		/// </summary>
		public static Event current { get; } = new Event();
		public EventType type = EventType.Repaint;
		public Vector2 mousePosition;
	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);

		static readonly GUISkin defaultSkin = new GUISkin();
		static GUISkin currentSkin;
		public static GUISkin skin { get => currentSkin ?? defaultSkin; set => currentSkin = value; }
		public static Color color = Color.white;
		public static bool changed;
		public static string tooltip = string.Empty;

		static List<string> lines = new List<string>();
		static int sliders, fields;
		static string click, hover;
		static readonly Dictionary<int, float> slides = new Dictionary<int, float>();
		static readonly Dictionary<int, string> typed = new Dictionary<int, string>();
		static string lastLabel;

		/// <summary>The screen the last pass recorded, one control a line.</summary>
		public static IReadOnlyList<string> Screen { get; private set; } = new List<string>();

		/// <summary>Uses the control whose text, or style when it has none, is this text, in the next pass.</summary>
		public static void QueueClick(string text) => click = text;
		/// <summary>Puts the mouse over the control with this text from the next pass on; null moves it away.</summary>
		public static void SetHover(string text) => hover = text;
		public static void QueueType(int field, string text) => typed[field] = text;
		public static void QueueSlide(int slider, float value) => slides[slider] = value;
		/// <summary>True while a queued click has found no control.</summary>
		public static bool ClickPending => click != null;

		internal static void BeginPass()
		{
			lines = new List<string>();
			sliders = fields = 0;
			tooltip = string.Empty;
			lastLabel = null;
		}

		internal static void EndPass()
		{
			// The 3D and GUI texts that are shown are part of the screen too.
			foreach (var o in EngineHost.AllObjects())
				if (o is TextMesh t && t.gameObject.active && (!t.renderer || t.renderer.enabled) && t.text.Length > 0) lines.Add("text: " + t.text);
				else if (o is GUIText g && g.gameObject.active && g.enabled && g.text.Length > 0) lines.Add("text: " + g.text);
			Screen = lines;
			slides.Clear();
			typed.Clear();
		}

		static string Name(string text, GUIStyle style) => string.IsNullOrEmpty(text) ? style?.name ?? string.Empty : text;

		static bool Clicked(string name, string tip = null)
		{
			name = name.Trim();
			if (tip != null && hover != null && hover == name) tooltip = tip;
			if (click == null || click != name) return false;
			click = null;
			changed = true;
			return true;
		}

		internal static void Label(string text)
		{
			if (string.IsNullOrEmpty(text)) return;
			lines.Add("label: " + text);
			lastLabel = text;
		}

		internal static bool Button(string text, GUIStyle style, string tip = null)
		{
			var name = Name(text, style);
			lines.Add("button: " + name);
			return Clicked(name, tip);
		}

		internal static bool Toggle(bool value, string text, GUIStyle style)
		{
			// A toggle with no text takes the label drawn just before it as its name.
			var name = string.IsNullOrEmpty(text) ? lastLabel ?? Name(text, style) : text;
			lines.Add("toggle: [" + (value ? "x" : " ") + "] " + name);
			return Clicked(name) ? !value : value;
		}

		internal static float Slider(float value, float min, float max)
		{
			int n = ++sliders;
			if (slides.TryGetValue(n, out var v)) { value = Mathf.Clamp(v, min, Math.Max(min, max)); changed = true; }
			lines.Add("slider " + n + ": " + value.ToString("0.00", CultureInfo.InvariantCulture));
			return value;
		}

		internal static string TextField(string text, int maxLength = -1)
		{
			int n = ++fields;
			if (typed.TryGetValue(n, out var t)) { text = maxLength >= 0 && t.Length > maxLength ? t.Substring(0, maxLength) : t; changed = true; }
			lines.Add("field " + n + ": " + text);
			return text;
		}

		internal static int Toolbar(int selected, string[] texts)
		{
			lines.Add("toolbar: " + string.Join(" | ", texts.Select((t, i) => i == selected ? "[" + t + "]" : t)));
			for (int i = 0; i < texts.Length; i++)
				if (Clicked(texts[i])) return i;
			return selected;
		}

		public static Rect Window(int id, Rect rect, WindowFunction func, string title, GUIStyle style = null)
		{
			if (!string.IsNullOrEmpty(title)) lines.Add("window: " + title);
			lastLabel = null;
			// The window function runs at once and the rect comes back unchanged, whereas in Unity
			// the returned rect gives the window's new place after a drag.
			func(id);
			return rect;
		}

		public static void Label(Rect position, string text) => Label(text);
		public static void Label(Rect position, string text, GUIStyle style) => Label(text);
		public static bool Button(Rect position, string text, GUIStyle style) => Button(text, style);
		public static bool Button(Rect position, GUIContent content, GUIStyle style) => Button(content.text, style, content.tooltip);
		public static bool Toggle(Rect position, bool value, string text) => Toggle(value, text, null);
		/// <summary>
		/// Does nothing here, while in Unity it lets the user drag the window.
		/// </summary>
		public static void DragWindow() { }
		public static void BringWindowToFront(int id) { }
	}

	public static class GUILayout
	{
		static readonly GUILayoutOption option = new GUILayoutOption();
		/// <summary>
		/// Every option is one shared object that ignores its size, while Unity's options carry the
		/// width or height given.
		/// </summary>
		public static GUILayoutOption Width(float w) => option;
		public static GUILayoutOption Height(float h) => option;
		public static GUILayoutOption MaxWidth(float w) => option;
		public static GUILayoutOption MaxHeight(float h) => option;
		public static GUILayoutOption ExpandWidth(bool expand) => option;

		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		/// <summary>
		/// The scroll position comes back as passed, unlike Unity, where scrolling the view changes
		/// it.
		/// </summary>
		public static Vector2 BeginScrollView(Vector2 position, params GUILayoutOption[] options) => position;
		public static void EndScrollView() { }
		public static void FlexibleSpace() { }
		public static void Space(float pixels) { }

		public static void Label(string text, params GUILayoutOption[] options) => GUI.Label(text);
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) => GUI.Label(text);
		public static bool Button(string text, params GUILayoutOption[] options) => GUI.Button(text, null);
		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) => GUI.Button(text, style);
		public static bool Toggle(bool value, string text, params GUILayoutOption[] options) => GUI.Toggle(value, text, null);
		public static bool Toggle(bool value, string text, GUIStyle style, params GUILayoutOption[] options) => GUI.Toggle(value, text, style);
		public static float HorizontalSlider(float value, float left, float right, params GUILayoutOption[] options) => GUI.Slider(value, left, right);
		public static string TextField(string text, params GUILayoutOption[] options) => GUI.TextField(text);
		public static string TextField(string text, int maxLength, params GUILayoutOption[] options) => GUI.TextField(text, maxLength);
		public static int Toolbar(int selected, string[] texts, GUIStyle style, params GUILayoutOption[] options) => GUI.Toolbar(selected, texts);
	}
}
