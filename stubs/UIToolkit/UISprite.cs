// Replacement for the 2D UI toolkit plug-in, written from its callers: sprites of a toolkit's
// atlas, placed in pixels from the top-left (y negative downward, z in front when lower).
using System;
using UnityEngine;

public interface IPositionable
{
	Vector3 position { get; set; }
}

public struct UIEdgeOffsets
{
	public int top;
	public int left;
	public int bottom;
	public int right;

	public UIEdgeOffsets(int offset)
	{
		top = left = bottom = right = offset;
	}
}

public struct UIUVRect
{
	public float x;
	public float y;
	public float width;
	public float height;
}

public class UIObject : IPositionable
{
	public Vector3 position { get; set; }
}

public class UISprite : UIObject
{
	internal UISpriteManager manager;
	/// <summary>The atlas frame the sprite shows.</summary>
	public string frame { get; internal set; }

	public Vector3 scale = Vector3.one;
	public Color color = Color.white;

	public float width { get { return manager.FrameSize(frame).x * scale.x; } }
	public float height { get { return manager.FrameSize(frame).y * scale.y; } }

	/// <summary>Where the sprite shows, in screen pixels from the top-left.</summary>
	public Rect screenRect { get { return new Rect(position.x, -position.y, width, height); } }
}

public class UITouchableSprite : UISprite
{
	public UIEdgeOffsets normalTouchOffsets;
	public UIUVRect hoveredUVframe;

	/// <summary>The sprite's rect grown by the touch offsets; negative offsets shrink it.</summary>
	public Rect touchFrame {
		get {
			Rect r = screenRect;
			UIEdgeOffsets o = normalTouchOffsets;
			return new Rect(r.x - o.left, r.y - o.top, r.width + o.left + o.right, r.height + o.top + o.bottom);
		}
	}

	internal virtual void TouchUpInside()
	{
	}
}

public class UIButton : UITouchableSprite
{
	public event Action<UIButton> onTouchUpInside;

	public static UIButton create(string file, string hiFile, int x, int y)
	{
		return create(UI.firstToolkit, file, hiFile, x, y, 1);
	}

	public static UIButton create(UIToolkit mgr, string file, string hiFile, int x, int y, int depth)
	{
		return mgr.Add(new UIButton(), file, new Vector3(x, y, depth));
	}

	internal override void TouchUpInside()
	{
		if (onTouchUpInside != null)
			onTouchUpInside(this);
	}
}

public class UIToggleButton : UITouchableSprite
{
	string normalFile;
	string selectedFile;
	bool _selected;

	public static UIToggleButton create(string file, string selFile, string hiFile, int x, int y)
	{
		UIToggleButton b = UI.firstToolkit.Add(new UIToggleButton(), file, new Vector3(x, y, 1));
		b.normalFile = file;
		b.selectedFile = selFile;
		b.manager.uvRectForFilename(selFile);
		return b;
	}

	/// <summary>Shows the selected frame while set.</summary>
	public bool selected {
		get { return _selected; }
		set {
			_selected = value;
			frame = value ? selectedFile : normalFile;
		}
	}
}

public static class IPositionablePositioningExtensions
{
	/// <summary>Places the sprite at fractions of the screen from its top-left corner.</summary>
	public static void positionFromTopLeft(this IPositionable sprite, float percentFromTop, float percentFromLeft)
	{
		sprite.position = new Vector3(percentFromLeft * Screen.width, -percentFromTop * Screen.height, sprite.position.z);
	}
}

public static class UIObjectAnimationExtensions
{
	public static void positionTo(this UIObject sprite, float duration, Vector3 target, Func<float, float> ease)
	{
		((UISprite)sprite).manager.Animate(sprite, duration, sprite.position, target, ease);
	}

	public static void positionFrom(this UIObject sprite, float duration, Vector3 start, Func<float, float> ease)
	{
		Vector3 target = sprite.position;
		sprite.position = start;
		((UISprite)sprite).manager.Animate(sprite, duration, start, target, ease);
	}
}

public static class Easing
{
	public static class Quintic
	{
		public static float easeIn(float t)
		{
			return t * t * t * t * t;
		}

		public static float easeOut(float t)
		{
			t -= 1f;
			return t * t * t * t * t + 1f;
		}
	}
}
