/*
 * Covers the scenes outside the main game and level select: the demo game (scene 1), the intro and
 * the older menu (scenes 0 and 3), and the prototype game (scene 7). It checks how the screen is
 * fitted and the camera sized, the animated scenery, the records the demo seeds, and the demo's
 * fixed level order. It also checks the prototype's move and time counters, its loss that locks
 * the board, and its sliding menus. Boards are set by retagging block objects, and printed output
 * is matched for sprites, labels and scene loads.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class OtherScenesTests : HostTest
{
	static void Board(string tag)
	{
		// ToList takes a snapshot of the block objects before retagging them all.
		foreach (GameObject go in Engine.objects.Where(g => g.name.StartsWith("block_")).ToList())
			go.tag = tag;
	}

	static int Count(string text, string line)
	{
		// Regex.Escape keeps the dots in file names literal, so this counts exact occurrences of
		// line.
		return Regex.Matches(text, Regex.Escape(line)).Count;
	}

	[Fact]
	public void DressingFitsTheScreenAnimatesWalksFadesAndTheCursorFollowsTheMouse()
	{
		Start(1);
		PlayerPrefs.SetInt("level", 1);
		Run("frames 57");
		Transform background = GameObject.Find("background").transform;
		// The background is scaled to the 800 x 480 screen.
		Assert.Equal(new Vector3(800f, 480f, 1f), background.localScale);
		Renderer zombie = Find<Renderer>("zombie");
		Assert.Equal(1.425f, zombie.transform.position.x, 4);
		// At frame 57 the zombie's texture offset and scale are in sixteenths of its sheet.
		Assert.Equal(new Vector2(1f / 16f, 0.8125f), zombie.material.mainTextureOffset);
		Assert.Equal(new Vector2(1f / 16f, 1f / 16f), zombie.material.mainTextureScale);
		Renderer board = Find<Renderer>("fadeInBoard");
		Assert.InRange(board.material.color.a, 0.0001f, 0.99f);
		// animSpriteManager holds a single sprite, for animatedBackground. Its UV x is 0.4 at
		// frame 150 and back to 0 at frame 330.
		Sprite moving = Find<LinkedSpriteManager>("animSpriteManager").sprites.Single();
		Assert.Same(GameObject.Find("animatedBackground"), moving.client);
		Run("frames 93");
		Assert.Equal(0.4f, moving.lowerLeftUV.x, 4);
		Assert.Equal(0f, board.material.color.a);
		Run("frames 180");
		Assert.Equal(0f, moving.lowerLeftUV.x, 4);

		Screen.showCursor = true;
		Start(0);
		Run("click 200 120");
		// The click at (200, 120) gives 200 / 800 = 0.25 and 1 - 120 / 480 = 0.75, so y is
		// measured up from the bottom. The system cursor is hidden, and the camera size is 240,
		// half the screen height.
		Assert.Equal(new Vector3(0.25f, 0.75f, -10f), GameObject.Find("fingerCursor").transform.position);
		Assert.False(Screen.showCursor);
		Assert.Equal(240f, Camera.main.orthographicSize);
	}

	[Fact]
	public void NarrowScreensGetCameraSize270AndAt480TheBackgroundKeepsItsScale()
	{
		// A 480 pixel wide screen gives camera size 270, and the demo leaves the background at
		// scale one.
		Screen.width = 480;
		Start(0);
		Run("frames 1");
		Assert.Equal(270f, Camera.main.orthographicSize);
		Start(1);
		PlayerPrefs.SetInt("level", 1);
		Run("frames 1");
		Assert.Equal(Vector3.one, GameObject.Find("background").transform.localScale);
	}

	[Fact]
	public void DemoSeedsItsRecordsAndAWinStepsOnWithTheStarsOfThePlayedRecordThenQuitLoadsIndex3()
	{
		Start(1);
		PlayerPrefs.SetInt("level", 1);
		PlayerPrefs.SetString("level_1", "1 3 5000 4");
		// The demo overwrites the preset "1 3 5000 4" with the unplayed record and seeds level_81,
		// but not level_76.
		Run("frames 200");
		Assert.Equal("1 0 0 999", PlayerPrefs.GetString("level_1"));
		Assert.Equal("81 0 0 999", PlayerPrefs.GetString("level_81"));
		Assert.False(PlayerPrefs.HasKey("level_76"));
		Board("infekted");
		// Only block 21 is left cyan. The click at (550, 230) infects it and wins: the level
		// becomes 2 and all three heads are lit. Quit at (60, 430) then loads scene 3.
		GameObject.Find("block_21_5_2").tag = "cyan";
		Run("click 550 230", "frames 400");
		Assert.Equal(2, PlayerPrefs.GetInt("level"));
		Assert.StartsWith("1 2 2100 ", PlayerPrefs.GetString("level_1"));
		string shown = Run("screen");
		Assert.Equal(3, Count(shown, "sprite headColor.png"));
		Assert.Equal(0, Count(shown, "sprite headDimm.png"));
		Assert.Contains("load scene 3 menu", Run("click 60 430"));
	}

	[Fact]
	public void DemoWinsFollowTheSequenceAndAReplayAfterAWinStepsBackAlongIt()
	{
		// Each win moves to the next level in the sequence, and 81 wraps to 1. countInfekted is
		// called right after the board is filled. restartLevelHandler(null) sets the played level
		// back, except after 81, where the level stays 1. 61 frames later the demo scene reloads.
		int[] sequence = { 1, 2, 3, 4, 5, 10, 15, 20, 22, 24, 25, 40, 55, 75, 77, 78, 79, 80, 81, 1 };
		for (int n = 0; n + 1 < sequence.Length; n++) {
			Start(1);
			PlayerPrefs.SetInt("level", sequence[n]);
			Run("frames 170");
			_MainGame_DEMO game = Find<_MainGame_DEMO>("gameContainer");
			Board("infekted");
			game.countInfekted();
			Assert.DoesNotContain("exception", Run("frames 320"));
			Assert.Equal(sequence[n + 1], PlayerPrefs.GetInt("level"));
			game.restartLevelHandler(null);
			Assert.Equal(sequence[n] == 81 ? 1 : sequence[n], PlayerPrefs.GetInt("level"));
			Assert.Contains("load scene 1 infekted_demo", Run("frames 61"));
		}
	}

	[Fact]
	public void PrototypeCountsMovesAndTimeInfectsByClickAndALossLocksTheBoardSlidesTheLostMenuInAndRevengePrints()
	{
		Start(7);
		Run("frames 1");
		OLD_MainGame game = Find<OLD_MainGame>("gameContainer");
		Board("red");
		// The names put 20 blocks in a row, since 89 = 4 x 20 + 9. On row 4, block 89 is infected,
		// 90 and 91 are cyan and 92 is yellow, in a red board.
		GameObject.Find("block_89_9_4").tag = "infekted";
		GameObject.Find("block_90_10_4").tag = "cyan";
		GameObject.Find("block_91_11_4").tag = "cyan";
		GameObject.Find("block_92_12_4").tag = "yellow";
		string hud = Run("frames 130", "screen");
		// There are 21 moves at the start, and TIME reads 1 after 130 frames.
		Assert.Contains("\"VIRUS:21\"", hud);
		Assert.Contains("\"TIME:1\"", hud);
		// This move infects cyan block 91 and leaves block 70 red, and one move is spent.
		Run("click 420 300", "frames 60");
		Assert.Equal("infekted", GameObject.Find("block_91_11_4").tag);
		Assert.Equal("red", GameObject.Find("block_70_10_3").tag);
		Assert.Contains("\"VIRUS:20\"", Run("screen"));
		game.virusMoves = 1;
		// Spending the last move without filling the board loses. The counter disappears, and the
		// lost menus slide to the checked positions.
		Run("click 500 300", "frames 150");
		Assert.Equal(0, game.virusMoves);
		Assert.DoesNotContain("VIRUS", Run("screen"));
		Assert.Equal(new Vector3(255f, -50f, -20f), game.youLost.transform.position);
		Assert.Equal(new Vector3(230f, -120f, -20f), game.revenge.transform.position);
		Assert.Equal(new Vector3(65f, -275f, -20f), game.quitRevenge.transform.position);
		// After the loss, a click leaves block 93 red, and the revenge button prints its message.
		Run("click 540 300", "frames 60");
		Assert.Equal("red", GameObject.Find("block_93_13_4").tag);
		Assert.Contains("you cliked the button that's inside javascript", Run("click 630 360"));
	}

	[Theory]
	[InlineData("infekted", "block_90_10_4", "cyan")]
	[InlineData("cyan", "block_89_9_4", "infekted")]
	public void PrototypeFilledByTheLastMoveIsAWinWithoutTheLostMenu(string board, string block, string tag)
	{
		Start(7);
		Run("frames 130");
		OLD_MainGame game = Find<OLD_MainGame>("gameContainer");
		Board(board);
		GameObject.Find(block).tag = tag;
		game.virusMoves = 1;
		Run("click 420 300", "frames 600");
		// In both cases the last move fills the board. That counts as a win: youLost stays at y
		// 1000 and the fader's alpha is 0.
		Assert.All(Engine.objects.Where(o => o.name.StartsWith("block_")), b => Assert.Equal("infekted", b.tag));
		Assert.Equal(0, game.virusMoves);
		Assert.DoesNotContain("VIRUS", Run("screen"));
		Assert.Equal(1000f, game.youLost.transform.position.y);
		Assert.Equal(0f, game.fader.GetComponent<Renderer>().material.color.a);
	}

	[Fact]
	public void OlderMenusPlayTheirIntroAndLoadTheirScenesAndThePrototypeMenusSlide()
	{
		Start(3);
		PlayerPrefs.SetInt("level", 1);
		Run("frames 30");
		Renderer studio = Find<Renderer>("studioLogo"), back = Find<Renderer>("back");
		// Older menu: at frame 30 the studio logo is fading and the back is hidden. At frame 190
		// the logo is gone, and at frame 330 the back is at full alpha with the menu items in
		// place.
		Assert.InRange(studio.material.color.a, 0.5f, 0.99f);
		Assert.Equal(0f, back.material.color.a);
		Run("frames 160");
		Assert.Equal(0f, studio.material.color.a);
		Run("frames 140");
		Assert.Equal(1f, back.material.color.a);
		Assert.Equal(new Vector3(145f, -40f, 0f), GameObject.Find("logo").transform.position);
		Assert.Equal(new Vector3(170f, -75f, 0f), GameObject.Find("play").transform.position);
		Assert.Equal(new Vector3(65f, -275f, 0f), GameObject.Find("quit").transform.position);
		Assert.Contains("load scene 2 startMenu", Run("click 400 315"));
		Start(3);
		// A touch right after the scene starts loads the demo.
		Assert.Contains("load scene 1 infekted_demo", Run("touch 10 10"));

		Start(7);
		// Prototype menus: the revenge sprite is absent at frame 5 and present at frame 130.
		// "hello there" starts at x 800 and moves to x 10 after the click at (125, 47). After the
		// click at (125, 157), "Click Me!" sits at y 20 and "hello there" is back at x 800.
		Assert.DoesNotContain("sprite revenge_NORMAL.png", Run("frames 5", "screen"));
		string shown = Run("frames 125", "screen");
		Assert.Contains("sprite revenge_NORMAL.png (128, 5, 256 x 128)", shown);
		Assert.Contains("gui button (800, 75, 96 x 200) \"hello there\"", shown);
		Assert.Equal(new Vector3(145f, -40f, 25f), GameObject.Find("logo").transform.position);
		shown = Run("click 125 47", "frames 70", "screen");
		Assert.Contains("gui button (75, 130, 100 x 55) \"Click Me!\"", shown);
		Assert.Contains("gui button (10, 75, 96 x 200) \"hello there\"", shown);
		shown = Run("click 125 157", "frames 70", "screen");
		Assert.Contains("gui button (75, 20, 100 x 55) \"Click Me!\"", shown);
		Assert.Contains("gui button (800, 75, 96 x 200) \"hello there\"", shown);
	}
}
