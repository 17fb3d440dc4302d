// The start menu, the level-select screen and the older menus.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Its single toolkit is the scene's first toolkit, so touches on startMenu's UIButtons sprites
	/// are handled by it.
	/// </summary>
	static void StartMenu()
	{
		MainCamera();
		UIToolkit buttons = Toolkit("UIButtons");
		startMenu menu = new GameObject("startMenu").AddComponent<startMenu>();
		menu.UIButtons = buttons;
		menu.betaV01 = Blank("betaV01", 256, 64);
		menu.dataNotif = Blank("dataNotif", 256, 64);
		menu.credits01 = Blank("credits01", 400, 300);
		menu.credits02 = Blank("credits02", 400, 300);
		menu.credits03 = Blank("credits03", 400, 300);
		menu.fader = Shown("fader", 0f, 0f, -50f);
		menu.linkSkin = Skin("linkSkin");
		menu.webSkin = Skin("webSkin");
		menu.clipStartLoop = Clip("clipStartLoop");
	}

	/// <summary>
	/// No camera is made here. As a result, Camera.main is null, and ScreenText prints every
	/// enabled renderer without an on-screen test and shows no board.
	/// </summary>
	static void SelectLevel()
	{
		script_selectLevel s = new GameObject("selectLevel").AddComponent<script_selectLevel>();
		s.lvlStatLock = Blank("lvlStatLock", 128, 128);
		s.lvlStatsEmpty = Blank("lvlStatsEmpty", 128, 128);
		s.lvlStatStar0 = Blank("lvlStatStar0", 128, 128);
		s.lvlStatStar1 = Blank("lvlStatStar1", 128, 128);
		s.lvlStatStar2 = Blank("lvlStatStar2", 128, 128);
		s.lvlStatStar3 = Blank("lvlStatStar3", 128, 128);
		s.pageIndiNormal = Blank("pageIndiNormal", 32, 32);
		s.pageIndiActive = Blank("pageIndiActive", 32, 32);
		s.lvlSkinBackB = Skin("lvlSkinBackB");
		s.lvlSkinNextB = Skin("lvlSkinNextB");
		s.lockedSkin = Skin("lockedSkin");
		s.infektSkin = Skin("infektSkin");
		s.returMenuSkin = Skin("returMenuSkin");
		s.smallFont = Font("smallFont");
		s.bigFont = Font("bigFont");
		// The cursor texture uses the same name, "cursor", as the levels' aTexture.
		s.aTexture = Blank("cursor", 64, 64);
		s.clipStartLoop = Clip("clipStartLoop");
	}

	static void Menu()
	{
		MainCamera();
		new GameObject("mainMenu").AddComponent<GUI_mainMenu>().mixSkin = Skin("mixSkin");
		new GameObject("playBtn").AddComponent<GUI_playBtn>();
		// With the camera's view spanning y -240 to 240, logo and play at y 400 and quit at -400
		// start out of view. studioLogo at z -10 draws in front of back at 10.
		GUITEX_inGameMenu intro = new GameObject("inGameMenu").AddComponent<GUITEX_inGameMenu>();
		intro.back = Shown("back", 0f, 0f, 10f);
		intro.studioLogo = Shown("studioLogo", 0f, 0f, -10f);
		intro.logo = Shown("logo", 145f, 400f, 0f);
		intro.play = Shown("play", 170f, 400f, 0f);
		intro.quit = Shown("quit", 65f, -400f, 0f);
	}
}
