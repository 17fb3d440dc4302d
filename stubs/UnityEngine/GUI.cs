// Stand-in for the Unity engine (not rebuilt): immediate-mode GUI. Each control of the frame is
// recorded for the host's text screen; a button answers a click that is pressed and released
// inside it.
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor = Color.white;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyleState hover = new GUIStyleState();
		public float fixedWidth;
		public float fixedHeight;
	}

	public class GUISkin : Object
	{
		public Font font;
		public GUIStyle box = new GUIStyle();
		public GUIStyle label = new GUIStyle();
		public GUIStyle button = new GUIStyle();
	}

	/// <summary>A control drawn in the last frame, as the host's screen lists it.</summary>
	public class GUIControl
	{
		public string kind;
		public Rect rect;
		public string text;
		public Texture image;
		public Texture background;
	}

	public static class GUI
	{
		static GUISkin _skin;
		static readonly GUISkin defaultSkin = new GUISkin { name = "default" };
		static readonly Stack<Vector2> groups = new Stack<Vector2>();
		static int buttons;
		static int hot = -1;

		public static readonly List<GUIControl> controls = new List<GUIControl>();

		public static GUISkin skin { get { return _skin ?? defaultSkin; } set { _skin = value; } }

		static Vector2 mouse { get { return new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y); } }

		internal static void Reset()
		{
			_skin = null;
			controls.Clear();
			groups.Clear();
			hot = -1;
		}

		internal static void BeginFrame()
		{
			controls.Clear();
			buttons = 0;
			if (Input.GetMouseButtonDown(0))
				hot = -1;
		}

		/// <summary>Each script's OnGUI starts on the default skin, at the top-left.</summary>
		internal static void BeginScript()
		{
			_skin = null;
			groups.Clear();
			GUILayout.Reset();
		}

		static Vector2 offset { get { return groups.Count > 0 ? groups.Peek() : new Vector2(0f, 0f); } }

		internal static Rect Record(string kind, Rect position, string text, Texture image, GUIStyle style)
		{
			Rect at = new Rect(position.x + offset.x, position.y + offset.y, position.width, position.height);
			// Only the normal state's background is recorded; the hover state and text colour are
			// never read, whereas Unity draws the hover state under the mouse.
			controls.Add(new GUIControl { kind = kind, rect = at, text = text, image = image, background = style != null ? style.normal.background : null });
			return at;
		}

		/// <summary>The first button drawn under the press takes it; it alone answers the release inside it.</summary>
		internal static bool Clicked(Rect at)
		{
			int id = buttons++;
			if (Input.GetMouseButtonDown(0) && hot < 0 && at.Contains(mouse))
				hot = id;
			return Input.GetMouseButtonUp(0) && hot == id && at.Contains(mouse);
		}

		public static bool Button(Rect position, string text)
		{
			return Clicked(Record("button", position, text, null, skin.button));
		}

		public static void Label(Rect position, string text)
		{
			Record("label", position, text, null, skin.label);
		}

		public static void Label(Rect position, Texture image)
		{
			Record("label", position, null, image, skin.label);
		}

		public static void Box(Rect position, string text)
		{
			Record("box", position, text, null, skin.box);
		}

		public static void DrawTexture(Rect position, Texture image)
		{
			Record("texture", position, null, image, null);
		}

		public static void BeginGroup(Rect position)
		{
			groups.Push(new Vector2(offset.x + position.x, offset.y + position.y));
		}

		public static void EndGroup()
		{
			groups.Pop();
		}
	}

	public sealed class GUILayoutOption
	{
		internal bool width;
		internal float value;
	}

	/// <summary>Automatic layout: areas, vertical and horizontal groups, spaces, and controls sized by
	/// Width/Height options, else by the style's fixed size, else by their content.</summary>
	public static class GUILayout
	{
		class Group
		{
			public bool horizontal;
			public float x;
			public float y;
			public float length;
			public float breadth;
			public bool area;
		}

		static readonly Stack<Group> groups = new Stack<Group>();

		internal static void Reset()
		{
			groups.Clear();
		}

		static Group current {
			get {
				if (groups.Count == 0)
					groups.Push(new Group());
				return groups.Peek();
			}
		}

		static Rect Place(float w, float h)
		{
			Group g = current;
			// Controls are packed edge to edge; the style margins and spacing that Unity's layout
			// puts between controls are never added.
			Rect r = g.horizontal ? new Rect(g.x + g.length, g.y, w, h) : new Rect(g.x, g.y + g.length, w, h);
			g.length += g.horizontal ? w : h;
			g.breadth = System.Math.Max(g.breadth, g.horizontal ? h : w);
			return r;
		}

		static Rect Layout(GUIStyle style, string text, Texture image, GUILayoutOption[] options)
		{
			// Content size is a guess, not a measurement: "Play" gives 8 × 4 + 8 = 40 pixels wide
			// and 22 high, while Unity measures text with the style's font and adds its padding.
			float w = image != null ? image.width : 8f * (text ?? "").Length + 8f;
			float h = image != null ? image.height : 22f;
			if (style.fixedWidth > 0f)
				w = style.fixedWidth;
			if (style.fixedHeight > 0f)
				h = style.fixedHeight;
			foreach (GUILayoutOption o in options)
				if (o.width)
					w = o.value;
				else
					h = o.value;
			return Place(w, h);
		}

		public static GUILayoutOption Width(float width)
		{
			return new GUILayoutOption { width = true, value = width };
		}

		public static GUILayoutOption Height(float height)
		{
			return new GUILayoutOption { width = false, value = height };
		}

		public static bool Button(string text, params GUILayoutOption[] options)
		{
			GUIStyle style = GUI.skin.button;
			return GUI.Clicked(GUI.Record("button", Layout(style, text, null, options), text, null, style));
		}

		public static void Label(string text)
		{
			GUIStyle style = GUI.skin.label;
			GUI.Record("label", Layout(style, text, null, new GUILayoutOption[0]), text, null, style);
		}

		public static void Box(Texture image, params GUILayoutOption[] options)
		{
			GUIStyle style = GUI.skin.box;
			GUI.Record("box", Layout(style, null, image, options), null, image, style);
		}

		public static void Space(float pixels)
		{
			current.length += pixels;
		}

		static void Begin(bool horizontal, bool area, float x, float y)
		{
			groups.Push(new Group { horizontal = horizontal, area = area, x = x, y = y });
		}

		static void Begin(bool horizontal)
		{
			Group g = current;
			Begin(horizontal, false, g.horizontal ? g.x + g.length : g.x, g.horizontal ? g.y : g.y + g.length);
		}

		static void End()
		{
			Group g = groups.Pop();
			if (g.area)
				return;
			Place(g.horizontal ? g.length : g.breadth, g.horizontal ? g.breadth : g.length);
		}

		/// <summary>
		/// Only the corner of the rect is used; Unity also confines the area's controls to its
		/// width and height and clips them there.
		/// </summary>
		public static void BeginArea(Rect screenRect)
		{
			Begin(false, true, screenRect.x, screenRect.y);
		}

		public static void EndArea()
		{
			End();
		}

		/// <summary>
		/// The options are ignored, so a group cannot be given a fixed width or height as it can in
		/// Unity.
		/// </summary>
		public static void BeginVertical(params GUILayoutOption[] options)
		{
			Begin(false);
		}

		public static void EndVertical()
		{
			End();
		}

		public static void BeginHorizontal(params GUILayoutOption[] options)
		{
			Begin(true);
		}

		public static void EndHorizontal()
		{
			End();
		}
	}
}
