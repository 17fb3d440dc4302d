/*
 * Drives the level select scene (scene 4). It shows 20 level buttons per page over ten pages,
 * turned by swipes on the indicator row or by the back and next buttons. Each button's background
 * shows a lock or 0 to 3 stars taken from the saved record. An open level stores itself as the
 * current level and loads the game scene. Records are strings "level bites points time" under
 * level_<n>, and the bonus time used for the time star depends on the stored current level.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelSelectTests : HostTest
{
	const string Back = "click 55 150";
	const string Next = "click 246 150";

	static void Records(params string[] records)
	{
		// The key comes from the record's first field, so "21 0 0 99" goes to level_21.
		foreach (string r in records)
			PlayerPrefs.SetString("level_" + r.Split(' ')[0], r);
	}

	/// <summary>The page the indicators mark in the next frame, checked against the levels the grid shows.</summary>
	int Page()
	{
		// There must be ten indicator boxes, exactly one of them active. Its position gives the
		// page. The first button at (145, 12) must show page * 20 - 19 and the last at (553, 318)
		// page * 20; page 2, for example, shows 21 to 40.
		string shown = Run("frames 1", "screen");
		string[] boxes = shown.Split('\n').Where(l => l.Contains("gui box")).ToArray();
		Assert.Equal(10, boxes.Length);
		Assert.Single(boxes, l => l.Contains("[pageIndiActive]"));
		int page = System.Array.FindIndex(boxes, l => l.Contains("[pageIndiActive]")) + 1;
		Assert.Contains("gui button (145, 12, 100 x 100) \"" + (page * 20 - 19) + "\"", shown);
		Assert.Contains("gui button (553, 318, 100 x 100) \"" + page * 20 + "\"", shown);
		return page;
	}

	[Fact]
	public void LevelsShowTheirStarsLockedOnesDoNothingAndAnUnlockedOnePlays()
	{
		Start(4);
		// "2 1 1500 30" has a bite and over 1000 points but a time past the bonus, so it earns two
		// stars. "3 2 1001 12" earns all three. Level 4 has no record and is locked.
		Records("1 0 0 999", "2 1 1500 30", "3 2 1001 12", "21 0 0 99");
		string shown = Run("frames 2", "screen");
		Assert.Contains("(145, 12, 100 x 100) \"1\" on lvlStatStar0", shown);
		Assert.Contains("(247, 12, 100 x 100) \"2\" on lvlStatStar2", shown);
		Assert.Contains("(349, 12, 100 x 100) \"3\" on lvlStatStar3", shown);
		Assert.Contains("(451, 12, 100 x 100) \"4\" on lvlStatLock", shown);
		Assert.Contains("(553, 318, 100 x 100) \"20\" on lvlStatLock", shown);
		Assert.Equal(1, Page());

		// (500, 62) is level 4's button. A locked level neither loads a scene nor sets the level.
		Run("click 500 62");
		Assert.Equal("selectLevel", Engine.loadedLevelName);
		Assert.False(PlayerPrefs.HasKey("level"));

		// A 60 pixel swipe to the left on the indicator row turns to page 2, where level 21's
		// record leaves it open.
		Run("drag 500 425 440 425");
		Assert.Equal(2, Page());
		shown = Run("screen");
		Assert.Contains("(145, 12, 100 x 100) \"21\" on lvlStatStar0", shown);
		Assert.Contains("gui box (266, 438, 46 x 32) [pageIndiActive]", shown);
		Run(Back);
		Assert.Equal(1, Page());
		Run(Next);
		Assert.Equal(2, Page());
		Run(Back);

		// (400, 62) is level 3's button.
		Assert.Contains("load scene 6 infekted_v02", Run("click 400 62"));
		Assert.Equal(3, PlayerPrefs.GetInt("level"));
	}

	[Fact]
	public void WithNoRecordsYetLevelOneIsOpenAndPlays()
	{
		Start(4);
		string shown = Run("frames 2", "screen");
		Assert.DoesNotContain("exception", shown);
		Assert.Contains("(145, 12, 100 x 100) \"1\" on lvlStatStar0", shown);
		Assert.Contains("(247, 12, 100 x 100) \"2\" on lvlStatLock", shown);
		// Level 1 is open even with no records at all; (195, 62) is its button, and the game
		// builds its 8 x 4 board without an exception.
		shown = Run("click 195 62", "frames 300", "screen");
		Assert.Equal("infekted_v02", Engine.loadedLevelName);
		Assert.DoesNotContain("exception", shown);
		Assert.Contains("board 8 x 4", shown);
	}

	[Fact]
	public void PagesStayWithinOneToTenAndOnlyAFiftyPixelSwipeInTheMiddleTurnsOne()
	{
		Start(4);
		Records("1 0 0 999");
		// A swipe to the right on page 1 stays on page 1. A 400 pixel swipe moves only one page.
		Run("frames 2", "drag 400 425 460 425");
		Assert.Equal(1, Page());
		Run("drag 600 425 200 425");
		Assert.Equal(2, Page());
		// A 40 pixel swipe does not turn the page, nor do 60 pixel swipes that start at x 150 or
		// 760.
		Run("drag 500 425 460 425", "drag 150 425 90 425", "drag 760 425 700 425");
		Assert.Equal(2, Page());

		// Nine Next presses reach page 10, where a swipe to the left stays; a swipe to the right
		// goes back to page 9.
		Run(Enumerable.Repeat(Next, 9).ToArray());
		Assert.Equal(10, Page());
		Run("drag 500 425 440 425");
		Assert.Equal(10, Page());
		Run("drag 440 425 500 425");
		Assert.Equal(9, Page());
		Run(Enumerable.Repeat(Back, 9).ToArray());
		Assert.Equal(1, Page());

		// (70, 300) loads the start menu, scene 2.
		Assert.Contains("load scene 2 startMenu", Run("click 70 300"));
	}

	[Fact]
	public void AStarEachForPointsOverAThousandTimeWithinTheBonusAndABiteLeft()
	{
		Start(4);
		Records("1 0 0 999");
		Run("frames 1");
		script_selectLevel select = Find<script_selectLevel>("selectLevel");
		GUIStyle button = select.infektSkin.button;
		(int bites, int points, int time, int stars)[] cases = {
			(0, 1000, 16, 0), (0, 1001, 16, 1), (0, 0, 15, 1), (1, 0, 16, 1),
			(1, 1001, 16, 2), (0, 1001, 15, 2), (1, 0, 15, 2),
			(3, 5000, 0, 3)
		};
		foreach (var c in cases) {
			// One star is given for points over 1000, one for a time within the bonus (15 s, since
			// no current level is stored), and one for at least one bite. 1000 points or 16 s earn
			// nothing, and a time of 0 counts as within the bonus.
			select.CheckButtonStat(1, c.bites, c.points, c.time);
			Assert.Equal("lvlStatStar" + c.stars, button.normal.background.name);
		}
		// The hover background stays lvlStatsEmpty unless movileOn is set; then it follows the
		// star count.
		Assert.Equal("lvlStatsEmpty", button.hover.background.name);
		select.movileOn = true;
		select.CheckButtonStat(1, 1, 0, 99);
		Assert.Equal("lvlStatStar1", button.hover.background.name);
	}

	[Fact]
	public void BonusTimeRisesWithTheLastChosenLevel()
	{
		// Pairs of stored level and bonus seconds: below 50 gives 15, from 50 gives 20, 70 gives
		// 25, 90 gives 30, 140 gives 50, 170 gives 60, and 200 or more gives 80. At each level the
		// limit earns the star and one second more does not.
		int[,] tiers = { { 0, 15 }, { 49, 15 }, { 50, 20 }, { 69, 20 }, { 70, 25 }, { 89, 25 }, { 90, 30 },
			{ 139, 30 }, { 140, 50 }, { 169, 50 }, { 170, 60 }, { 199, 60 }, { 200, 80 }, { 500, 80 } };
		for (int i = 0; i < tiers.GetLength(0); i++) {
			// The current level is written into the file before the scene starts, because that is
			// where the bonus time comes from.
			File.WriteAllText(prefs, "level\ti\t" + tiers[i, 0] + "\nlevel_1\ts\t1 0 0 999\n");
			Start(4);
			Run("frames 1");
			script_selectLevel select = Find<script_selectLevel>("selectLevel");
			select.CheckButtonStat(1, 0, 0, tiers[i, 1]);
			Assert.Equal("lvlStatStar1", select.infektSkin.button.normal.background.name);
			select.CheckButtonStat(1, 0, 0, tiers[i, 1] + 1);
			Assert.Equal("lvlStatStar0", select.infektSkin.button.normal.background.name);
		}
	}
}
