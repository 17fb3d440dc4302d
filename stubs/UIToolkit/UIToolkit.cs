// Replacement for the 2D UI toolkit plug-in, written from its callers: a toolkit holds the
// sprites made from its atlas, moves their animations each frame, and the scene's first toolkit
// hands a mouse click to the front-most touchable sprite under it.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class UISpriteManager : MonoBehaviour
{
	class Animation
	{
		public UIObject sprite;
		public float duration;
		public float elapsed;
		public Vector3 from;
		public Vector3 to;
		public Func<float, float> ease;
	}

	/// <summary>The atlas's frame list: a data file named after this setting, one "name width height" line a frame.</summary>
	public string texturePackerConfigName;
	public readonly List<UISprite> sprites = new List<UISprite>();

	Dictionary<string, UIUVRect> frames;
	readonly List<Animation> animations = new List<Animation>();
	UITouchableSprite pressed;

	/// <summary>
	/// Frame rects are stacked at x 0 in file order from a plain text list. The plug-in instead
	/// reads each frame's place in the atlas from its packer config.
	/// </summary>
	Dictionary<string, UIUVRect> Frames()
	{
		if (frames == null) {
			frames = new Dictionary<string, UIUVRect>();
			float y = 0f;
			foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "atlas", texturePackerConfigName + ".txt"))) {
				string[] f = line.Split(' ');
				if (f.Length != 3)
					continue;
				UIUVRect r = new UIUVRect { x = 0f, y = y, width = float.Parse(f[1]), height = float.Parse(f[2]) };
				frames[f[0]] = r;
				y += r.height;
			}
		}
		return frames;
	}

	public UIUVRect uvRectForFilename(string filename)
	{
		UIUVRect r;
		if (!Frames().TryGetValue(filename, out r))
			throw new KeyNotFoundException("no frame " + filename + " in the atlas " + texturePackerConfigName);
		return r;
	}

	internal Vector2 FrameSize(string filename)
	{
		UIUVRect r = uvRectForFilename(filename);
		return new Vector2(r.width, r.height);
	}

	internal T Add<T>(T sprite, string file, Vector3 position) where T : UISprite
	{
		uvRectForFilename(file);
		sprite.manager = this;
		sprite.frame = file;
		sprite.position = position;
		sprites.Add(sprite);
		return sprite;
	}

	internal void Animate(UIObject sprite, float duration, Vector3 from, Vector3 to, Func<float, float> ease)
	{
		animations.RemoveAll(a => a.sprite == sprite);
		animations.Add(new Animation { sprite = sprite, duration = duration, from = from, to = to, ease = ease });
	}

	void Update()
	{
		foreach (Animation a in animations.ToArray()) {
			a.elapsed += Time.deltaTime;
			float t = a.duration <= 0f ? 1f : Math.Min(1f, a.elapsed / a.duration);
			a.sprite.position = t >= 1f ? a.to : Vector3.Lerp(a.from, a.to, a.ease(t));
			if (t >= 1f)
				animations.Remove(a);
		}
		if (this == UI.firstToolkit)
			Touch();
	}

	void Touch()
	{
		Vector2 at = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
		if (Input.GetMouseButtonDown(0))
			pressed = FrontMost(at);
		if (Input.GetMouseButtonUp(0)) {
			UITouchableSprite sprite = pressed;
			pressed = null;
			if (sprite != null && sprite.touchFrame.Contains(at))
				sprite.TouchUpInside();
		}
	}

	static UITouchableSprite FrontMost(Vector2 at)
	{
		UITouchableSprite front = null;
		foreach (UISpriteManager m in UI.toolkits)
			foreach (UISprite s in m.sprites) {
				UITouchableSprite t = s as UITouchableSprite;
				if (t != null && t.touchFrame.Contains(at) && (front == null || t.position.z < front.position.z))
					front = t;
			}
		return front;
	}
}

public class UIToolkit : UISpriteManager
{
}

public static class UI
{
	/// <summary>The toolkits of the running scene, in scene order.</summary>
	public static List<UIToolkit> toolkits {
		get {
			List<UIToolkit> list = new List<UIToolkit>();
			foreach (GameObject go in Engine.objects)
				if (go.GetComponent<UIToolkit>() != null)
					list.Add(go.GetComponent<UIToolkit>());
			return list;
		}
	}

	public static UIToolkit firstToolkit { get { return toolkits.Count > 0 ? toolkits[0] : null; } }
}
