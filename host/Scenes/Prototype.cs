// The older prototype level with its lost menu, the revenge Button2D and the older in-game menus.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Fields are assigned directly on OLD_MainGame, unlike Controller's by-name Set.
	/// </summary>
	static void Prototype()
	{
		MainCamera();
		SpriteSheet("SpriteManager", 1024, 1024);
		UIToolkit buttons = Toolkit("UIButtons");
		GameObject block = Engine.Prefab(new GameObject("block"));
		// The 40 by 40 collider is what Physics.Raycast tests when a click reaches a block.
		block.AddComponent<BoxCollider>().size = new Vector3(40f, 40f, 1f);
		block.AddComponent<Renderer>();
		GameObject explosion = Engine.Prefab(new GameObject("explosion"));
		explosion.AddComponent<ParticleSystem>();
		explosion.AddComponent<killExplosion>();
		// The revenge button starts at y 1000, far above the view, with a 200 by 60 collider.
		// Button2D fires its press listeners only when a mouse-down ray hits this collider.
		GameObject revenge = Shown("revenge", 230f, 1000f, -20f);
		revenge.AddComponent<BoxCollider>().size = new Vector3(200f, 60f, 1f);
		Button2D press = revenge.AddComponent<Button2D>();
		OLD_MainGame game = new GameObject("gameContainer").AddComponent<OLD_MainGame>();
		game.objectPrefab = block;
		game.explosion = explosion.transform;
		game.guiSkin = Skin("guiSkin");
		game.fader = Shown("fader", 0f, 0f, -50f);
		game.youLost = Shown("youLost", 255f, 1000f, -20f);
		game.revenge = revenge;
		game.quitRevenge = Shown("quitRevenge", 65f, -1000f, -20f);
		game.revengeButton = press;
		new GameObject("inGameMenu").AddComponent<GUI_inGameMenu>().mixSkin = Skin("mixSkin");
		new GameObject("inGameMenuManager").AddComponent<inGameMenuManager>().UIButtons = buttons;
		GUITEX_inGameMenu_NoIntro intro = new GameObject("inGameMenuNoIntro").AddComponent<GUITEX_inGameMenu_NoIntro>();
		// These sit at z 25 to 30, behind the level; logo and play at y 400 and quit at -400 start
		// out of view.
		intro.back = Shown("back", 0f, 0f, 30f);
		intro.logo = Shown("logo", 145f, 400f, 25f);
		intro.play = Shown("play", 170f, 400f, 25f);
		intro.quit = Shown("quit", 65f, -400f, 25f);
	}
}
