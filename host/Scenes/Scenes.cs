// The build's scenes, in build order: each builder lays out the objects a scene file would hold,
// with their inspector fields assigned and blank placeholder art.
using UnityEngine;

public static partial class Scenes
{
	public static void Register()
	{
		Add("intro", Intro);
		Add("infekted_demo", null);
		Add("startMenu", null);
		Add("menu", null);
		Add("selectLevel", null);
		Add("tutorial", null);
		Add("infekted_v02", null);
		Add("prototype", null);
	}

	static void Add(string name, System.Action build)
	{
		Engine.scenes.Add(new System.Collections.Generic.KeyValuePair<string, System.Action>(name, build));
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
		go.AddComponent<Renderer>().sharedMaterial = new Material { name = name, mainTexture = Blank(name, 256, 256) };
		return go;
	}

	static Texture2D Blank(string name, int width, int height)
	{
		return new Texture2D(width, height) { name = name };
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
