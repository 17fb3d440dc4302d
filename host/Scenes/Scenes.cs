// The build's scenes, in build order: each builder lays out the objects a scene file would hold,
// with their inspector fields assigned and blank placeholder art.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	public static void Register()
	{
		Add("intro", Intro);
		Add("infekted_demo", Demo);
		Add("startMenu", StartMenu);
		Add("menu", Menu);
		Add("selectLevel", SelectLevel);
		Add("tutorial", Tutorial);
		Add("infekted_v02", Level);
		Add("prototype", Prototype);
	}

	static void Add(string name, Action build)
	{
		Engine.scenes.Add(new KeyValuePair<string, Action>(name, build));
	}

	static GameObject MainCamera()
	{
		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0f, 0f, -100f);
		cam.AddComponent<Camera>().orthographicSize = 240f;
		return cam;
	}

	/// <summary>An object with a renderer whose material shows a blank placeholder texture.</summary>
	static GameObject Shown(string name, float x, float y, float z)
	{
		GameObject go = new GameObject(name);
		go.transform.position = new Vector3(x, y, z);
		go.AddComponent<Renderer>().sharedMaterial = Art(name);
		return go;
	}

	static Material Art(string name)
	{
		return new Material { name = name, mainTexture = Blank(name, 256, 256) };
	}

	static Texture2D Blank(string name, int width, int height)
	{
		return new Texture2D(width, height) { name = name };
	}

	static GUISkin Skin(string name)
	{
		return new GUISkin { name = name };
	}

	static Font Font(string name)
	{
		return new Font { name = name };
	}

	static AudioClip Clip(string name)
	{
		return new AudioClip { name = name };
	}

	static UIToolkit Toolkit(string name)
	{
		UIToolkit kit = new GameObject(name).AddComponent<UIToolkit>();
		kit.texturePackerConfigName = name;
		return kit;
	}

	static LinkedSpriteManager SpriteSheet(string name, int width, int height)
	{
		LinkedSpriteManager sm = new GameObject(name).AddComponent<LinkedSpriteManager>();
		sm.material = new Material { name = name, mainTexture = Blank(name, width, height) };
		return sm;
	}

	/// <summary>Sets an inspector field by name, where the script has one.</summary>
	static void Set(object script, string field, object value)
	{
		System.Reflection.FieldInfo f = script.GetType().GetField(field);
		if (f != null)
			f.SetValue(script, value);
	}

	static void Intro()
	{
		MainCamera().AddComponent<script_cameraSize>();
		GameObject logo = Shown("studioLogo", 0f, 0f, 0f);
		logo.AddComponent<intro_script>().studioLogo = logo;
		Shown("fingerCursor", 0f, 0f, -10f).AddComponent<fingerCursor>().z = -10f;
		new GameObject("dontKillMe").AddComponent<dontKillMe>();
	}
}
