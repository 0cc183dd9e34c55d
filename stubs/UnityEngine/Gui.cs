// Stand-in for Unity (UnityEngine): input, GUI events and the immediate-mode GUI, written for this project.
// Drawing draws nothing (a renderer is not rebuilt); groups, matrix and colours are kept as state, and the
// controls answer from Event.current as Unity's do.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		A = 97, B = 98, C = 99, D = 100, S = 115, W = 119,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		Mouse0 = 323, Menu = 319
	}

	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public TouchPhase phase { get; set; }
	}

	// The host sets the mouse, keys and touches each frame; a press or release holds for the one frame of the change.
	public static class Input
	{
		static Vector3 mouse, lastMouse;
		static readonly bool[] buttons = new bool[3], lastButtons = new bool[3];
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), lastKeys = new HashSet<KeyCode>();
		static Touch[] touchList = new Touch[0];

		public static void SetMouse(float x, float y) { mouse = new Vector3(x, y, 0); }
		public static void SetButton(int button, bool down) { buttons[button] = down; }
		public static void SetKey(KeyCode key, bool down) { if (down) keys.Add(key); else keys.Remove(key); }
		public static void SetTouches(Touch[] list) { touchList = list ?? new Touch[0]; }
		internal static void Reset()
		{
			mouse = lastMouse = Vector3.zero;
			Array.Clear(buttons, 0, 3);
			Array.Clear(lastButtons, 0, 3);
			keys.Clear();
			lastKeys.Clear();
			touchList = new Touch[0];
		}
		internal static void EndFrame()
		{
			Array.Copy(buttons, lastButtons, 3);
			lastKeys.Clear();
			lastKeys.UnionWith(keys);
			lastMouse = mouse;
		}

		public static Vector3 mousePosition { get { return mouse; } }
		public static bool GetMouseButton(int b) { return buttons[b]; }
		public static bool GetMouseButtonDown(int b) { return buttons[b] && !lastButtons[b]; }
		public static bool GetMouseButtonUp(int b) { return !buttons[b] && lastButtons[b]; }
		public static bool GetKey(KeyCode k) { return keys.Contains(k); }
		public static bool GetKey(string name) { return GetKey(KeyFromName(name)); }
		static KeyCode KeyFromName(string name)
		{
			switch (name)
			{
				case "up": return KeyCode.UpArrow;
				case "down": return KeyCode.DownArrow;
				case "left": return KeyCode.LeftArrow;
				case "right": return KeyCode.RightArrow;
				case "space": return KeyCode.Space;
				case "escape": return KeyCode.Escape;
				case "return": return KeyCode.Return;
			}
			return (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
		}
		// "Horizontal" and "Vertical" from the arrow keys.
		public static float GetAxis(string axis)
		{
			// Answers at once with -1, 0 or 1 from the arrow keys alone, whereas Unity's default
			// Horizontal and Vertical axes also read the A/D and W/S keys and ease the value
			// toward its target over several frames.
			if (axis == "Horizontal") return (GetKey(KeyCode.RightArrow) ? 1 : 0) - (GetKey(KeyCode.LeftArrow) ? 1 : 0);
			if (axis == "Vertical") return (GetKey(KeyCode.UpArrow) ? 1 : 0) - (GetKey(KeyCode.DownArrow) ? 1 : 0);
			throw new ArgumentException("Input Axis " + axis + " is not setup.");
		}
		public static Touch[] touches { get { return touchList.ToArray(); } }
		public static int touchCount { get { return touchList.Length; } }
		public static Touch GetTouch(int i) { return touchList[i]; }

		// The GUI events of this frame: mouse events first, then keys, Repaint last.
		internal static List<Event> GuiEvents()
		{
			// Only mouse button 0 raises mouse events, and no Layout, MouseMove or ScrollWheel
			// event is ever made, whereas Unity runs a Layout pass before each event it delivers
			// to OnGUI.
			List<Event> list = new List<Event>();
			Vector2 gui = new Vector2(mouse.x, Screen.height - mouse.y);
			Vector2 delta = new Vector2(mouse.x - lastMouse.x, lastMouse.y - mouse.y);
			if (GetMouseButtonDown(0)) list.Add(new Event(EventType.MouseDown, gui, delta));
			else if (buttons[0] && delta != Vector2.zero) list.Add(new Event(EventType.MouseDrag, gui, delta));
			if (GetMouseButtonUp(0)) list.Add(new Event(EventType.MouseUp, gui, delta));
			// The typed character rides on the key's own KeyDown and comes straight from the key
			// code, so letters are lower case; Unity instead sends typed characters in separate
			// KeyDown events whose keyCode is None.
			foreach (KeyCode k in keys.Where(k => !lastKeys.Contains(k)).ToList()) list.Add(new Event(EventType.KeyDown, gui, delta) { keyCode = k, character = k >= KeyCode.Space && (int)k < 127 ? (char)k : '\0' });
			foreach (KeyCode k in lastKeys.Where(k => !keys.Contains(k)).ToList()) list.Add(new Event(EventType.KeyUp, gui, delta) { keyCode = k });
			list.Add(new Event(EventType.Repaint, gui, Vector2.zero));
			return list;
		}
	}

	public enum EventType
	{
		MouseDown = 0, MouseUp = 1, MouseMove = 2, MouseDrag = 3, KeyDown = 4, KeyUp = 5, ScrollWheel = 6,
		Repaint = 7, Layout = 8, Ignore = 11, Used = 12,
		mouseDown = MouseDown, mouseUp = MouseUp, mouseDrag = MouseDrag, keyDown = KeyDown, keyUp = KeyUp,
		repaint = Repaint, layout = Layout, ignore = Ignore, used = Used
	}

	public class Event
	{
		readonly Vector2 screenGui;
		public EventType type;
		public Vector2 delta;
		public KeyCode keyCode;
		public char character;
		public Event(EventType type, Vector2 guiPosition, Vector2 delta) { this.type = type; screenGui = guiPosition; this.delta = delta; }
		public static Event current { get; set; }
		// In the coordinates of the current GUI group and matrix.
		public Vector2 mousePosition { get { return GUI.ToLocal(screenGui); } }
		public bool isKey { get { return type == EventType.KeyDown || type == EventType.KeyUp; } }
		public void Use() { type = EventType.Used; }
	}

	public enum ScaleMode { StretchToFill = 0, ScaleAndCrop = 1, ScaleToFit = 2 }
	public enum TextAnchor { UpperLeft = 0, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }

	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor = Color.black;
	}

	[Serializable]
	public class GUIStyle
	{
		public string name = "";
		public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), active = new GUIStyleState(), onNormal = new GUIStyleState();
		public int fontSize;
		public FontStyle fontStyle;
		public TextAnchor alignment;
		public float fixedWidth, fixedHeight;
	}

	public class GUISkin : Object
	{
		public GUIStyle toggle = new GUIStyle();
		public GUIStyle horizontalScrollbar = new GUIStyle { fixedHeight = 15 }, verticalScrollbar = new GUIStyle { fixedWidth = 15 };
	}

	public static class GUI
	{
		struct Clip { public Vector2 offset; public Rect visible; }
		static readonly Stack<Clip> groups = new Stack<Clip>();
		static Vector2 origin;
		static Rect visible = Everywhere;
		static Rect Everywhere { get { return new Rect(-1e6f, -1e6f, 2e6f, 2e6f); } }
		static int controlId, hotControl, keyboardControl;
		static Dictionary<int, string> controlNames = new Dictionary<int, string>();
		static string nextName;

		public static Color color = Color.white, backgroundColor = Color.white, contentColor = Color.white;
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static int depth;
		static GUISkin currentSkin;
		public static GUISkin skin { get { return currentSkin ?? (currentSkin = new GUISkin()); } set { currentSkin = value; } }

		// A host or test may watch the drawing: what is drawn (texture or text), its rect and the part
		// of it that the groups around it leave visible, both in screen GUI coordinates.
		public static Action<object, Rect, Rect> drawn;
		static void Draw(object what, Rect position)
		{
			if (drawn == null) return;
			Rect r = ToScreen(position);
			drawn(what, r, Cut(r, visible));
		}
		static Rect ToScreen(Rect r)
		{
			// Only the matrix's x and y scale and its translation are applied, so rotation and
			// shear in GUI.matrix are ignored here, unlike Unity, which transforms by the whole
			// matrix.
			return new Rect((r.x + origin.x) * matrix[0, 0] + matrix[0, 3], (r.y + origin.y) * matrix[1, 1] + matrix[1, 3], r.width * matrix[0, 0], r.height * matrix[1, 1]);
		}
		static Rect Cut(Rect a, Rect b)
		{
			float x = Math.Max(a.xMin, b.xMin), y = Math.Max(a.yMin, b.yMin);
			return new Rect(x, y, Math.Max(0, Math.Min(a.xMax, b.xMax) - x), Math.Max(0, Math.Min(a.yMax, b.yMax) - y));
		}

		// Called before each OnGUI pass: colours, matrix and groups as at the start of a pass.
		internal static void Reset()
		{
			groups.Clear();
			origin = Vector2.zero;
			visible = Everywhere;
			color = backgroundColor = contentColor = Color.white;
			matrix = Matrix4x4.identity;
			depth = 0;
			controlId = 0;
			nextName = null;
			if (Event.current == null) { hotControl = 0; keyboardControl = 0; controlNames.Clear(); }
		}

		// A point in screen GUI coordinates, seen from the current matrix and group.
		internal static Vector2 ToLocal(Vector2 p)
		{
			// Inverts only the scale and translation, as ToScreen applies them; a zero scale is
			// taken as 1 rather than dividing by zero.
			float sx = matrix[0, 0] == 0 ? 1 : matrix[0, 0], sy = matrix[1, 1] == 0 ? 1 : matrix[1, 1];
			return new Vector2((p.x - matrix[0, 3]) / sx, (p.y - matrix[1, 3]) / sy) - origin;
		}
		static Vector2 Mouse { get { return Event.current == null ? new Vector2(-1e6f, -1e6f) : Event.current.mousePosition; } }
		static EventType Type { get { return Event.current == null ? EventType.Ignore : Event.current.type; } }

		// A group moves the origin and clips what is drawn inside it.
		public static void BeginGroup(Rect position)
		{
			groups.Push(new Clip { offset = origin, visible = visible });
			visible = Cut(visible, ToScreen(position));
			origin += new Vector2(position.x, position.y);
		}
		public static void BeginGroup(Rect position, GUIStyle style) { BeginGroup(position); }
		public static void EndGroup() { if (groups.Count > 0) { Clip c = groups.Pop(); origin = c.offset; visible = c.visible; } }

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
		{
			return BeginScrollView(position, scrollPosition, viewRect, false, false);
		}
		// The view's content is moved by the scroll position; the position itself changes only by
		// the scroll wheel, which this host never sends.
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical)
		{
			groups.Push(new Clip { offset = origin, visible = visible });
			visible = Cut(visible, ToScreen(position));
			origin += new Vector2(position.x - scrollPosition.x, position.y - scrollPosition.y);
			return scrollPosition;
		}
		public static void EndScrollView() { EndGroup(); }

		public static void DrawTexture(Rect position, Texture image) { Draw(image, position); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { Draw(image, position); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { Draw(image, position); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect) { Draw(image, position); }
		public static void Label(Rect position, string text) { Draw(text, position); }
		public static void Label(Rect position, string text, GUIStyle style) { Draw(text, position); }
		public static void Label(Rect position, Texture image) { Draw(image, position); }
		public static void Box(Rect position, string text) { Draw(text, position); }

		static int NextId()
		{
			int id = ++controlId;
			if (nextName != null) { controlNames[id] = nextName; nextName = null; }
			return id;
		}

		// True on the release over the control that the press began on.
		static bool Clicked(Rect position)
		{
			int id = NextId();
			bool inside = position.Contains(Mouse);
			if (Type == EventType.MouseDown && inside) { hotControl = id; keyboardControl = id; Event.current.Use(); }
			else if (Type == EventType.MouseUp && hotControl == id)
			{
				hotControl = 0;
				Event.current.Use();
				return inside;
			}
			return false;
		}

		public static bool Button(Rect position, string text) { return Clicked(position); }
		public static bool Button(Rect position, string text, GUIStyle style) { return Clicked(position); }
		public static bool Button(Rect position, Texture image) { return Clicked(position); }

		public static bool Toggle(Rect position, bool value, string text) { return Clicked(position) ? !value : value; }
		public static bool Toggle(Rect position, bool value, string text, GUIStyle style) { return Toggle(position, value, text); }

		public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount) { return SelectionGrid(position, selected, texts, xCount, null); }
		// Cells in rows of xCount across the rect, one control as in Unity; a click on a cell selects it.
		public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount, GUIStyle style)
		{
			if (texts.Length == 0) return selected;
			int rows = (texts.Length + xCount - 1) / xCount;
			float w = position.width / xCount, h = position.height / rows;
			Vector2 m = Mouse;
			if (Clicked(position)) { selected = Math.Min(texts.Length - 1, (int)((m.y - position.y) / h) * xCount + (int)((m.x - position.x) / w)); }
			return selected;
		}

		// Typing goes to the field that was clicked last.
		public static string TextField(Rect position, string text) { return TextField(position, text, -1, null); }
		public static string TextField(Rect position, string text, int maxLength, GUIStyle style)
		{
			int id = NextId();
			if (Type == EventType.MouseDown && position.Contains(Mouse)) keyboardControl = id;
			if (keyboardControl != id || Type != EventType.KeyDown) return text;
			KeyCode k = Event.current.keyCode;
			char ch = Event.current.character;
			// Editing only ever removes or appends at the end of the text: there is no cursor,
			// selection, Delete or arrow-key movement as Unity's text field has.
			if (k == KeyCode.Backspace && text.Length > 0) text = text.Substring(0, text.Length - 1);
			else if (ch >= ' ' && (maxLength < 0 || text.Length < maxLength)) text += ch;
			else return text;
			Event.current.Use();
			return text;
		}
		public static string PasswordField(Rect position, string password, char maskChar, int maxLength, GUIStyle style)
		{
			return TextField(position, password, maxLength, style);
		}

		static float Slide(Rect position, float value, float start, float end, bool horizontal)
		{
			int id = NextId();
			Vector2 m = Mouse;
			if (Type == EventType.MouseDown && position.Contains(m)) hotControl = id;
			if (hotControl == id && (Type == EventType.MouseDown || Type == EventType.MouseDrag))
			{
				float t = horizontal ? (m.x - position.x) / position.width : (m.y - position.y) / position.height;
				value = start + Mathf.Clamp01(t) * (end - start);
				Event.current.Use();
			}
			if (hotControl == id && Type == EventType.MouseUp) hotControl = 0;
			return value;
		}
		public static float HorizontalSlider(Rect position, float value, float left, float right) { return Slide(position, value, left, right, true); }
		public static float VerticalSlider(Rect position, float value, float top, float bottom) { return Slide(position, value, top, bottom, false); }
		public static float HorizontalScrollbar(Rect position, float value, float size, float left, float right)
		{
			return Slide(position, value, left, right - size, true);
		}

		public delegate void WindowFunction(int id);
		// The window's contents are laid out inside its rect, which is on the screen, not in the groups
		// the window is called from.
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style)
		{
			// The window function runs at once, inside this call, and the rect comes back
			// unchanged; Unity calls window functions after the OnGUI pass, draws them above other
			// controls and may move the window.
			groups.Push(new Clip { offset = origin, visible = visible });
			origin = Vector2.zero;
			visible = Everywhere;
			BeginGroup(clientRect);
			func(id);
			EndGroup();
			EndGroup();
			return clientRect;
		}
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text) { return Window(id, clientRect, func, text, null); }
		/// <summary>
		/// These two have empty bodies, since no window order or focus is kept, whereas in Unity
		/// they reorder windows and move keyboard focus.
		/// </summary>
		public static void BringWindowToFront(int windowID) { }
		public static void FocusWindow(int windowID) { }
		public static void SetNextControlName(string name) { nextName = name; }
		public static string GetNameOfFocusedControl() { string n; return controlNames.TryGetValue(keyboardControl, out n) ? n : ""; }
		public static void FocusControl(string name) { keyboardControl = controlNames.FirstOrDefault(p => p.Value == name).Key; }
	}
}
