/*
 * Covers how a level of the main game scene (scene 6) ends: winning by filling the board, losing
 * when bites run out, pausing, the bonus points, the merged per-level record and the lit head
 * stars. A record is a string "level bites points time", seeded by writing the preferences file to
 * disk before the scene starts and read back through PlayerPrefs. Private _MainGame fields are
 * reached by reflection, to read the score or to set the flag SaveLevel runs with. Results are
 * checked against the sprites, labels and scene loads the host prints.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class LevelEndTests : HostTest
{
	/// <summary>
	/// Each line of the preferences file is key, type letter (i for int, s for string) and value,
	/// split by tabs. For example, StartLevel(2, "2 0 0 999") writes "level\ti\t2\nlevel_2\ts\t2 0
	/// 0 999\n", and extra is appended after that in the same format. One frame lets the scene
	/// create gameContainer before it is looked up.
	/// </summary>
	_MainGame StartLevel(int level, string record, string extra = "")
	{
		File.WriteAllText(prefs, "level\ti\t" + level + "\nlevel_" + level + "\ts\t" + record + "\n" + extra);
		Start(6);
		Run("frames 1");
		return Find<_MainGame>("gameContainer");
	}

	/// <summary>Level 1 with every block but the starting one made cyan: one click next to it infects the whole board.</summary>
	string OneColourBoard(string colour)
	{
		// "1 0 0 999" is the unplayed record: no bites, no points and a time of 999.
		StartLevel(1, "1 0 0 999");
		// The board exists by frame 131. block_20_4_2 is the starting infected block, so every
		// other block takes the colour.
		Run("frames 130");
		foreach (GameObject go in Engine.objects.ToArray())
			if (go.name.StartsWith("block_") && go.name != "block_20_4_2")
				go.tag = colour;
		// Only what these 30 frames print is returned, because Run slices the output from the
		// length it had before.
		return Run("frames 30");
	}

	/// <summary>
	/// Looks up a private instance field of _MainGame, such as totalScore or checkScores. An
	/// unknown name gives null, and the later GetValue or SetValue then throws.
	/// </summary>
	static FieldInfo Field(string name)
	{
		return typeof(_MainGame).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
	}

	/// <summary>
	/// Frame names of every UIToggleButton across all UI toolkits, in toolkit order. On the level
	/// screens these are the three heads: headColor.png when lit and headDimm.png when dim.
	/// </summary>
	static string[] Heads()
	{
		return UI.toolkits.SelectMany(k => k.sprites).OfType<UIToggleButton>().Select(s => s.frame).ToArray();
	}

	[Theory]
	[InlineData("click 675 128", "infekted_v02", 2, "gui label (376, 38, 300 x 150) \"2\"")]
	[InlineData("click 134 98", "infekted_v02", 1, "gui label (376, 38, 300 x 150) \"1\"")]
	[InlineData("click 40 448", "startMenu", 2, "sprite play_sd_NORMAL.png")]
	public void AFullBoardWinsSavesTheRecordAndTheWinMenuLeadsOn(string button, string scene, int level, string shown)
	{
		OneColourBoard("cyan");
		// The click lands on block 19, next to the start block, so a single move infects the whole
		// cyan board. 450 frames let the spread, the bonus and the win menu finish.
		string menu = Run("click 350 230", "frames 450", "screen");
		foreach (string frame in new[] { "won_sd_NORMAL.png", "restart_NORMAL.png", "nextLevel_NORMAL.png", "scoreLabels_02.png", "scoreLabels_best_01.png", "quit_sd_NORMAL.png" })
			Assert.Contains("sprite " + frame, menu);
		// All three heads are lit, because this run has points over 1000, a time within the bonus
		// and bites left.
		Assert.Equal(3, menu.Split('\n').Count(l => l.Contains("sprite headColor.png")));
		// 31 blocks at 100, the chain's 200 a block, 2 bites left at 500, done within 5 s: 1000
		Assert.Contains("\"11300\"", menu);
		// The sum above is 3100 + 6200 + 1000 + 1000 = 11300. The record keeps level 1, 2 bites,
		// those points and 3 seconds. The next level gets an unplayed record and becomes the
		// current level.
		Assert.Equal("1 2 11300 3", PlayerPrefs.GetString("level_1"));
		Assert.Equal("2 0 0 999", PlayerPrefs.GetString("level_2"));
		Assert.Equal(2, PlayerPrefs.GetInt("level"));

		// Each button is pressed from the win menu. Next level plays level 2. Restart sets the
		// level back to 1 and replays it. Quit loads startMenu and leaves the level at 2.
		string after = Run(button, "frames 240", "screen");
		Assert.Equal(scene, Engine.loadedLevelName);
		Assert.Equal(level, PlayerPrefs.GetInt("level"));
		Assert.Contains(shown, after);
	}

	[Fact]
	public void ALastBiteWhoseSpreadFillsTheBoardLaterStillWins()
	{
		OneColourBoard("cyan");
		_MainGame game = Find<_MainGame>("gameContainer");
		// With one bite, the click spends the last one; the board only fills during the spread
		// that follows. That still counts as a win: no lost sprite is shown and the level moves to
		// 2.
		game.bitesAmount = 1;
		string menu = Run("click 350 230", "frames 450", "screen");
		Assert.Contains("sprite won_sd_NORMAL.png", menu);
		Assert.DoesNotContain("sprite youlost.png", menu);
		Assert.Equal(2, PlayerPrefs.GetInt("level"));
	}

	[Theory]
	[InlineData("click 400 110", "infekted_v02", "gui label (376, 38, 300 x 150) \"1\"")]
	[InlineData("click 40 448", "startMenu", "sprite play_sd_NORMAL.png")]
	public void NoBitesLeftLosesAndTheLostMenuRevengesOrQuits(string button, string scene, string shown)
	{
		OneColourBoard("yellow");
		// Blocks 19, 18 and 17 lie left of start block 20 in a yellow board: cyan, red, cyan. The
		// clicks at x 350, 250 and 150 on y 230 take one of them each.
		GameObject.Find("block_19_3_2").tag = "cyan";
		GameObject.Find("block_18_2_2").tag = "red";
		GameObject.Find("block_17_1_2").tag = "cyan";
		// Three clicks spend the three bites, and most of the board is still yellow, so the level
		// is lost. The record stays unplayed and no level_2 record is made.
		string menu = Run("click 350 230", "frames 60", "click 250 230", "frames 60", "click 150 230", "frames 300", "screen");
		Assert.Equal(0, Find<_MainGame>("gameContainer").bitesAmount);
		Assert.Contains("sprite youlost.png", menu);
		Assert.Contains("sprite revenge_NORMAL.png", menu);
		Assert.Contains("sprite quit_sd_NORMAL.png", menu);
		Assert.DoesNotContain("won_sd_NORMAL.png", menu);
		Assert.Equal("1 0 0 999", PlayerPrefs.GetString("level_1"));
		Assert.False(PlayerPrefs.HasKey("level_2"));

		// Revenge at (400, 110) replays infekted_v02; quit loads startMenu. Either way the current
		// level stays 1.
		string after = Run(button, "frames 240", "screen");
		Assert.Equal(scene, Engine.loadedLevelName);
		Assert.Equal(1, PlayerPrefs.GetInt("level"));
		Assert.Contains(shown, after);
	}

	[Theory]
	[InlineData("key Escape", "key Escape")]
	[InlineData("key Space", "click 248 240")]
	[InlineData("click 755 45", "key Space")]
	public void PauseStopsTheClockAndKeepInfektingGoesOnFromThere(string pause, string resume)
	{
		_MainGame game = StartLevel(1, "1 0 0 999");
		Run("frames 300");
		int stopped = game.gameTimer;
		// The pause comes from Escape, Space or a click at (755, 45) inside the pause button drawn
		// at (720, 10, 70 x 70). An Escape pressed 20 frames into the pause does not resume it:
		// gameTimer still equals its stopped value 180 frames later.
		string menu = Run(pause, "frames 20", "key Escape", "frames 180", "screen");
		foreach (string frame in new[] { "paused.png", "KeepInfekting_NORMAL.png", "RestartLevel_NORMAL.png", "quit_sd_NORMAL.png" })
			Assert.Contains("sprite " + frame, menu);
		Assert.Equal(stopped, game.gameTimer);

		// Resuming by Escape, by the Keep Infekting button at (248, 240) or by Space removes the
		// pause menu and brings the pause button back. In the next 100 frames the timer advances
		// by exactly one.
		string back = Run(resume, "frames 100", "screen");
		Assert.DoesNotContain("paused.png", back);
		Assert.Contains("gui button (720, 10, 70 x 70)", back);
		Assert.Equal(stopped + 1, game.gameTimer);
	}

	[Theory]
	[InlineData("click 504 264", "infekted_v02")]
	[InlineData("click 40 448", "startMenu")]
	public void RestartAndQuitWorkFromThePause(string button, string scene)
	{
		StartLevel(1, "1 0 0 999");
		// Restart at (504, 264) reloads infekted_v02 and quit at (40, 448) loads startMenu;
		// neither changes the current level.
		string shown = Run("frames 300", "key Escape", "frames 100", button, "frames 70");
		Assert.Contains("load scene", shown);
		Assert.Equal(scene, Engine.loadedLevelName);
		Assert.Equal(1, PlayerPrefs.GetInt("level"));
	}

	[Fact]
	public void BonusPointsGive500ABiteLeftAndATimeTierOnce()
	{
		// BonusPointsHandler pays 500 per bite left plus one time tier. At level 1 the tiers are
		// 1000 up to 5 s, 500 up to 10 s, 250 up to 20 s, and nothing after that. For example, {1,
		// 3, 21, 1500} is 3 x 500 with no time tier. At level 50, 10 s already earns 1000.
		int[][] cases = {
			// level, bites left, seconds, bonus
			new[] { 1, 0, 5, 1000 }, new[] { 1, 0, 6, 500 }, new[] { 1, 0, 10, 500 }, new[] { 1, 0, 11, 250 },
			new[] { 1, 0, 20, 250 }, new[] { 1, 0, 21, 0 }, new[] { 1, 3, 21, 1500 }, new[] { 50, 0, 10, 1000 },
		};
		foreach (int[] c in cases) {
			_MainGame game = StartLevel(c[0], c[0] + " 0 0 999");
			game.bitesAmount = c[1];
			game.gameTimer = c[2];
			game.BonusPointsHandler();
			// The second call adds nothing, so totalScore holds the bonus paid once.
			game.BonusPointsHandler();
			Assert.Equal(c[3], (int)Field("totalScore").GetValue(game));
		}
	}

	[Fact]
	public void SaveLevelKeepsMostBitesMostPointsAndLeastNonZeroTime()
	{
		// the live game: 2 bites left in 3 s, which the bonus makes 2000 points
		string[][] cases = {
			new[] { "1 5 500 0", "", "1 5 2000 3", "2 0 0 999" },
			new[] { "1 1 20000 2", "level_2\ts\t2 3 900 7\n", "1 2 20000 2", "2 3 900 7" },
		};
		foreach (string[] c in cases) {
			// Case one: the saved "1 5 500 0" against the live 2 bites, 2000 points and 3 s gives
			// "1 5 2000 3". That is the most bites and the most points, and a time of 0 counts as
			// no time. Case two: "1 1 20000 2" gives "1 2 20000 2". The level_2 record "2 3 900 7"
			// is kept rather than replaced by "2 0 0 999".
			_MainGame game = StartLevel(1, c[0], c[1]);
			game.bitesAmount = 2;
			game.gameTimer = 3;
			Field("checkScores").SetValue(game, true);
			game.SaveLevel(2);
			Assert.Equal(c[2], PlayerPrefs.GetString("level_1"));
			Assert.Equal(c[3], PlayerPrefs.GetString("level_2"));
			Assert.Equal(2, PlayerPrefs.GetInt("level"));
			// After the save, bitesAmount, totalScore and gameTimer hold the merged record's
			// values.
			Assert.Equal(c[2], "1 " + game.bitesAmount + " " + Field("totalScore").GetValue(game) + " " + game.gameTimer);
			game.bitesAmount = 9;
			// A second SaveLevel, this time with 9 bites, leaves level_1 as it was.
			game.SaveLevel(2);
			Assert.Equal(c[2], PlayerPrefs.GetString("level_1"));
		}

		// Past level 200 an unplayed record starts with two heads lit. SaveLevel(202) then lights
		// all three and writes both records as unplayed.
		_MainGame beyond = StartLevel(201, "201 0 0 999");
		Assert.Equal(new[] { "headColor.png", "headColor.png", "headDimm.png" }, Heads());
		Field("checkScores").SetValue(beyond, true);
		beyond.SaveLevel(202);
		Assert.Equal("201 0 0 999", PlayerPrefs.GetString("level_201"));
		Assert.Equal("202 0 0 999", PlayerPrefs.GetString("level_202"));
		Assert.Equal(202, PlayerPrefs.GetInt("level"));
		Assert.Equal(new[] { "headColor.png", "headColor.png", "headColor.png" }, Heads());
	}

	[Fact]
	public void HeadStarsLightOneHeadForPointsOneForTimeAndOneForBitesLeft()
	{
		// One head is lit for points over 1000, one for a time of 15 s or less, and one for at
		// least one bite. For example, "1 1 1001 15" lights all three, while "1 0 1000 16" lights
		// none.
		string[][] cases = {
			// record at the level's start, lit heads
			new[] { "1 0 1000 16", "0" }, new[] { "1 1 1000 16", "1" }, new[] { "1 0 1001 16", "1" },
			new[] { "1 0 0 15", "1" }, new[] { "1 1 0 15", "2" }, new[] { "1 1 1001 15", "3" },
		};
		foreach (string[] c in cases) {
			StartLevel(1, c[0]);
			int lit = int.Parse(c[1]);
			Assert.Equal(Enumerable.Range(0, 3).Select(i => i < lit ? "headColor.png" : "headDimm.png"), Heads());
		}
	}
}
