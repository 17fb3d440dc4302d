// The engine host's part: the build's scene list, typed input turned into frames, and the screen
// printed as text.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Game
{
	/// <summary>Starts afresh: the scene list, the preferences file, then the first scene.</summary>
	public static void Start(int scene, string prefsFile)
	{
		Engine.Reset();
		Engine.scenes.Clear();
		Scenes.Register();
		PlayerPrefs.file = prefsFile;
		Engine.LoadScene(scene);
	}

	static void Mouse(float x, float y)
	{
		Input.mousePosition = new Vector3(x, Screen.height - y, 0f);
	}

	/// <summary>One typed command; coordinates are screen pixels from the top-left.</summary>
	public static void Run(string line)
	{
		string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0)
			return;
		float[] n = w[0] == "key" ? new float[0] : w.Skip(1).Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
		switch (w[0]) {
			case "frames":
				for (int i = 0; i < n[0] && !Engine.quit; i++)
					Engine.Frame();
				break;
			case "click":
				Mouse(n[0], n[1]);
				Input.SetButton(true);
				Engine.Frame();
				Input.SetButton(false);
				Engine.Frame();
				break;
			case "drag":
				Mouse(n[0], n[1]);
				Input.SetButton(true);
				Engine.Frame();
				int steps = (int)Math.Max(1, Math.Ceiling(Math.Max(Math.Abs(n[2] - n[0]), Math.Abs(n[3] - n[1])) / 10f));
				for (int i = 1; i <= steps; i++) {
					Mouse(n[0] + (n[2] - n[0]) * i / steps, n[1] + (n[3] - n[1]) * i / steps);
					Engine.Frame();
				}
				Input.SetButton(false);
				Engine.Frame();
				break;
			case "touch":
				Mouse(n[0], n[1]);
				Input.Touch();
				Engine.Frame();
				break;
			case "key":
				Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1]));
				Engine.Frame();
				break;
			case "screen":
				ScreenText.Print(Engine.Out);
				break;
			case "prefs":
				foreach (var kv in PlayerPrefs.All.OrderBy(kv => kv.Key, StringComparer.Ordinal))
					Engine.Out.WriteLine(kv.Key + " = " + kv.Value);
				break;
			default:
				Engine.Out.WriteLine("unknown command: " + w[0] + " (frames N, click X Y, drag X1 Y1 X2 Y2, touch X Y, key NAME, screen, prefs)");
				break;
		}
	}
}
