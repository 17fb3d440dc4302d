// Replacement for the SpriteManager plug-in, written from its callers: sprites cut from the
// manager's sprite sheet by pixel rects, and UV animations advanced each frame.
using System.Collections.Generic;
using UnityEngine;

public class SpriteManager : MonoBehaviour
{
	/// <summary>The sprite sheet; its texture's size turns pixel rects into UVs.</summary>
	public Material material = new Material();
	public readonly List<Sprite> sprites = new List<Sprite>();

	public Sprite AddSprite(GameObject client, float width, float height, int leftPixelX, int bottomPixelY, int pixelWidth, int pixelHeight, bool billboarded = false)
	{
		Sprite s = new Sprite { client = client, width = width, height = height };
		s.lowerLeftUV = PixelCoordToUVCoord(leftPixelX, bottomPixelY);
		s.uvDimensions = new Vector2((float)pixelWidth / material.mainTexture.width, (float)pixelHeight / material.mainTexture.height);
		sprites.Add(s);
		return s;
	}

	/// <summary>Pixels from the sheet's top-left to UVs from its bottom-left.</summary>
	public Vector2 PixelCoordToUVCoord(int x, int y)
	{
		return new Vector2((float)x / material.mainTexture.width, 1f - (float)y / material.mainTexture.height);
	}

	void Update()
	{
		foreach (Sprite s in sprites)
			s.Step();
	}
}

public class LinkedSpriteManager : SpriteManager
{
}

public class Sprite
{
	public GameObject client;
	public float width;
	public float height;
	public Vector2 lowerLeftUV;
	public Vector2 uvDimensions;

	readonly List<UVAnimation> animations = new List<UVAnimation>();
	UVAnimation playing;
	float elapsed;

	public void AddAnimation(UVAnimation anim)
	{
		animations.Add(anim);
	}

	public void PlayAnim(string name)
	{
		playing = animations.Find(a => a.name == name);
		elapsed = 0f;
	}

	internal void Step()
	{
		if (playing == null || playing.frames.Length == 0)
			return;
		elapsed += Time.deltaTime;
		int index = (int)(elapsed * playing.framerate);
		if (playing.loopCycles >= 0 && index >= playing.frames.Length * (playing.loopCycles + 1))
			index = playing.frames.Length - 1;
		lowerLeftUV = playing.frames[index % playing.frames.Length];
	}
}

public class UVAnimation
{
	public string name;
	public int loopCycles;
	public float framerate;
	public Vector2[] frames = new Vector2[0];

	/// <summary>Cells left to right, then top to bottom, from the start UV in steps of the cell size.</summary>
	public void BuildUVAnim(Vector2 start, Vector2 cellSize, int cols, int rows, int totalCells, float fps)
	{
		framerate = fps;
		frames = new Vector2[totalCells];
		for (int i = 0; i < totalCells; i++)
			frames[i] = new Vector2(start.x + (i % cols) * cellSize.x, start.y - (i / cols) * cellSize.y);
	}
}
