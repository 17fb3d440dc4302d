/*
 * Plays through the tutorial by reading the screen listing and scene objects frame by frame, and
 * checks its instruction steps, move hints, win and loss menus and the tutorial preference.
 * ClickSprite and Until let the tests follow listed sprite positions and wait on conditions
 * instead of fixed clicks and frame counts. Each test first calls ToTutorial, which reaches the
 * tutorial through the start menu's play button.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class TutorialTests : HostTest
{
	/// <summary>Clicks the centre of the on-screen UI sprite showing that frame, as `screen` lists it.</summary>
	void ClickSprite(string frame)
	{
		// Groups 1 to 4 are x, y, width and height, and the click lands at their integer centre:
		// (272,176,256 x 128) gives (400,240).
		Match m = Regex.Match(Run("screen"), "sprite " + Regex.Escape(frame) + @" \((-?\d+), (-?\d+), (\d+) x (\d+)\)");
		Assert.True(m.Success, frame + " is not on screen");
		int[] r = Array.ConvertAll(new[] { 1, 2, 3, 4 }, g => int.Parse(m.Groups[g].Value));
		Run("click " + (r[0] + r[2] / 2) + " " + (r[1] + r[3] / 2));
	}

	void Until(Func<bool> done, int frames)
	{
		// The condition is tested before each frame, so at most the given number of single frames
		// run before the assert fails.
		for (int n = 0; !done(); n++) {
			Assert.True(n < frames, "still waiting after " + frames + " frames");
			Run("frames 1");
		}
	}

	static string Step()
	{
		// The current step is read from the name of the texture on tutTexts.
		return GameObject.Find("tutTexts").renderer.material.mainTexture.name;
	}

	static float InstructionsY()
	{
		// The tests wait for this to reach 60 before clicking through steps and 700 once a step
		// hides the panel.
		return GameObject.Find("instructions").transform.position.y;
	}

	void ToTutorial()
	{
		Start(2);
		Run("frames 150");
		ClickSprite("play_sd_NORMAL.png");
		Until(() => Engine.loadedLevelName == "tutorial", 120);
	}

	[Fact]
	public void StepsAdvanceByClickTheFirstMoveClearsTheHintsAndAWonBoardLeadsToTheLevel()
	{
		ToTutorial();
		Until(() => InstructionsY() < 700, 300);
		Assert.Equal("step1", Step());
		Until(() => InstructionsY() == 60, 200);
		Run("click 10 10");
		Assert.Equal("step2", Step());
		Run("click 10 10");
		Assert.Equal("step3", Step());
		Until(() => InstructionsY() == 700, 500);
		for (int n = 0; n < 50; n++)
			GameObject.Find("block_" + n + "_" + n % 10 + "_" + n / 10).tag = n == 25 ? "infekted" : n == 24 ? "cyan" : "yellow";
		// This click leaves block 40 yellow and shows four hints; the next turns block 24 infekted
		// and clears them, while the step stays step3.
		Run("click 40 120", "frames 1");
		Assert.Equal("yellow", GameObject.Find("block_40_0_4").tag);
		Assert.Equal(4, Engine.objects.Count(o => o.name == "hint(Clone)"));
		Run("click 360 280", "frames 1");
		Assert.Equal(0, Engine.objects.Count(o => o.name == "hint(Clone)"));
		Assert.Equal("infekted", GameObject.Find("block_24_4_2").tag);
		Assert.Equal("step3", Step());
		Until(() => InstructionsY() == 60, 400);
		Assert.Equal("step4", Step());
		Assert.Contains("gui label (652, 38, 300 x 150) \"4\"", Run("click 10 10", "screen"));
		Assert.Equal("step5", Step());
		Run("click 10 10");
		Assert.Equal("step6", Step());
		Run("click 520 280");
		Assert.Equal("yellow", GameObject.Find("block_26_6_2").tag);
		Until(() => InstructionsY() == 700, 300);
		// With one bite left, the next click wins the board.
		Find<i>("gameContainer").bitesAmount = 1;
		Run("click 520 280");
		Until(() => Run("screen").Contains("sprite won_sd_NORMAL.png"), 600);
		Assert.DoesNotContain("sprite youlost.png", Run("screen"));
		Run("frames 90");
		Assert.All(Engine.objects.Where(o => o.name.StartsWith("block_")), b => Assert.Equal("infekted", b.tag));
		ClickSprite("nextLevel_NORMAL.png");
		// nextLevel marks the tutorial done at once, but the level loads only within the following
		// sixty frames.
		Assert.Equal("done", PlayerPrefs.GetString("tutorial"));
		Assert.Equal("tutorial", Engine.loadedLevelName);
		Until(() => Engine.loadedLevelName == "infekted_v02", 60);
	}

	[Fact]
	public void NoBitesLeftShowsTheLostMenuAndRevengeReplaysTheTutorial()
	{
		ToTutorial();
		Run("frames 200");
		Find<i>("gameContainer").bitesAmount = 0;
		string menu = Run("frames 200", "screen");
		Assert.Contains("sprite youlost.png", menu);
		Assert.Contains("sprite revenge_NORMAL.png", menu);
		Assert.DoesNotContain("sprite won_sd_NORMAL.png", menu);
		ClickSprite("revenge_NORMAL.png");
		Assert.Contains("load scene 5 tutorial", Run("frames 70"));
	}

	[Fact]
	public void QuitMarksTheTutorialDoneAndTheNextPlayStartsTheLevelAtLevelOne()
	{
		ToTutorial();
		Run("frames 200", "key A", "frames 120");
		Assert.Contains("sprite won_sd_NORMAL.png", Run("screen"));
		// Despite level 12, the next play builds an 8 x 4 board and turns the tutorial flag from
		// done to off.
		PlayerPrefs.SetInt("level", 12);
		ClickSprite("quit_sd_NORMAL.png");
		Assert.Equal("startMenu", Engine.loadedLevelName);
		Assert.Equal("done", PlayerPrefs.GetString("tutorial"));
		Run("frames 150");
		ClickSprite("play_sd_NORMAL.png");
		Until(() => Engine.loadedLevelName == "infekted_v02", 120);
		Assert.Contains("board 8 x 4", Run("frames 300", "screen"));
		Assert.Equal("off", PlayerPrefs.GetString("tutorial"));
	}
}
