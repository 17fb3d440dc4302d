// Stand-in for the Unity engine (not rebuilt): input fed by the host, screen, clock-free services,
// scene loading requests and the saved preferences.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// The members take the values 0, 1 and 2, not the numeric values Unity gives these keys.
	/// </summary>
	public enum KeyCode
	{
		A,
		Space,
		Escape
	}

	/// <summary>The host sets the mouse, its left button, keys and touches; scripts read them per frame.</summary>
	public static class Input
	{
		static bool held;
		static bool wasHeld;
		static bool down;
		static bool up;
		static int pendingTouches;
		static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

		/// <summary>Pixels from the bottom-left corner, as in the engine.</summary>
		public static Vector3 mousePosition { get; set; }
		public static int touchCount { get; private set; }

		public static void SetButton(bool pressed)
		{
			held = pressed;
		}

		public static void PressKey(KeyCode key)
		{
			pendingKeys.Add(key);
		}

		public static void Touch()
		{
			pendingTouches = 1;
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return keys.Contains(key);
		}

		public static bool GetButtonDown(string buttonName)
		{
			// Only "Fire1" answers, and only to the left mouse button; Unity throws for a button
			// name that is not set up, and its default Fire1 also listens to a keyboard key.
			return buttonName == "Fire1" && down;
		}

		public static bool GetMouseButton(int button)
		{
			return button == 0 && held;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && down;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && up;
		}

		internal static void BeginFrame()
		{
			down = held && !wasHeld;
			up = !held && wasHeld;
			keys.Clear();
			keys.UnionWith(pendingKeys);
			pendingKeys.Clear();
			touchCount = pendingTouches;
			pendingTouches = 0;
		}

		internal static void EndFrame()
		{
			wasHeld = held;
		}

		internal static void Reset()
		{
			held = wasHeld = down = up = false;
			pendingKeys.Clear();
			keys.Clear();
			pendingTouches = 0;
			touchCount = 0;
			mousePosition = new Vector3(0f, 0f, 0f);
		}
	}

	public static class Screen
	{
		public static int width = 800;
		public static int height = 480;
		public static bool showCursor = true;
	}

	public static class Application
	{
		public static void LoadLevel(int index)
		{
			Engine.RequestLoad(index);
		}

		public static void LoadLevel(string name)
		{
			Engine.RequestLoad(name);
		}

		public static void Quit()
		{
			Engine.Out.WriteLine("quit");
			Engine.quit = true;
		}

		public static void OpenURL(string url)
		{
			Engine.Out.WriteLine("open url " + url);
		}
	}

	public static class Random
	{
		static readonly System.Random generator = new System.Random();

		/// <summary>The int overload: max is excluded.</summary>
		public static int Range(int min, int max)
		{
			return min < max ? generator.Next(min, max) : min;
		}
	}

	/// <summary>Saved key/value pairs, kept in the file that <see cref="file"/> names so progress survives a restart.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static string path;

		public static string file {
			get { return path; }
			set {
				path = value;
				values.Clear();
				if (path == null || !File.Exists(path))
					return;
				foreach (string line in File.ReadAllLines(path)) {
					string[] parts = line.Split('\t');
					if (parts.Length == 3)
						values[parts[0]] = parts[1] == "i" ? (object)int.Parse(parts[2]) : parts[2];
				}
			}
		}

		public static IEnumerable<KeyValuePair<string, object>> All { get { return values; } }

		public static bool HasKey(string key)
		{
			return values.ContainsKey(key);
		}

		public static int GetInt(string key)
		{
			object v;
			return values.TryGetValue(key, out v) && v is int ? (int)v : 0;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			object v;
			return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			values[key] = value;
			// Every set rewrites the whole file at once, whereas Unity keeps changes in memory
			// until Save is called or the application quits.
			Save();
		}

		public static void SetString(string key, string value)
		{
			values[key] = value;
			Save();
		}

		public static void DeleteAll()
		{
			values.Clear();
			Save();
		}

		public static void Save()
		{
			if (path == null)
				return;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> kv in values)
				lines.Add(kv.Key + "\t" + (kv.Value is int ? "i" : "s") + "\t" + kv.Value);
			File.WriteAllLines(path, lines);
		}
	}
}
