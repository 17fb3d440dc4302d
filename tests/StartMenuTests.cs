/*
 * Drives the start menu through the host's text commands (frames, clicks, keys, screen dumps) and
 * checks the preferences it writes, the scene it loads and the sprites it lists on screen. Each
 * test chains several Start calls, and preferences set between them change what the menu does
 * next; the tutorial flag, for example, sends Play to the level instead of the tutorial.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class StartMenuTests : HostTest
{
	/// <summary>
	/// Unlock flags seeded as "on" on a first run; a saved level of 35 leaves moreBlocks_35 and
	/// newCharacter01 unset while the rest are still seeded.
	/// </summary>
	static readonly string[] flags = { "moreBlocks_10", "moreBlocks_35", "moreBlocks_70", "moreBlocks_115", "moreBlocks_170", "moreBlocks_200", "newCharacter01", "newCharacter02", "newCharacter03", "newCharacter04" };

	/// <summary>
	/// Clicks at button positions; play is listed at (272,176) 256 x 128, so its centre is
	/// 272+128=400, 176+64=240.
	/// </summary>
	const string playAt = "click 400 240", levelsAt = "click 424 458", quitAt = "click 64 448", menuAt = "click 736 448";
	/// <summary>
	/// The yes click (360,300) falls inside the yes sprite at (296..424, 272..336) and no (480,300)
	/// inside the no sprite at (416..544).
	/// </summary>
	const string clearAt = "click 400 400", yesAt = "click 360 300", noAt = "click 480 300", creditsAt = "click 624 440", returnAt = "click 130 430";

	[Fact]
	public void FirstRunSeedsRecordsButtonsSlideInAndEachButtonLeadsOn()
	{
		Start(2);
		Run("frames 63");
		Assert.Equal("1 0 0 999", PlayerPrefs.GetString("level_1"));
		Assert.Equal(1, PlayerPrefs.GetInt("level"));
		foreach (string f in flags)
			Assert.Equal("on", PlayerPrefs.GetString(f));
		// Sixty-three frames in, the play button is still inside this low window, so the slide-in
		// is caught midway.
		Assert.InRange(Find<startMenu>("startMenu").playBtn.position.y, -260f, -230f);
		string shown = Run("frames 80", "screen");
		Assert.Contains("sprite play_sd_NORMAL.png (272, 176, 256 x 128)", shown);
		Assert.Contains("sprite quit_sd_NORMAL.png (0, 416, 128 x 64)", shown);
		Assert.Contains("sprite levels_sd_NORMAL.png (360, 426, 128 x 64)", shown);
		Assert.Contains("sprite menu_sd_NORMAL.png (672, 416, 128 x 64)", shown);
		// This point lies inside the play sprite but off its centre, and no scene is loaded by it.
		Run("click 280 190", "frames 60");
		Assert.Equal("startMenu", Engine.loadedLevelName);
		// The load is delayed: thirty frames after the centre click the menu is still loaded, and
		// the tutorial load shows within ten more.
		Run(playAt, "frames 30");
		Assert.Equal("startMenu", Engine.loadedLevelName);
		Assert.Contains("load scene 5 tutorial", Run("frames 10"));

		PlayerPrefs.SetInt("tutorial", 1);
		Start(2);
		Run("frames 140", playAt, "frames 40");
		Assert.Equal("infekted_v02", Engine.loadedLevelName);

		Start(2);
		Run("frames 140", levelsAt, "frames 40");
		Assert.Equal("selectLevel", Engine.loadedLevelName);

		Start(2);
		// Quit is reached both by the button and by Escape.
		Assert.Contains("quit", Run("frames 140", quitAt));
		Assert.True(Engine.quit);
		Start(2);
		Assert.Contains("quit", Run("frames 5", "key Escape"));
		Assert.True(Engine.quit);
	}

	[Fact]
	public void SubMenuClearsDataOnYesShowsCreditsAndReturns()
	{
		Start(0);
		Run("frames 300");
		Assert.Equal("startMenu", Engine.loadedLevelName);
		startMenu menu = Find<startMenu>("startMenu");
		string shown = Run(menuAt, "frames 130", "screen");
		Assert.Contains("sprite menuInMenu_return_NORMAL_01.png (40, 384, 192 x 96)", shown);
		Assert.DoesNotContain("play_sd", shown);
		// While the sub-menu is open, calling the play and levels handlers directly loads nothing.
		menu.playHandler(null);
		menu.levelsHandler(null);
		Assert.DoesNotContain("load scene", Run("frames 60"));

		PlayerPrefs.SetInt("tutorial", 1);
		// A return click while the confirm prompt is up leaves the sub-menu's return button on
		// screen.
		shown = Run(clearAt, "frames 70", returnAt, "screen");
		Assert.Contains("sprite menuInMenu_yes_NORMAL.png (296, 272, 128 x 64)", shown);
		Assert.Contains("sprite menuInMenu_no_NORMAL.png (416, 272, 128 x 64)", shown);
		Assert.Contains("sprite menuInMenu_youSure.png (208, 176, 384 x 128)", shown);
		Assert.Contains("menuInMenu_return", shown);
		shown = Run(noAt, "frames 70", "screen");
		Assert.DoesNotContain("menuInMenu_yes", shown);
		Assert.True(PlayerPrefs.HasKey("tutorial"));

		Run(clearAt, "frames 70", yesAt);
		// Yes empties every preference at once; thirty frames later the notice shows and the
		// first-run seeds are back, but the tutorial key stays absent.
		Assert.Empty(PlayerPrefs.All);
		shown = Run("frames 30", "screen");
		Assert.Contains("[dataNotif]", shown);
		Assert.Equal("1 0 0 999", PlayerPrefs.GetString("level_1"));
		Assert.Equal("on", PlayerPrefs.GetString("newCharacter04"));
		Assert.False(PlayerPrefs.HasKey("tutorial"));

		Assert.Contains("on credits02", Run(creditsAt, "frames 5", "screen"));
		shown = Run("frames 410", "screen");
		Assert.Contains("on credits03", shown);
		Assert.Contains("gui button (568, 204, 50 x 50)", shown);
		// (590,225) falls inside the GUI button listed at (568,204) 50 x 50.
		Assert.Contains("open url http://www.fasticon.com/", Run("click 590 225"));
		Assert.Contains("open url http://www.music-credits.example/", Run("click 620 310"));

		shown = Run(returnAt, "frames 130", "screen");
		Assert.DoesNotContain("menuInMenu_return", shown);
		Assert.DoesNotContain("credits0", shown);
		Assert.Contains("sprite play_sd_NORMAL.png (272, 176, 256 x 128)", shown);
	}

	[Fact]
	public void StartDataKeepsRecordsSkipsReachedUnlocksAndTakesTheHighestLevel()
	{
		// Each line holds key, type letter and value, separated by tabs.
		File.WriteAllLines(prefs, new[] { "level\ti\t2", "level_1\ts\t5 3 2 100", "level_20\ts\t1 0 0 50", "level_35\ts\t2 0 0 80" });
		Start(2);
		Run("frames 2");
		Assert.Equal("5 3 2 100", PlayerPrefs.GetString("level_1"));
		// The saved level 2 is replaced by 35, the highest numbered record, and the level_1 record
		// keeps its saved value.
		Assert.Equal(35, PlayerPrefs.GetInt("level"));
		Assert.False(PlayerPrefs.HasKey("moreBlocks_35"));
		Assert.False(PlayerPrefs.HasKey("newCharacter01"));
		foreach (string f in flags)
			if (f != "moreBlocks_35" && f != "newCharacter01")
				Assert.Equal("on", PlayerPrefs.GetString(f));
	}
}
