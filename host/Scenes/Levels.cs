// The level scene, the demo build's level scene and the tutorial: the game controller on
// "gameContainer" with its prefabs, sounds, skins and toolkits, and the level's dressing.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Gives an object with an AudioSource, not a bare clip. clipBite, clipWin and clipLose get
	/// these objects, while error, bite and clipMusic get AudioClip assets from Clip.
	/// </summary>
	static GameObject Sound(string name)
	{
		GameObject go = new GameObject(name);
		go.AddComponent<AudioSource>();
		return go;
	}

	/// <summary>The camera, sprite sheet, toolkits, prefabs and sounds every level controller reads.</summary>
	static MonoBehaviour Controller(System.Type type)
	{
		// The camera sits at z -100 and rays go along +z, so lower z values are drawn nearer the
		// viewer. For example, the fader at -50 sits in front of the zombie at -1.
		MainCamera();
		SpriteSheet("SpriteManager", 1024, 1024);
		// UIButtons is made before UIText, so it comes first in UI.toolkits. That first toolkit is
		// the one whose Update hands clicks to touchable sprites in every toolkit, and the short
		// create overloads add their sprites to it.
		UIToolkit buttons = Toolkit("UIButtons");
		UIToolkit text = Toolkit("UIText");
		GameObject block = Engine.Prefab(new GameObject("block"));
		block.AddComponent<BoxCollider>();
		block.AddComponent<Renderer>();
		GameObject container = new GameObject("gameContainer");
		// The controller type is only known at run time, so fields below go through Set by name.
		// Set skips a name the type lacks, which lets one list serve _MainGame, _MainGame_DEMO and
		// i.
		MonoBehaviour game = (MonoBehaviour)container.AddComponent(type);
		Set(game, "objectPrefab", block);
		// Makes three prefabs, explosion40, explosion70 and explosion100, each with a particle
		// system and killExplosion. Each is stored as its Transform in the field of the same name.
		foreach (string size in new[] { "40", "70", "100" }) {
			GameObject ex = Engine.Prefab(new GameObject("explosion" + size));
			ex.AddComponent<ParticleSystem>();
			ex.AddComponent<killExplosion>();
			Set(game, "explosion" + size, ex.transform);
		}
		// Keys must match the field names exactly, as with doblePoints. A name Set cannot find
		// leaves the field null with no error.
		Set(game, "doblePoints", Popup("DOUBLE"));
		Set(game, "triplePoints", Popup("TRIPLE"));
		Set(game, "biteBarBack", Blank("biteBarBack", 256, 64));
		Set(game, "biteBarFull", Blank("biteBarFull", 256, 64));
		Set(game, "biteBarHalf", Blank("biteBarHalf", 256, 64));
		Set(game, "biteBarQuarter", Blank("biteBarQuarter", 256, 64));
		Set(game, "smallFont", Font("smallFont"));
		Set(game, "normalFont", Font("normalFont"));
		Set(game, "bigFont", Font("bigFont"));
		Set(game, "guiSkin", Skin("guiSkin"));
		Set(game, "pauseSkin", Skin("pauseSkin"));
		Set(game, "webSkin", Skin("webSkin"));
		Set(game, "fader", Shown("fader", 0f, 0f, -50f));
		Set(game, "UIButtons", buttons);
		Set(game, "UIText", text);
		Set(game, "error", Clip("error"));
		Set(game, "bite", Clip("bite"));
		Set(game, "clipMusic", Clip("clipMusic"));
		Set(game, "clipBite", Sound("clipBite"));
		Set(game, "clipWin", Sound("clipWin"));
		Set(game, "clipLose", Sound("clipLose"));
		Set(game, "aTexture", Blank("cursor", 64, 64));
		return game;
	}

	/// <summary>
	/// The popup prefab starts at y -100, z -20 with script_BounsPoints. Its Transform fills
	/// doblePoints or triplePoints.
	/// </summary>
	static Transform Popup(string name)
	{
		GameObject popup = Engine.Prefab(Shown(name, 0f, -100f, -20f));
		popup.AddComponent<script_BounsPoints>();
		return popup.transform;
	}

	/// <summary>The level's overlays and dressing, shared by the level and the demo build's level.</summary>
	static void Dressing()
	{
		// Layer depths: background at 20 and animated background at 15 sit behind the board area.
		// The overlays step toward the camera: loadBack -30, unlockIcon -35, fadeInBoard -40, and
		// the fader at -50.
		Shown("background", 0f, 0f, 20f).AddComponent<script_Background>();
		// This is a second sprite sheet, 1280 by 256, separate from the 1024 square SpriteManager
		// sheet made in Controller.
		SpriteSheet("animSpriteManager", 1280, 256);
		Shown("animatedBackground", 0f, 0f, 15f).AddComponent<BackgroundAnimation>();
		GameObject zombie = Shown("zombie", 0f, 5f, -1f);
		zombie.AddComponent<animMe>();
		zombie.AddComponent<zombieActions>();
		Shown("fadeInBoard", 0f, 0f, -40f).AddComponent<fadeInBoard>();
		GameObject back = Shown("loadBack", 0f, 0f, -30f);
		back.AddComponent<script_loadBack>();
		// The loading script has no renderer of its own. It gets loadBack's Transform and the
		// fonts, skin and star textures it draws with.
		script_loadingScene loading = new GameObject("loadingScene").AddComponent<script_loadingScene>();
		loading.loadingSkin = Skin("loadingSkin");
		loading.smallFont = Font("smallFont");
		loading.bigFont = Font("bigFont");
		loading.hugeFont = Font("hugeFont");
		loading.loadingBack = back.transform;
		loading.headStar0 = Blank("headStar0", 64, 64);
		loading.headStar1 = Blank("headStar1", 64, 64);
		loading.headStar2 = Blank("headStar2", 64, 64);
		loading.headStar3 = Blank("headStar3", 64, 64);
		script_iconControl icon = Shown("unlockIcon", 0f, 0f, -35f).AddComponent<script_iconControl>();
		icon.moreBlocksMat = Art("moreBlocks");
		icon.newChar01 = Art("newCharacter01");
		icon.newChar02 = Art("newCharacter02");
		icon.newChar03 = Art("newCharacter03");
		icon.newChar04 = Art("newCharacter04");
		// The spawner and its pointer template share the point (50, 110, -5). The pointer's
		// renderer is turned off, so the template itself is not listed by ScreenText, and it
		// becomes the spawner's objToSpawn.
		GameObject spawner = new GameObject("pointerSpawner");
		spawner.transform.position = new Vector3(50f, 110f, -5f);
		GameObject pointer = Shown("pointer", 50f, 110f, -5f);
		pointer.GetComponent<Renderer>().enabled = false;
		pointer.AddComponent<script_Pointer>();
		pointer.transform.parent = spawner.transform;
		script_Spawner spawn = spawner.AddComponent<script_Spawner>();
		spawn.objToSpawn = pointer.transform;
	}

	static void Level()
	{
		// The full level adds the revenge, quit and next-level button objects. Demo has only the
		// controller and dressing.
		Controller(typeof(_MainGame));
		new GameObject("revengeBtn").AddComponent<GUI_revengeBtn>();
		new GameObject("revengeQuitBtn").AddComponent<GUI_revengeQuitBtn>();
		new GameObject("nextLevelBtn").AddComponent<GUI_nextLevelBtn>();
		Dressing();
	}

	static void Demo()
	{
		Controller(typeof(_MainGame_DEMO));
		Dressing();
	}

	static void Tutorial()
	{
		// The component comes back as MonoBehaviour and is cast to i so its tutorial-only fields
		// can be set directly rather than through Set.
		i tutorial = (i)Controller(typeof(i));
		GameObject hint = Engine.Prefab(Shown("hint", 0f, 0f, -2f));
		tutorial.infektablePrefab = hint;
		// With orthographicSize 240 and the camera at y 0, only world y from -240 to 240 is in
		// view. At y 700 the instructions start off screen, and tutTexts is parented to them so it
		// moves along, one unit in front.
		tutorial.instructions = Shown("instructions", 0f, 700f, -60f);
		tutorial.tutTexts = Shown("tutTexts", 0f, 700f, -61f);
		tutorial.tutTexts.transform.parent = tutorial.instructions.transform;
		tutorial.step1 = Blank("step1", 512, 128);
		tutorial.step2 = Blank("step2", 512, 128);
		tutorial.step3 = Blank("step3", 512, 128);
		tutorial.step4 = Blank("step4", 512, 128);
		tutorial.step5 = Blank("step5", 512, 128);
		tutorial.step6 = Blank("step6", 512, 128);
		tutorial.clipTalk = Clip("clipTalk");
		tutorial.clipTalk2 = Clip("clipTalk2");
	}
}
