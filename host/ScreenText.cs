// What the screen shows, as text: the GUI controls of the last frame, the UI sprites on screen,
// the board, and the other visible renderers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public static class ScreenText
{
	/// <summary>
	/// This is an overlap test, so a partly visible rect counts. For example, with x -10 and width
	/// 20 the right edge is at 10 &gt; 0, so it counts.
	/// </summary>
	static bool OnScreen(Rect r)
	{
		return r.x < Screen.width && r.x + r.width > 0 && r.y < Screen.height && r.y + r.height > 0;
	}

	static string Px(float v)
	{
		// Math.Round rounds halves to even, so 2.5 prints 2 and 3.5 prints 4.
		return Math.Round(v).ToString();
	}

	static string Show(Rect r)
	{
		return "(" + Px(r.x) + ", " + Px(r.y) + ", " + Px(r.width) + " x " + Px(r.height) + ")";
	}

	static bool IsBlock(GameObject go)
	{
		// Matches names with four underscore parts, such as "block_a_3_5". PrintBoard reads parts
		// 2 and 3 as column 3 and row 5.
		return go.name.StartsWith("block_") && go.name.Split('_').Length == 4;
	}

	public static void Print(TextWriter o)
	{
		o.WriteLine("scene " + Engine.loadedLevel + " " + Engine.loadedLevelName + ", time " + Time.time.ToString("0.00") + " s");
		foreach (GUIControl c in GUI.controls)
			o.WriteLine("  gui " + c.kind + " " + Show(c.rect) + " " + (c.image != null ? "[" + c.image.name + "]" : "\"" + c.text + "\"") + (c.background != null ? " on " + c.background.name : ""));
		foreach (UIToolkit kit in UI.toolkits)
			foreach (UISprite s in kit.sprites)
				if (OnScreen(s.screenRect))
					o.WriteLine("  sprite " + s.frame + " " + Show(s.screenRect));
		Camera cam = Camera.main;
		// Blocks appear only in the board, and the renderer loop below skips them. With no camera
		// the board is not printed at all.
		List<GameObject> blocks = Engine.objects.Where(IsBlock).ToList();
		if (cam != null && blocks.Count > 0)
			PrintBoard(o, cam, blocks);
		foreach (GameObject go in Engine.objects) {
			Renderer r = go.renderer;
			if (r == null || !r.enabled || IsBlock(go))
				continue;
			if (cam != null) {
				// Only the object's centre is tested, so an object whose centre is just off screen
				// is left out even if part of it shows.
				Vector3 p = cam.WorldToScreenPoint(go.transform.position);
				if (p.x < 0 || p.x > Screen.width || p.y < 0 || p.y > Screen.height)
					continue;
			}
			Texture art = r.material.mainTexture;
			// The texture name is added only when it differs from the object's name, as with
			// Art-made materials of another name.
			o.WriteLine("  shows " + go.name + (art != null && art.name != go.name ? " [" + art.name + "]" : "") + " alpha " + r.material.color.a.ToString("0.00"));
		}
	}

	/// <summary>Rows top to bottom as colour letters, with the screen point to click for each row and column.</summary>
	static void PrintBoard(TextWriter o, Camera cam, List<GameObject> blocks)
	{
		Dictionary<string, GameObject> at = new Dictionary<string, GameObject>();
		int cols = 0, rows = 0;
		foreach (GameObject b in blocks) {
			string[] p = b.name.Split('_');
			int col = int.Parse(p[2]), row = int.Parse(p[3]);
			// Columns and rows are sized by the highest index plus one. For example, blocks at
			// columns 0 and 2 give three columns, with missing cells shown as "."
			at[col + "," + row] = b;
			cols = Math.Max(cols, col + 1);
			rows = Math.Max(rows, row + 1);
		}
		string xs = "";
		for (int c = 0; c < cols; c++) {
			// A column's x comes from its lowest-row block. A column with no blocks prints "?".
			GameObject b = Enumerable.Range(0, rows).Select(r => at.ContainsKey(c + "," + r) ? at[c + "," + r] : null).FirstOrDefault(g => g != null);
			xs += " " + (b == null ? "?" : Px(cam.WorldToScreenPoint(b.transform.position).x)).PadLeft(4);
		}
		o.WriteLine("  board " + cols + " x " + rows + " (i infected; c cyan, y yellow, o orange, r red, p purple, b black)");
		o.WriteLine("    x      " + xs);
		// Rows print from the highest index down, since world y grows upward. Each row's y is
		// taken from its last block and flipped to top-left pixels, or left as "?" if the row is
		// empty.
		for (int r = rows - 1; r >= 0; r--) {
			string line = "", y = "?";
			for (int c = 0; c < cols; c++) {
				GameObject b;
				if (!at.TryGetValue(c + "," + r, out b)) {
					line += "    .";
					continue;
				}
				y = Px(Screen.height - cam.WorldToScreenPoint(b.transform.position).y);
				line += "    " + b.tag.Substring(0, 1);
			}
			o.WriteLine("    y " + y.PadLeft(4) + " " + line);
		}
	}
}
