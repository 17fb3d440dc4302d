/*
 * Plays boards of the main game scene by clicks and by retagging blocks. A move infects every
 * block of the clicked colour that is connected to the infected area, spends a bite and scores;
 * longer chains pay combos. The helpers seed PlayerPrefs in the per-test file, find blocks on
 * 8-column boards by index, and read or write the whole board as four strings of tag initials.
 * Other cases check the board set-up for each level band, the loading screen before play and the
 * unlock icons that show only once.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelPlayTests : HostTest
{
	/// <summary>
	/// Points PlayerPrefs at this test's file before writing. It then seeds the current level,
	/// level 1's record and the chosen level's unplayed record. records holds extra key and value
	/// pairs, which must come in twos.
	/// </summary>
	void Seed(int level, params string[] records)
	{
		PlayerPrefs.file = prefs;
		PlayerPrefs.SetInt("level", level);
		PlayerPrefs.SetString("level_1", "1 0 0 999");
		PlayerPrefs.SetString("level_" + level, level + " 0 0 999");
		for (int i = 0; i < records.Length; i += 2)
			PlayerPrefs.SetString(records[i], records[i + 1]);
	}

	static GameObject Block(int index)
	{
		// Names have the form block_<index>_<column>_<row> on a board 8 columns wide, so Block(21)
		// is block_21_5_2. The result is null before the board is built.
		return GameObject.Find("block_" + index + "_" + index % 8 + "_" + index / 8);
	}

	/// <summary>The 8 x 4 board's tags as the screen shows them: rows top first, i c y o.</summary>
	static string Tags
	{
		// Group r shows indices (3 - r) * 8 to (3 - r) * 8 + 7, so the first group is the top row,
		// blocks 24 to 31. Each block gives the first letter of its tag.
		get { return string.Join(" ", Enumerable.Range(0, 4).Select(r => new string(Enumerable.Range(0, 8).Select(c => Block((3 - r) * 8 + c).tag[0]).ToArray()))); }
		set {
			string[] rows = value.Split(' ');
			for (int i = 0; i < 32; i++)
				Block(i).tag = new[] { "infekted", "cyan", "yellow", "orange" }.First(t => t[0] == rows[3 - i / 8][i % 8]);
		}
	}

	static string Label(string shown, int x)
	{
		// Screen lines are indented by two spaces. This returns the quoted text of the last label
		// drawn at that x with y 38, or null if there is none. On the game screen, x 652 shows
		// bites left and x 192 shows the score.
		return shown.Split('\n').Where(l => l.StartsWith("  gui label (" + x + ", 38,")).Select(l => l.Split('"')[1]).LastOrDefault();
	}

	static int Explosions()
	{
		return Engine.objects.Count(o => o.GetComponent<killExplosion>() != null);
	}

	[Fact]
	public void AMoveInfektsTheTouchingColourSpendsABiteAndScoresWithCombos()
	{
		Seed(1);
		Start(6);
		Run("frames 100");
		// The board is not built at frame 100 but exists by frame 125.
		Assert.Null(Block(0));
		Run("frames 25");
		_MainGame game = Find<_MainGame>("gameContainer");
		AudioSource audio = game.GetComponent<AudioSource>();
		Assert.Contains("board 8 x 4", Run("screen"));
		// Start block 20 sits on the second row with cyan blocks 19 and 21 beside it. Block 11,
		// below 19, is cyan too. Cyan block 0 touches no infected block.
		Tags = "oooooooo ooycicyy ooycyyyo cooooooo";
		Run("frames 40");
		// Clicking the infected block 20 at (450, 230) or the cut-off block 0 at (50, 430) is not
		// a move and plays the error sound.
		foreach (string miss in new[] { "click 450 230", "click 50 430" }) {
			audio.lastOneShot = null;
			Run(miss);
			Assert.Equal("error", audio.lastOneShot.name);
		}
		audio.lastOneShot = null;
		// Clicking block 19 infects 19, 21 and 11. Three blocks at 100 give 300 with no combo, the
		// bites go from 3 to 2, and no sound is played.
		Run("click 350 230", "frames 5");
		Assert.True(Explosions() > 0);
		string shown = Run("frames 55", "screen");
		Assert.Null(audio.lastOneShot);
		Assert.Equal("oooooooo ooyiiiyy ooyiyyyo cooooooo", Tags);
		Assert.Equal("2", Label(shown, 652));
		Assert.Equal("300", Label(shown, 192));
		Assert.Equal("1", Label(shown, 64));
		SpriteManager sheet = Find<SpriteManager>("SpriteManager");
		// After infection, the last sprite on block 21 starts 128 pixels into a 1024-wide sheet.
		Assert.Equal(128f / 1024f, sheet.sprites.Last(s => s.client == Block(21)).lowerLeftUV.x);
		// The yellow blocks connected to block 18 are 18, 22, 23, 10, 12, 13 and 14, seven in all.
		// Seven falls in the five-to-nine band, so 7 x 200 = 1400, the score becomes 300 + 1400 =
		// 1700, and DOUBLE shows. The popup and the explosions are gone 60 frames later.
		Run("click 250 230", "frames 150");
		Assert.Equal("oooooooo ooiiiiii ooiiiiio cooooooo", Tags);
		shown = Run("screen");
		Assert.Equal("1", Label(shown, 652));
		Assert.Equal("1700", Label(shown, 192));
		Assert.Contains("shows DOUBLE(Clone)", shown);
		shown = Run("frames 60", "screen");
		Assert.DoesNotContain("DOUBLE", shown);
		Assert.Equal(0, Explosions());
	}

	[Fact]
	public void InfektableMeansAnInfektedNeighbourWithoutWrappingAtTheEdges()
	{
		Seed(1);
		Start(6);
		Run("frames 125");
		_MainGame game = Find<_MainGame>("gameContainer");
		// The infected blocks are 24 (top left) and 7 (bottom right); blocks 6, 15, 16 and 25 are
		// their neighbours. Blocks 8 and 23 are one index away but on another row, and blocks 0
		// and 31 are at the far end of the same row, so neither case wraps.
		Tags = "iooooooo oooooooo oooooooo oooooooi";
		foreach (int index in new[] { 6, 15, 16, 25 })
			Assert.True(game.checkInfektable(index), "block " + index);
		foreach (int index in new[] { 0, 8, 23, 31 })
			Assert.False(game.checkInfektable(index), "block " + index);
	}

	[Fact]
	public void BoardSizeColoursBitesAndStartFollowTheLevelBand()
	{
		// Each entry is: level, columns, rows, maxRand, bites, and the index of the starting
		// infected block. For example, level 250 gets a 30 x 15 board with 36 bites and starts at
		// block 0.
		int[][] bands = {
			new[] { 9, 8, 4, 4, 3, 20 }, new[] { 10, 10, 5, 4, 4, 25 }, new[] { 20, 10, 5, 5, 6, 25 },
			new[] { 35, 12, 6, 5, 7, 42 }, new[] { 50, 12, 6, 6, 9, 42 }, new[] { 70, 14, 7, 6, 10, 49 },
			new[] { 90, 14, 7, 7, 13, 49 }, new[] { 115, 16, 8, 7, 14, 56 }, new[] { 140, 16, 8, 8, 16, 56 },
			new[] { 170, 18, 9, 8, 18, 80 }, new[] { 200, 20, 10, 8, 21, 110 }, new[] { 250, 30, 15, 8, 36, 0 },
		};
		foreach (int[] band in bands) {
			Seed(band[0]);
			Start(6);
			Run("frames 125");
			_MainGame game = Find<_MainGame>("gameContainer");
			Assert.Equal(band.Skip(1).Take(4), new[] { game.X_blocks, game.Y_blocks, game.maxRand, game.bitesAmount });
			Assert.Equal(band[1] * band[2], Engine.objects.Count(o => o.name.StartsWith("block_")));
			// infektedBlock is the sprite whose client is the starting block.
			Assert.StartsWith("block_" + band[5] + "_", game.infektedBlock.client.name);
			Assert.Equal("infekted", game.infektedBlock.client.tag);
		}
	}

	[Fact]
	public void ChainsOfFiveToNinePayDoubleAndOfTenOrMoreTriple()
	{
		// The path runs right from 21 to 23, down through 15 to 7, and left to 2. Any first n
		// blocks of it therefore form one cyan chain touching block 20, and the click at (550,
		// 230) hits block 21.
		int[] path = { 21, 22, 23, 15, 7, 6, 5, 4, 3, 2 };
		foreach (int length in new[] { 4, 5, 9, 10 }) {
			Seed(1);
			Start(6);
			Run("frames 125");
			char[] cells = Enumerable.Repeat('o', 32).ToArray();
			cells[20] = 'i';
			foreach (int index in path.Take(length))
				cells[index] = 'c';
			Tags = string.Join(" ", Enumerable.Range(0, 4).Select(r => new string(cells, (3 - r) * 8, 8)));
			Run("frames 40", "click 550 230");
			string popups = "";
			// The popups do not last, so each of the 400 frames is checked, and each name is noted
			// once.
			for (int frame = 0; frame < 400; frame++) {
				Run("frames 1");
				foreach (string popup in new[] { "DOUBLE", "TRIPLE" })
					if (GameObject.Find(popup + "(Clone)") != null && !popups.Contains(popup))
						popups += popup;
			}
			// 4 blocks pay 400; 5 pay 1000 with DOUBLE; 9 pay 1800; 10 pay 3000 with TRIPLE.
			int bonus = length >= 10 ? 200 : length >= 5 ? 100 : 0;
			Assert.Equal("" + length * (100 + bonus), Label(Run("screen"), 192));
			Assert.Equal(bonus == 200 ? "TRIPLE" : bonus == 100 ? "DOUBLE" : "", popups);
			Assert.Null(GameObject.Find(popups + "(Clone)"));
		}
	}

	[Fact]
	public void LevelNumberBackdropIconAndPointerHintShowThenGo()
	{
		Seed(1);
		Start(6);
		GUIStyleState text = Find<script_loadingScene>("loadingScene").loadingSkin.label.normal;
		Renderer back = Find<Renderer>("loadBack");
		string shown = Run("frames 1", "screen");
		// The loading label's width grows with the digits: 16 for "1" here and 24 for "10" below.
		Assert.Contains("gui label (400, 96, 16 x 22) \"1\"", shown);
		Assert.DoesNotContain("unlockIcon", shown);
		Assert.DoesNotContain("pointer", shown);
		// By frame 60 the label text is partly faded and the pointer hint shows. By frame 160 the
		// label is gone and loadBack is fading.
		shown = Run("frames 59", "screen");
		Assert.InRange(text.textColor.a, 0.1f, 0.9f);
		Assert.Contains("shows pointer", shown);
		shown = Run("frames 100", "screen");
		Assert.DoesNotContain("gui label (400, 96", shown);
		Assert.InRange(back.material.color.a, 0.1f, 0.9f);
		Tags = "oooooooo ooooicoo oooooooo oooooooo";
		Assert.Equal("on", PlayerPrefs.GetString("pointers"));
		// The first move switches pointers from "on" to "used" and removes the hint. 150 frames
		// later loadBack is parked at x -1000 and no longer drawn.
		shown = Run("click 550 230", "frames 1", "screen");
		Assert.Equal("used", PlayerPrefs.GetString("pointers"));
		Assert.DoesNotContain("pointer", shown);
		shown = Run("frames 150", "screen");
		Assert.Equal(-1000f, back.transform.position.x);
		Assert.DoesNotContain("loadBack", shown);

		// The same file is still in use, so pointers reads "used" and there is no pointerSpawner.
		// At level 10 the moreBlocks icon shows at full alpha, switches moreBlocks_10 off, and is
		// gone 80 frames later.
		Seed(10, "level_2", "2 0 0 999", "moreBlocks_10", "on");
		Start(6);
		shown = Run("frames 1", "screen");
		Assert.Contains("gui label (400, 96, 24 x 22) \"10\"", shown);
		Assert.Contains("shows unlockIcon [moreBlocks] alpha 1.00", shown);
		Assert.Equal("off", PlayerPrefs.GetString("moreBlocks_10"));
		Assert.Null(GameObject.Find("pointerSpawner"));
		Assert.DoesNotContain("unlockIcon", Run("frames 80", "screen"));
	}

	[Fact]
	public void UnlockIconsShowOnceAndOnlyAtTheirLevel()
	{
		// Pairs of level and preference key; the icon's name is the key up to its underscore. Each
		// icon shows at its level and turns its key off, so the second start of that level shows
		// nothing.
		string[] unlocks = { "20", "newCharacter01", "50", "newCharacter02", "90", "newCharacter03", "140", "newCharacter04", "35", "moreBlocks_35" };
		for (int i = 0; i < unlocks.Length; i += 2) {
			Seed(int.Parse(unlocks[i]), unlocks[i + 1], "on");
			Start(6);
			Assert.Contains("shows unlockIcon [" + unlocks[i + 1].Split('_')[0] + "]", Run("frames 1", "screen"));
			Assert.Equal("off", PlayerPrefs.GetString(unlocks[i + 1]));
			Start(6);
			Assert.DoesNotContain("unlockIcon", Run("frames 1", "screen"));
		}
		// Level 21 is neither 20 nor 10, so no icon shows and both keys stay on.
		Seed(21, "newCharacter01", "on", "moreBlocks_10", "on");
		Start(6);
		Assert.DoesNotContain("unlockIcon", Run("frames 1", "screen"));
		Assert.Equal("on on", PlayerPrefs.GetString("newCharacter01") + " " + PlayerPrefs.GetString("moreBlocks_10"));
	}
}
