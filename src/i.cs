/*
 * Runs a tutorial level of a grid infection puzzle. The player clicks a coloured block next to the
 * infected area, and every region of that colour touching the infection turns infected through
 * staggered flood-fill coroutines, at the cost of one bite. Start creates the UI buttons, waits
 * two seconds, then builds the board and starts the tutorial text. Update handles clicks, pausing,
 * tutorial steps and win/lose checks, using bool triggers paired with float counters that grow a
 * fixed amount each frame. OnGUI draws the bite bar, the result numbers and the web-player
 * buttons. blockBoard is the shared lock that refuses board clicks while fills, menus or tutorial
 * texts are running. Level results go to PlayerPrefs as "level_N" strings holding four
 * space-separated fields: level, bites, points, time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
[RequireComponent(typeof(AudioSource))]
public class i : MonoBehaviour
{
	public GameObject objectPrefab;
	public GameObject infektablePrefab;
	private bool tutShow = true;
	private GameObject tut1;
	private GameObject tut2;
	private GameObject tut3;
	private GameObject tut4;
	public Texture2D step1;
	public Texture2D step2;
	public Texture2D step3;
	public Texture2D step4;
	public Texture2D step5;
	public Texture2D step6;
	public GameObject tutTexts;
	private int tutStep;
	public Sprite infektedBlock;
	public Sprite selectedBlock;
	/// <summary>
	/// Holds the board in row-major order, so index = row * X_blocks + col. drawBoard fills it, and
	/// checkInfektable and floodFill rely on this layout when they step by ±1 for columns and
	/// ±X_blocks for rows.
	/// </summary>
	public UnityScript.Lang.Array blocks = new UnityScript.Lang.Array();
	/// <summary>
	/// levels() overwrites these inspector values with 10 and 5, so the board has 50 blocks.
	/// totalBlocks and the neighbour arithmetic use these values.
	/// </summary>
	public int X_blocks = 20;
	public int Y_blocks = 10;
	/// <summary>
	/// Random.Range with ints excludes the upper bound. With maxRand set to 4 by levels(), each
	/// block rolls 1, 2 or 3: infekted, cyan or yellow. Some blocks can therefore start infected
	/// besides infektStart.
	/// </summary>
	public int minRand = 1;
	public int maxRand = 6;
	/// <summary>
	/// Bites are the moves left. updateScore spends one per click and stops at zero. A count of
	/// zero with the board not fully infected is the losing state.
	/// </summary>
	public int bitesAmount = 21;
	/// <summary>
	/// Whole seconds of play. updateTimer rebuilds it each frame from offsetTime and pausedTime, so
	/// time spent paused is left out.
	/// </summary>
	public int gameTimer;
	/// <summary>
	/// Delay in seconds between flood-fill steps. It also spaces out the extra fills that
	/// collectInfektable starts, so it sets how fast infection visibly spreads.
	/// </summary>
	public float wait = 0.2f;
	public Transform explosion40;
	public Transform explosion70;
	public Transform explosion100;
	public Transform doblePoints;
	public Transform triplePoints;
	public Texture2D biteBarBack;
	public Texture2D biteBarFull;
	public Texture2D biteBarHalf;
	public Texture2D biteBarQuarter;
	public Font smallFont;
	public Font normalFont;
	public Font bigFont;
	private Transform explosion;
	public GUISkin guiSkin;
	public GUISkin pauseSkin;
	public GUISkin webSkin;
	public GameObject fader;
	public GameObject instructions;
	public string MENUS;
	public UIToolkit UIButtons;
	public UIToolkit UIText;
	private string YOULOST = " ---------------------- ";
	private UIButton youLostImage;
	private UIButton revengeBtn;
	private UIButton quitBtn;
	private string YOUWIN = " ---------------------- ";
	private UIButton youWinImage;
	private UIButton restartLevelWinBtn;
	private UIButton nextLevelBtn;
	private UIToggleButton headStar1;
	private UIToggleButton headStar2;
	private UIToggleButton headStar3;
	private UIButton score;
	private UIButton best;
	private string PAUSED = " ---------------------- ";
	private UIButton pausedImage;
	private UIButton keepInfektingBtn;
	private UIButton restartLevelPausedBtn;
	/// <summary>
	/// Screen.width / 800, the factor applied to every button and to the bite bar. For example, a
	/// 1024-pixel-wide screen gives 1.28.
	/// </summary>
	private float buttonScale;
	private float _screenWidth;
	private float _screenRatio;
	/// <summary>
	/// Board index of the block forced to infected when the board is drawn. levels() sets 25, which
	/// on a 10-wide board is column 5, row 2.
	/// </summary>
	private int infektStart;
	/// <summary>
	/// Pixel width of one square block, 800 / X_blocks. It is 80 for the 10-wide board, and infekt
	/// picks the explosion size from it.
	/// </summary>
	private int blockSize;
	private int amount;
	private GameObject currentBlock;
	private RaycastHit hit;
	private SpriteManager spm;
	/// <summary>
	/// Set while the win or lose menu is up. pauseMenu returns early while it is set, so pausing
	/// cannot stack a second menu on top.
	/// </summary>
	private bool aMenuIsShown;
	/// <summary>
	/// Refreshed by countInfekted after every infection. Update and checkWinLoseState compare its
	/// length to totalBlocks to detect a full board.
	/// </summary>
	private UnityScript.Lang.Array totalInfekted = new UnityScript.Lang.Array();
	/// <summary>
	/// While true, board clicks are ignored, and a click instead advances the tutorial text if one
	/// is shown. Start, menus, the tutorial and running fills set it. collectInfektable and the
	/// Points() window clear it.
	/// </summary>
	private bool blockBoard;
	/// <summary>
	/// A lock window restarted by every infection. Points() keeps the board locked until about 3
	/// units at 0.1 per frame pass with no new infection.
	/// </summary>
	private bool blBordTrigger;
	private float blBoardTimer;
	private float blBordWaitTime = 3;
	/// <summary>
	/// Blocks of the clicked colour that already touched the infection when the click was made.
	/// collectInfektable starts an extra fill from each one.
	/// </summary>
	private UnityScript.Lang.Array dangerBlock = new UnityScript.Lang.Array();
	private UnityScript.Lang.Array explosionsContainer = new UnityScript.Lang.Array();
	private bool playing;
	private float offsetTime;
	private float pausedTime;
	private bool showGui;
	/// <summary>
	/// Starts true and is cleared only by the inPauseTrigger countdown in Update. While true, the
	/// pause key is ignored and checkWinLoseState does nothing.
	/// </summary>
	private bool inPause = true;
	private bool inPauseTrigger;
	private float inPauseTimer;
	private bool resumePaTrigger;
	private float resumePaTimer;
	private bool resumePause;
	private int totalBlocks;
	/// <summary>
	/// Blocks infected since the last click. Its length decides the double (5–9) and triple (10 or
	/// more) bonus in Points(). A click clears it, and so does a bonus payout.
	/// </summary>
	private UnityScript.Lang.Array scoreCount = new UnityScript.Lang.Array();
	/// <summary>
	/// Arms the double bonus. The triple branch needs it to be false, which only happens after the
	/// double branch has started, so a triple is only reached by passing through 5–9 on an earlier
	/// frame.
	/// </summary>
	private bool scoreTrigger = true;
	private float scoreTimer;
	private float scoreWaitTime = 3;
	private int scoreMult;
	private int totalScore;
	private int bonusPoints;
	/// <summary>
	/// Makes BonusPointsHandler add its bonus at most once per scene load.
	/// </summary>
	private bool calcPoints = true;
	private bool nextLvlTrigger;
	private float nextLvlTimer;
	private bool gameOver;
	private bool gameWon;
	private bool gameLost;
	private string lvlStat;
	private string[] lvlStatSplit;
	private int bites;
	private int points;
	private int gTime;
	private bool newBites;
	private bool newPoints;
	private bool newGameTime;
	/// <summary>
	/// Set on a win. SaveLevel writes nothing unless it is set, and clears it afterwards, so
	/// results are saved once.
	/// </summary>
	private bool checkScores;
	private int thisLvlPoints;
	private int thisLvlBites;
	private int thisLvlTime;
	private bool blockBoardTrigger = true;
	private float blockBoardTimer;
	/// <summary>
	/// displayTimer grows 0.1 per OnGUI call while this is true. The result numbers and web buttons
	/// appear only once it passes 20. DisplayOff stops and resets this.
	/// </summary>
	private bool displayTrigger = true;
	private float displayTimer;
	private bool headStarsFade;
	private float headStarAlpha = 1;
	private int pointsCount;
	private int bitesCount;
	private int timeCount;
	private int totalPoints;
	private string levelStats;
	private float bitesPercent;
	private float startBites;
	private float currentBites;
	/// <summary>
	/// Blink counters for the low-bites bar. Each counts down 0.1 per OnGUI call from 5. The bar
	/// hides once the first reaches zero and reappears when the second does.
	/// </summary>
	private float biteBarOffTimer = 5;
	private float biteBarOnTimer = 5;
	private bool biteBarTrigger = true;
	/// <summary>
	/// Latches so the Update path calls checkWinLoseState only once. zeroBitesTimer is the
	/// countdown before that call, and infekt resets it.
	/// </summary>
	private bool zeroBites;
	private float zeroBitesTimer;
	private bool displayBonus;
	private float displayBonusTimer;
	private bool bonusDoubleOn;
	private bool bonusTripleOn;
	/// <summary>
	/// Target game time in seconds for the time part of the bonus and the time star. Start raises
	/// it by level tier.
	/// </summary>
	private int timeForBonus = 15;
	private bool onWebPlayer;
	public AudioClip bite;
	public GameObject clipBite;
	public AudioClip clipTalk;
	public AudioClip clipTalk2;
	public AudioClip error;
	public GameObject clipWin;
	public GameObject clipLose;
	public AudioClip clipMusic;
	/// <summary>
	/// Shared by two things. It guards the one-time win or lose sound, and while it is true
	/// ControlSound fades the music out and then clears it.
	/// </summary>
	private bool soundTrigger;
	/// <summary>
	/// Level number used for the bonus-time tiers and the first star lookup.
	/// </summary>
	private int ppLevel;
	private Transform xform;
	public Texture aTexture;

	/// <summary>
	/// Sets up the scene in a fixed order. It scales and builds the UIToolkit buttons, hides the
	/// instructions panel, picks fonts and shows the stored stars, all in the first frame. It then
	/// sets blockBoard and waits two seconds, so Update cannot act on clicks before drawBoard fills
	/// blocks and spm. After the wait it starts the inPause countdown, fades the stars, opens
	/// tutorial step 1 and draws the board.
	/// </summary>
	public virtual IEnumerator Start()
	{
		setButtonsScale();
		ppLevel = PlayerPrefs.GetInt("level");
		// The stored level is read but then replaced by 1. As a result, none of the tiers below
		// match and timeForBonus stays 15 here.
		ppLevel = 1;
		tutBlocks();
		iTween.MoveTo(instructions, iTween.Hash(
			"delay", 0,
			"y", 700,
			"time", 0.01f));
		levels();
		// Kept as the full bite count. OnGUI divides the remaining bites by it to size the bar, so
		// it must be taken after levels() has set bitesAmount.
		startBites = bitesAmount;
		if (ppLevel >= 50 && ppLevel < 69)
		{
			timeForBonus = 20;
		}
		if (ppLevel >= 70 && ppLevel < 89)
		{
			timeForBonus = 25;
		}
		if (ppLevel >= 90 && ppLevel < 139)
		{
			timeForBonus = 30;
		}
		if (ppLevel >= 140 && ppLevel < 169)
		{
			timeForBonus = 50;
		}
		if (ppLevel >= 170 && ppLevel < 199)
		{
			timeForBonus = 60;
		}
		if (ppLevel >= 200 && ppLevel < 250)
		{
			timeForBonus = 80;
		}
		if (ppLevel >= 250)
		{
			timeForBonus = 250;
		}
		totalBlocks = X_blocks * Y_blocks;
		// A width above 800 gets the big font and exactly 800 gets the normal font. The second
		// test then overrides with the small font for anything below 800.
		if (Screen.width > 800)
		{
			guiSkin.font = bigFont;
			pauseSkin.font = bigFont;
			webSkin.font = bigFont;
		}
		else
		{
			guiSkin.font = normalFont;
			pauseSkin.font = normalFont;
			webSkin.font = normalFont;
		}
		if (Screen.width < 800)
		{
			guiSkin.font = smallFont;
			pauseSkin.font = smallFont;
			webSkin.font = smallFont;
		}
		revengeBtn = UIButton.create(UIButtons, "revenge_NORMAL.png", "revenge_CLICK.png", 0, 0, 5);
		revengeBtn.positionFromTopLeft(-5f, 0);
		revengeBtn.normalTouchOffsets = new UIEdgeOffsets((int)(-revengeBtn.height * 0.2f));
		revengeBtn.onTouchUpInside += revengeHandler;
		revengeBtn.scale = new Vector3(buttonScale, buttonScale, revengeBtn.scale.z);
		youLostImage = UIButton.create(UIButtons, "youlost.png", "youlost.png", 0, 0, -10);
		youLostImage.positionFromTopLeft(5f, 0);
		youLostImage.normalTouchOffsets = new UIEdgeOffsets(-200);
		youLostImage.scale = new Vector3(buttonScale, buttonScale, youLostImage.scale.z);
		keepInfektingBtn = UIButton.create(UIButtons, "KeepInfekting_NORMAL.png", "KeepInfekting_CLICK.png", 0, 0, 5);
		keepInfektingBtn.positionFromTopLeft(0, -5f);
		keepInfektingBtn.onTouchUpInside += keepInfektingHandler;
		keepInfektingBtn.scale = new Vector3(buttonScale, buttonScale, keepInfektingBtn.scale.z);
		restartLevelPausedBtn = UIButton.create(UIButtons, "RestartLevel_NORMAL.png", "RestartLevel_CLICK.png", 0, 0, 2);
		restartLevelPausedBtn.positionFromTopLeft(0, 5f);
		restartLevelPausedBtn.onTouchUpInside += restartLevelHandler;
		restartLevelPausedBtn.scale = new Vector3(buttonScale, buttonScale, restartLevelPausedBtn.scale.z);
		pausedImage = UIButton.create(UIButtons, "paused.png", "paused.png", 0, 0, 0);
		pausedImage.positionFromTopLeft(5f, 0);
		pausedImage.scale = new Vector3(buttonScale, buttonScale, pausedImage.scale.z);
		score = UIButton.create(UIButtons, "scoreLabels_02.png", "scoreLabels_02.png", 0, 0, 0);
		score.positionFromTopLeft(5f, 0);
		score.normalTouchOffsets = new UIEdgeOffsets(-200);
		score.scale = new Vector3(buttonScale, buttonScale, score.scale.z);
		restartLevelWinBtn = UIButton.create(UIButtons, "restart_NORMAL.png", "restart_CLICK.png", 0, 0, 2);
		restartLevelWinBtn.positionFromTopLeft(0, -5f);
		restartLevelWinBtn.onTouchUpInside += restartLevelHandler;
		restartLevelWinBtn.scale = new Vector3(buttonScale, buttonScale, restartLevelWinBtn.scale.z);
		nextLevelBtn = UIButton.create(UIButtons, "nextLevel_NORMAL.png", "nextLevel_CLICK.png", 0, 0, 2);
		nextLevelBtn.positionFromTopLeft(0, 5f);
		nextLevelBtn.onTouchUpInside += nextLevelHandler;
		nextLevelBtn.scale = new Vector3(buttonScale, buttonScale, nextLevelBtn.scale.z);
		best = UIButton.create(UIButtons, "scoreLabels_best_01.png", "scoreLabels_best_01.png", 0, 0, 0);
		best.positionFromTopLeft(5f, 0);
		best.normalTouchOffsets = new UIEdgeOffsets(-200);
		best.scale = new Vector3(buttonScale, buttonScale, best.scale.z);
		headStar1 = UIToggleButton.create("headDimm.png", "headColor.png", "headDimm.png", 0, 0);
		headStar1.positionFromTopLeft(5f, 0);
		headStar1.normalTouchOffsets = new UIEdgeOffsets(-200);
		headStar1.selected = false;
		headStar1.scale = new Vector3(buttonScale, buttonScale, headStar1.scale.z);
		headStar2 = UIToggleButton.create("headDimm.png", "headColor.png", "headDimm.png", 0, 0);
		headStar2.positionFromTopLeft(5f, 0);
		headStar2.selected = false;
		headStar2.normalTouchOffsets = new UIEdgeOffsets(-200);
		headStar2.scale = new Vector3(buttonScale, buttonScale, headStar2.scale.z);
		headStar3 = UIToggleButton.create("headDimm.png", "headColor.png", "headDimm.png", 0, 0);
		headStar3.positionFromTopLeft(5f, 0);
		headStar3.normalTouchOffsets = new UIEdgeOffsets(-200);
		headStar3.selected = false;
		headStar3.scale = new Vector3(buttonScale, buttonScale, headStar3.scale.z);
		youWinImage = UIButton.create(UIButtons, "won_sd_NORMAL.png", "won_sd_NORMAL.png", 0, 0, 10);
		youWinImage.positionFromTopLeft(5f, 0);
		youWinImage.scale = new Vector3(buttonScale, buttonScale, youWinImage.scale.z);
		quitBtn = UIButton.create("quit_sd_NORMAL.png", "quit_sd_CLICK.png", 0, 0);
		quitBtn.positionFromTopLeft(5f, 0);
		quitBtn.normalTouchOffsets = new UIEdgeOffsets(-20);
		quitBtn.onTouchUpInside += quitHandler;
		quitBtn.scale = new Vector3(buttonScale / 1.5f, buttonScale / 1.5f, quitBtn.scale.z);
		revengeBtn.hoveredUVframe = UI.firstToolkit.uvRectForFilename("revenge_OVER.png");
		keepInfektingBtn.hoveredUVframe = UI.firstToolkit.uvRectForFilename("KeepInfekting_OVER.png");
		restartLevelPausedBtn.hoveredUVframe = UI.firstToolkit.uvRectForFilename("RestartLevel_OVER.png");
		quitBtn.hoveredUVframe = UI.firstToolkit.uvRectForFilename("quit_sd_OVER.png");
		restartLevelWinBtn.hoveredUVframe = UI.firstToolkit.uvRectForFilename("restart_OVER.png");
		nextLevelBtn.hoveredUVframe = UI.firstToolkit.uvRectForFilename("nextLevel_OVER.png");
		// Lights the stars from the saved "level_1" record (or from the current fields past level
		// 200). They are then shrunk to half size, and Update fades them out once headStarsFade is
		// set.
		HeadStarsHandler(ppLevel);
		headStar1.scale = new Vector3(0.5f * buttonScale, 0.5f * buttonScale, headStar1.scale.z);
		headStar2.scale = new Vector3(0.5f * buttonScale, 0.5f * buttonScale, headStar2.scale.z);
		headStar3.scale = new Vector3(0.5f * buttonScale, 0.5f * buttonScale, headStar3.scale.z);
		blockBoard = true;
		yield return new WaitForSeconds(2);
		inPauseTrigger = true;
		headStarsFade = true;
		StartCoroutine(tutStepper(1));
		drawBoard(X_blocks, Y_blocks);
	}

	/// <summary>
	/// Sets this level's fixed layout: a 10 by 5 grid, colours 1 to 3, 5 bites and the starting
	/// infection at index 25. It must run before startBites and totalBlocks are computed in Start.
	/// </summary>
	public virtual void levels()
	{
		X_blocks = 10;
		Y_blocks = 5;
		maxRand = 4;
		bitesAmount = 5;
		infektStart = 25;
	}

	/// <summary>
	/// Merges this run into the saved record of the previous level, keeping more bites, more points
	/// and a lower nonzero time. For example, a stored "3 2 1500 20" against a run of 1 bite, 2000
	/// points and 18 s becomes "3 2 2000 18". thisLvl* are captured first, so OnGUI can show the
	/// run beside the merged best. The new level gets a seed record "N 0 0 999" if it has none.
	/// </summary>
	public virtual void SaveLevel(int level)
	{
		if (checkScores)
		{
			BonusPointsHandler();
			thisLvlPoints = totalScore;
			thisLvlBites = bitesAmount;
			thisLvlTime = gameTimer;
			if (PlayerPrefs.GetInt("level") <= 200 && PlayerPrefs.HasKey("level_" + (level - 1)))
			{
				lvlStat = PlayerPrefs.GetString("level_" + (level - 1));
				lvlStatSplit = lvlStat.Split(' ');
				bites = UnityBuiltins.parseInt(lvlStatSplit[1]);
				points = UnityBuiltins.parseInt(lvlStatSplit[2]);
				gTime = UnityBuiltins.parseInt(lvlStatSplit[3]);
				if (bites > bitesAmount)
				{
					bitesAmount = bites;
				}
				if (points > totalScore)
				{
					totalScore = points;
				}
				if (gTime < gameTimer && gTime != 0)
				{
					gameTimer = gTime;
				}
				PlayerPrefs.SetString("level_" + (level - 1), level - 1 + " " + bitesAmount + " " + totalScore + " " + gameTimer);
			}
			PlayerPrefs.SetInt("level", level);
			if (!PlayerPrefs.HasKey("level_" + level))
			{
				PlayerPrefs.SetString("level_" + level, level + " 0 0 999");
			}
			HeadStarsHandler(level - 1);
			checkScores = false;
		}
	}

	/// <summary>
	/// Takes 800 as the reference width. For example, an 800 / 640 ratio of 1.25 gives a
	/// buttonScale of 0.8.
	/// </summary>
	public virtual void setButtonsScale()
	{
		_screenWidth = Screen.width;
		_screenRatio = 800 / _screenWidth;
		buttonScale = 1 / _screenRatio;
	}

	public virtual void Awake()
	{
		xform = transform;
	}

	/// <summary>
	/// Resumes from pause only after resumePause has been set, which happens about 5 units after
	/// pausing. It slides the pause menu away and unlocks the board. The fade-out calls startTimer
	/// when it ends, so the clock resumes from pausedTime. The inPause countdown restarts, which
	/// rechecks win/lose afterwards, and the music that ControlSound paused plays again.
	/// </summary>
	public virtual void keepInfektingHandler(UIButton sender)
	{
		if (resumePause && !gameOver)
		{
			resumePause = false;
			pausedImage.positionTo(0.5f, new Vector3(245, 1000, 6), Easing.Quintic.easeOut);
			keepInfektingBtn.positionTo(1.5f, new Vector3(-1000, -125, 5), Easing.Quintic.easeOut);
			restartLevelPausedBtn.positionTo(1.5f, new Vector3(Screen.width + restartLevelPausedBtn.width, -175, 2), Easing.Quintic.easeOut);
			quitBtn.positionTo(0.5f, new Vector3(2000, -275, 0), Easing.Quintic.easeIn);
			aMenuIsShown = false;
			blockBoard = false;
			fadefx("fadeout");
			inPauseTrigger = true;
			audio.Play();
		}
	}

	/// <summary>
	/// Slides away whichever menu is up, the pause menu or the win menu, and then reloads the scene
	/// through replayLevel.
	/// </summary>
	public virtual void restartLevelHandler(UIButton sender)
	{
		if (!gameWon)
		{
			pausedImage.positionTo(0.5f, new Vector3(245, 1000, 6), Easing.Quintic.easeOut);
			keepInfektingBtn.positionTo(1.5f, new Vector3(-1000, -125, 5), Easing.Quintic.easeOut);
			restartLevelPausedBtn.positionTo(1.5f, new Vector3(Screen.width + restartLevelPausedBtn.width, -175, 2), Easing.Quintic.easeOut);
		}
		if (gameWon)
		{
			youWinImage.positionTo(0.5f, new Vector3(250, -2000, 10), Easing.Quintic.easeOut);
			score.positionTo(0.5f, new Vector3(100, Screen.height + score.height, 0), Easing.Quintic.easeOut);
			best.positionTo(0.5f, new Vector3(100, 1000, 0), Easing.Quintic.easeOut);
			restartLevelWinBtn.positionTo(1f, new Vector3(-1000, 100, 2), Easing.Quintic.easeOut);
			nextLevelBtn.positionTo(1.2f, new Vector3(Screen.width + nextLevelBtn.width, 160, 2), Easing.Quintic.easeOut);
			headStar1.positionTo(1.4f, new Vector3(Screen.width * 0.3f, -1600, 0), Easing.Quintic.easeOut);
			headStar2.positionTo(1.4f, new Vector3(Screen.width * 0.4f, -1600, 0), Easing.Quintic.easeOut);
			headStar3.positionTo(1.4f, new Vector3(Screen.width * 0.5f, -1600, 0), Easing.Quintic.easeOut);
		}
		quitBtn.positionTo(0.5f, new Vector3(2000, -275, 0), Easing.Quintic.easeIn);
		DisplayOff();
		StartCoroutine(replayLevel());
	}

	/// <summary>
	/// nextLvlTrigger makes Update wait about 30 frames, which lets these slide-outs play before
	/// the next scene loads.
	/// </summary>
	public virtual void nextLevelHandler(UIButton sender)
	{
		youWinImage.positionTo(0.5f, new Vector3(250, -2000, 10), Easing.Quintic.easeOut);
		score.positionTo(0.5f, new Vector3(100, 1000, 0), Easing.Quintic.easeOut);
		best.positionTo(0.5f, new Vector3(100, 1000, 0), Easing.Quintic.easeOut);
		restartLevelWinBtn.positionTo(1f, new Vector3(-1000, 100, 2), Easing.Quintic.easeOut);
		nextLevelBtn.positionTo(1.2f, new Vector3(Screen.width + nextLevelBtn.width, 160, 2), Easing.Quintic.easeOut);
		headStar1.positionTo(1.4f, new Vector3(Screen.width * 0.3f, -1600, 0), Easing.Quintic.easeOut);
		headStar2.positionTo(1.4f, new Vector3(Screen.width * 0.4f, -1600, 0), Easing.Quintic.easeOut);
		headStar3.positionTo(1.4f, new Vector3(Screen.width * 0.5f, -1600, 0), Easing.Quintic.easeOut);
		quitBtn.positionTo(0.5f, new Vector3(2000, -275, 0), Easing.Quintic.easeIn);
		DisplayOff();
		nextLvlTrigger = true;
	}

	public virtual void revengeHandler(UIButton sender)
	{
		youLostImage.positionTo(0.5f, new Vector3(200, 1000, 0), Easing.Quintic.easeIn);
		revengeBtn.positionTo(0.5f, new Vector3(130, -2000, 0), Easing.Quintic.easeIn);
		quitBtn.positionTo(0.5f, new Vector3(2000, -275, 0), Easing.Quintic.easeIn);
		StartCoroutine(replayLevel());
	}

	/// <summary>
	/// Marks the tutorial as done in PlayerPrefs before returning to the start menu.
	/// </summary>
	public virtual void quitHandler(UIButton sender)
	{
		DisplayOff();
		PlayerPrefs.SetString("tutorial", "done");
		Application.LoadLevel("startMenu");
	}

	/// <summary>
	/// Called when the fade-out tween finishes. Restarting offsetTime here, together with
	/// pausedTime from pauseMenu, keeps gameTimer continuous. For example, if the game was paused
	/// at 12 s and resumed at Time.time 100, gameTimer reads 15 at Time.time 103.
	/// </summary>
	public virtual void startTimer()
	{
		offsetTime = Time.time;
		playing = true;
		showGui = true;
		aMenuIsShown = false;
	}

	/// <summary>
	/// "fadein" darkens the fader to 0.9 alpha, snaps it to x 0 and then calls guiToogle(0).
	/// "fadeout" clears it, calls startTimer and moves it to x 1000 after 0.6 s. Any other string
	/// does nothing.
	/// </summary>
	public virtual void fadefx(string effect)
	{
		switch (effect)
		{
			case "fadein":
				iTween.FadeTo(fader, iTween.Hash(
					"delay", 0.2f,
					"alpha", 0.9f,
					"time", 0.4f,
					"onComplete", "guiToogle",
					"oncompleteparams", 0,
					"oncompletetarget", gameObject));
				iTween.MoveTo(fader, iTween.Hash(
					"delay", 0,
					"x", 0,
					"time", 0.01f));
				break;
			case "fadeout":
				iTween.FadeTo(fader, iTween.Hash(
					"delay", 0.1f,
					"alpha", 0,
					"time", 0.5f,
					"onComplete", "startTimer",
					"oncompletetarget", gameObject));
				iTween.MoveTo(fader, iTween.Hash(
					"delay", 0.6f,
					"x", 1000,
					"time", 0.01f));
				break;
		}
	}

	/// <summary>
	/// Slides the named menu's UIToolkit elements into view. "lost" and "win" set aMenuIsShown at
	/// once, so pausing is refused during their one-second lead-in.
	/// </summary>
	public virtual IEnumerator inGameMenu(string menu)
	{
		switch (menu)
		{
			case "start":
				Application.LoadLevel("infekted_v02");
				break;
			case "play":
				StartCoroutine(replayLevel());
				break;
			case "nextLevel":
				StartCoroutine(replayLevel());
				break;
			case "pause":
				keepInfektingBtn.positionTo(1.5f, new Vector3(Screen.width * 0.15f, -(Screen.height * 0.5f) + keepInfektingBtn.height * 0.5f, 5), Easing.Quintic.easeOut);
				restartLevelPausedBtn.positionTo(1.5f, new Vector3(Screen.width * 0.47f, -(Screen.height * 0.55f) + restartLevelPausedBtn.height * 0.5f, 2), Easing.Quintic.easeOut);
				quitBtn.positionTo(1, new Vector3(0, -Screen.height + quitBtn.height, 0), Easing.Quintic.easeOut);
				break;
			case "lost":
				aMenuIsShown = true;
				yield return new WaitForSeconds(1);
				youLostImage.positionTo(0.5f, new Vector3(Screen.width * 0.65f - youLostImage.width * 0.5f, 0, 0), Easing.Quintic.easeOut);
				revengeBtn.positionTo(1.5f, new Vector3(Screen.width * 0.5f - revengeBtn.width * 0.5f, -50, 0), Easing.Quintic.easeOut);
				quitBtn.positionTo(1, new Vector3(0, -Screen.height + quitBtn.height, 0), Easing.Quintic.easeOut);
				break;
			case "win":
				aMenuIsShown = true;
				yield return new WaitForSeconds(1);
				youWinImage.positionTo(0.5f, new Vector3(Screen.width * 0.5f - youWinImage.width * 0.4f, 0, 10), Easing.Quintic.easeOut);
				restartLevelWinBtn.positionTo(1.5f, new Vector3(restartLevelWinBtn.width * 0.2f, -50, 2), Easing.Quintic.easeOut);
				nextLevelBtn.positionTo(1.5f, new Vector3(Screen.width - nextLevelBtn.width * 1.15f, -80, 2), Easing.Quintic.easeOut);
				score.positionTo(1.5f, new Vector3(Screen.width * 0.3f, -Screen.height * 0.6667f, 0), Easing.Quintic.easeOut);
				best.positionTo(1.5f, new Vector3(Screen.width * 0.675f, -Screen.height * 0.54f, 0), Easing.Quintic.easeOut);
				// The stars were faded to zero alpha after Start, so they are made opaque again
				// before they slide in.
				headStar1.color = new Vector4(1, 1, 1, 1);
				headStar2.color = new Vector4(1, 1, 1, 1);
				headStar3.color = new Vector4(1, 1, 1, 1);
				headStar1.positionTo(1.5f, new Vector3((Screen.width * 0.5f) - headStar1.width * 1.5f, -Screen.height * 0.4f, 0), Easing.Quintic.easeOut);
				headStar2.positionTo(1.5f, new Vector3((Screen.width * 0.5f) - headStar1.width * 0.5f, -Screen.height * 0.4f, 0), Easing.Quintic.easeOut);
				headStar3.positionTo(1.5f, new Vector3((Screen.width * 0.5f) + headStar1.width * 0.5f, -Screen.height * 0.4f, 0), Easing.Quintic.easeOut);
				quitBtn.positionTo(1, new Vector3(-quitBtn.width * 0.15f, -Screen.height + quitBtn.height, 0), Easing.Quintic.easeOut);
				break;
		}
	}

	/// <summary>
	/// Target of the fade-in's onComplete. An argument of 0 clears showGui, and anything else sets
	/// it.
	/// </summary>
	public virtual void guiToogle(int n)
	{
		if (n == 0)
		{
			showGui = false;
		}
		else
		{
			showGui = true;
		}
	}

	/// <summary>
	/// Can run several times per frame, once per GUI event. Every counter advanced here (the blink
	/// timers and displayTimer) therefore depends on event count, not time.
	/// </summary>
	public virtual void OnGUI()
	{
		if (playing)
		{
			GUI.skin = guiSkin;
			guiSkin.box.normal.background = biteBarBack;
			GUI.Box(new Rect(Screen.width * 0.625f, Screen.height * 0.05f, biteBarFull.width * 0.78f * buttonScale, biteBarFull.height * 0.5f * buttonScale), string.Empty);
			// For example, 2 of 5 bites gives 0.4 and the half texture, while 1 bite gives 0.2 and
			// the blinking quarter texture.
			bitesPercent = currentBites / startBites;
			if (bitesPercent > 0.5f)
			{
				guiSkin.box.normal.background = biteBarFull;
			}
			if (bitesPercent > 0.25f && bitesPercent <= 0.5f)
			{
				guiSkin.box.normal.background = biteBarHalf;
			}
			// Blinks the bar when bites are low or only one is left. It is shown for about 50
			// calls, then hidden for about 50, and then both counters reset.
			if (bitesPercent <= 0.25f || bitesAmount == 1)
			{
				guiSkin.box.normal.background = biteBarQuarter;
				biteBarOffTimer -= 0.1f;
				if (biteBarOffTimer <= 0)
				{
					biteBarTrigger = false;
					biteBarOnTimer -= 0.1f;
					if (biteBarOnTimer <= 0)
					{
						biteBarOffTimer = 5;
						biteBarOnTimer = 5;
						biteBarTrigger = true;
					}
				}
			}
			// With no bites left the bar stays hidden and the blink counters are reset.
			if (bitesPercent <= 0)
			{
				biteBarTrigger = false;
				biteBarOffTimer = 5;
				biteBarOnTimer = 5;
			}
			if (biteBarTrigger)
			{
				if (Screen.width != 1024)
				{
					GUI.Box(new Rect(Screen.width * 0.625f, Screen.height * 0.05f, biteBarFull.width * 0.78f * buttonScale * bitesPercent, biteBarFull.height * 0.5f * buttonScale), string.Empty);
				}
				else
				{
					GUI.Box(new Rect(Screen.width * 0.205f, Screen.height * 0.029f, 180 * buttonScale * bitesPercent, 34 * buttonScale), string.Empty);
				}
			}
			guiSkin.label.normal.textColor = Color.yellow;
			GUI.Label(new Rect(Screen.width * 0.815f, Screen.height * 0.08f, 300, 150), "" + bitesAmount);
			guiSkin.label.normal.textColor = new Vector4(0, 0.9f, 0, 1);
		}
		if (gameWon && displayTrigger)
		{
			displayTimer += 0.1f;
			if (displayTimer > 20)
			{
				GUI.skin = guiSkin;
				// The first column shows this run's captured values, and the second shows the
				// fields after SaveLevel has merged in the saved best.
				GUI.Label(new Rect(Screen.width * 0.475f, Screen.height * 0.65f, 300, 150), "" + thisLvlPoints);
				GUI.Label(new Rect(Screen.width * 0.475f, Screen.height * 0.745f, 300, 150), "" + thisLvlBites);
				GUI.Label(new Rect(Screen.width * 0.475f, Screen.height * 0.8437f, 300, 150), "" + thisLvlTime);
				GUI.Label(new Rect(Screen.width * 0.6937f, Screen.height * 0.65f, 300, 150), "" + totalScore);
				GUI.Label(new Rect(Screen.width * 0.6937f, Screen.height * 0.745f, 300, 150), "" + bitesAmount);
				GUI.Label(new Rect(Screen.width * 0.6937f, Screen.height * 0.8437f, 300, 150), "" + gameTimer);
				// These IMGUI buttons repeat what the UIToolkit handlers do, for the web player.
				if (onWebPlayer)
				{
					GUI.skin = webSkin;
					if (GUI.Button(new Rect(Screen.width - nextLevelBtn.width * 0.9f, Screen.height * 0.2f, nextLevelBtn.width * 0.6f, nextLevelBtn.height * 0.75f), "next level"))
					{
						youWinImage.positionTo(0.5f, new Vector3(250, -2000, 10), Easing.Quintic.easeOut);
						score.positionTo(0.5f, new Vector3(100, 1000, 0), Easing.Quintic.easeOut);
						best.positionTo(0.5f, new Vector3(100, 1000, 0), Easing.Quintic.easeOut);
						restartLevelWinBtn.positionTo(1f, new Vector3(-1000, 100, 2), Easing.Quintic.easeOut);
						nextLevelBtn.positionTo(1.2f, new Vector3(Screen.width + nextLevelBtn.width, 160, 2), Easing.Quintic.easeOut);
						headStar1.positionTo(1.2f, new Vector3(2000, 0, 0), Easing.Quintic.easeOut);
						headStar2.positionTo(1.4f, new Vector3(1500, 150, 0), Easing.Quintic.easeOut);
						headStar3.positionTo(1.5f, new Vector3(1000, 300, 0), Easing.Quintic.easeOut);
						quitBtn.positionTo(0.5f, new Vector3(2000, -275, 0), Easing.Quintic.easeIn);
						DisplayOff();
						nextLvlTrigger = true;
					}
					if (GUI.Button(new Rect(Screen.width * 0.1f, Screen.height * 0.2f, nextLevelBtn.width * 0.6f, nextLevelBtn.height * 0.75f), "restart level"))
					{
						if (gameWon)
						{
							youWinImage.positionTo(0.5f, new Vector3(250, -2000, 10), Easing.Quintic.easeOut);
							score.positionTo(0.5f, new Vector3(100, Screen.height + score.height, 0), Easing.Quintic.easeOut);
							best.positionTo(0.5f, new Vector3(100, 1000, 0), Easing.Quintic.easeOut);
							restartLevelWinBtn.positionTo(1f, new Vector3(-1000, 100, 2), Easing.Quintic.easeOut);
							nextLevelBtn.positionTo(1.2f, new Vector3(Screen.width + nextLevelBtn.width, 160, 2), Easing.Quintic.easeOut);
							headStar1.positionTo(1.2f, new Vector3(2000, 0, 0), Easing.Quintic.easeOut);
							headStar2.positionTo(1.4f, new Vector3(1500, 150, 0), Easing.Quintic.easeOut);
							headStar3.positionTo(1.5f, new Vector3(1000, 300, 0), Easing.Quintic.easeOut);
						}
						quitBtn.positionTo(0.5f, new Vector3(2000, -275, 0), Easing.Quintic.easeIn);
						DisplayOff();
						StartCoroutine(replayLevel());
					}
					if (GUI.Button(new Rect(10, Screen.height - nextLevelBtn.height * 0.75f, nextLevelBtn.width * 0.6f, nextLevelBtn.height * 0.75f), "Quit?"))
					{
						DisplayOff();
						Application.LoadLevel("startMenu");
					}
				}
			}
		}
		if (gameLost && onWebPlayer)
		{
			GUI.skin = webSkin;
			displayTimer += 0.1f;
			if (displayTimer > 20)
			{
				if (GUI.Button(new Rect((Screen.width * 0.5f) - revengeBtn.width * 0.5f, Screen.height * 0.32f, revengeBtn.width, revengeBtn.height * 0.5f), "Revenge!"))
				{
					youLostImage.positionTo(0.5f, new Vector3(200, 1000, 0), Easing.Quintic.easeIn);
					revengeBtn.positionTo(0.5f, new Vector3(130, -2000, 0), Easing.Quintic.easeIn);
					quitBtn.positionTo(0.5f, new Vector3(2000, -275, 0), Easing.Quintic.easeIn);
					StartCoroutine(replayLevel());
				}
				if (GUI.Button(new Rect(quitBtn.width*0.35f, Screen.height - nextLevelBtn.height*0.55f, nextLevelBtn.width*0.35f, nextLevelBtn.height*0.35f), "Quit?"))
				{
					DisplayOff();
					Application.LoadLevel("startMenu");
				}
			}
		}
		if (resumePause && onWebPlayer)
		{
			GUI.skin = webSkin;
			if (GUI.Button(new Rect(Screen.width * 0.18f, Screen.height * 0.3f, nextLevelBtn.width * 0.8f, nextLevelBtn.height * 0.8f), "keep infekting"))
			{
				resumePause = false;
				pausedImage.positionTo(0.5f, new Vector3(245, 1000, 6), Easing.Quintic.easeOut);
				keepInfektingBtn.positionTo(1.5f, new Vector3(-1000, -125, 5), Easing.Quintic.easeOut);
				restartLevelPausedBtn.positionTo(1.5f, new Vector3(Screen.width + restartLevelPausedBtn.width, -175, 2), Easing.Quintic.easeOut);
				quitBtn.positionTo(0.5f, new Vector3(2000, -275, 0), Easing.Quintic.easeIn);
				aMenuIsShown = false;
				blockBoard = false;
				fadefx("fadeout");
				inPauseTrigger = true;
				audio.Play();
			}
			if (GUI.Button(new Rect(Screen.width - (nextLevelBtn.width) * 1.18f, Screen.height * 0.4f, nextLevelBtn.width * 0.8f, nextLevelBtn.height * 0.8f), "Restart level"))
			{
				if (!gameWon)
				{
					pausedImage.positionTo(0.5f, new Vector3(245, 1000, 6), Easing.Quintic.easeOut);
					keepInfektingBtn.positionTo(1.5f, new Vector3(-1000, -125, 5), Easing.Quintic.easeOut);
					restartLevelPausedBtn.positionTo(1.5f, new Vector3(Screen.width + restartLevelPausedBtn.width, -175, 2), Easing.Quintic.easeOut);
				}
				quitBtn.positionTo(0.5f, new Vector3(2000, -275, 0), Easing.Quintic.easeIn);
				DisplayOff();
				StartCoroutine(replayLevel());
			}
			if (GUI.Button(new Rect(quitBtn.width*0.25f, Screen.height - nextLevelBtn.height*0.75f, nextLevelBtn.width*0.6f, nextLevelBtn.height*0.75f), "Quit?"))
			{
				DisplayOff();
				Application.LoadLevel("startMenu");
			}
		}
		if (!inPause && !gameOver)
		{
			GUI.skin = pauseSkin;
		}
		// Draws the cursor texture at the mouse. Input measures y from the bottom and GUI from the
		// top, so y is flipped with Screen.height.
		GUI.DrawTexture(new Rect(Input.mousePosition.x - 16, (Input.mousePosition.y * -1) + Screen.height - 32, 64, 64), aTexture);
	}

	/// <summary>
	/// Hides the result numbers and web buttons and resets their delay, so they wait 20 units again
	/// if shown later.
	/// </summary>
	public virtual void DisplayOff()
	{
		displayTrigger = false;
		displayTimer = 0;
	}

	/// <summary>
	/// Stores gameTimer in pausedTime before stopping the clock, so the next startTimer continues
	/// from it.
	/// </summary>
	public virtual void pauseMenu()
	{
		if (aMenuIsShown)
		{
			return;
		}
		blockBoard = true;
		fadefx("fadein");
		StartCoroutine(inGameMenu("pause"));
		pausedTime = gameTimer;
		playing = false;
	}

	/// <summary>
	/// Both branches load the "tutorial" scene after one second.
	/// </summary>
	public virtual IEnumerator replayLevel()
	{
		if (!gameWon)
		{
			yield return new WaitForSeconds(1);
			Application.LoadLevel("tutorial");
		}
		else
		{
			yield return new WaitForSeconds(1);
			Application.LoadLevel("tutorial");
		}
	}

	/// <summary>
	/// Turns a colour number into a multiple of 128, matching the 128-pixel cell size passed with
	/// it to AddSprite. Colour 1 gives 128 and colour 3 gives 384.
	/// </summary>
	public virtual int setBlock(int n)
	{
		return 128 * n;
	}

	/// <summary>
	/// Creates the four tutorial marker blocks. Update destroys them on the first valid move made
	/// while tutStep is 3.
	/// </summary>
	public virtual void tutBlocks()
	{
		tut1 = (GameObject) UnityEngine.Object.Instantiate(infektablePrefab, new Vector3(45, 45, 0), Quaternion.identity);
		tut2 = (GameObject) UnityEngine.Object.Instantiate(infektablePrefab, new Vector3(45, -125, 0), Quaternion.identity);
		tut3 = (GameObject) UnityEngine.Object.Instantiate(infektablePrefab, new Vector3(-40, -40, 0), Quaternion.identity);
		tut4 = (GameObject) UnityEngine.Object.Instantiate(infektablePrefab, new Vector3(130, -40, 0), Quaternion.identity);
		tutShow = false;
	}

	/// <summary>
	/// Builds the grid row by row. Each block is centred in an 800-wide and 480-high area. On the
	/// 10×5 board with blockSize 80, x runs from -360 to 360 and y from -200 to 120. Each block
	/// gets a colour tag and a sprite from the sprite manager. The colliders are resized to the
	/// block so raycasts hit the whole cell.
	/// </summary>
	public virtual void drawBoard(int x_size, int y_size)
	{
		blocks.Clear();
		amount = 0;
		blockSize = 800 / x_size;
		GameObject spriteManager = GameObject.Find("SpriteManager");
		spm = spriteManager.GetComponent("LinkedSpriteManager") as SpriteManager;
		for (int y = 0; y < y_size; y++)
		{
			for (int x = 0; x < x_size; x++)
			{
				int rand = UnityEngine.Random.Range(minRand, maxRand);
				int col = x % x_size;
				int row = y % y_size;
				GameObject block = (GameObject) UnityEngine.Object.Instantiate(objectPrefab, new Vector3((x * blockSize) - (400 - blockSize / 2), (y * blockSize) - (240 - blockSize / 2)), Quaternion.identity);
				// The name is "block_<index>_<col>_<row>". Update and collectInfektable read field
				// 1 back as the board index, so this format must not change. Because x < x_size
				// and y < y_size, col and row are just x and y.
				block.name = "block_" + amount + "_" + col + "_" + row;
				BoxCollider boxcol = (BoxCollider) block.GetComponent(typeof(BoxCollider));
				boxcol.size = new Vector3(blockSize, blockSize, 1);
				block.transform.parent = xform;
				blocks.Add(block);
				// blocks was cleared at the top and amount counts up from 0, so this is always the
				// block just added.
				currentBlock = blocks[amount] as GameObject;
				switch (rand)
				{
					case 1:
						currentBlock.tag = "infekted";
						break;
					case 2:
						currentBlock.tag = "cyan";
						break;
					case 3:
						currentBlock.tag = "yellow";
						break;
					case 4:
						currentBlock.tag = "orange";
						break;
					case 5:
						currentBlock.tag = "red";
						break;
					case 6:
						currentBlock.tag = "purple";
						break;
					case 7:
						currentBlock.tag = "black";
						break;
				}
				if (amount != infektStart)
				{
					spm.AddSprite(blocks[amount] as GameObject, blockSize, blockSize, setBlock(rand), 0, 128, 128, false);
				}
				// The starting block is forced to infected whatever it rolled, and its sprite uses
				// colour column 1.
				if (amount == infektStart)
				{
					currentBlock.tag = "infekted";
					infektedBlock = spm.AddSprite(blocks[infektStart] as GameObject, blockSize, blockSize, setBlock(1), 0, 128, 128, false);
				}
				amount++;
			}
		}
	}

	/// <summary>
	/// Returns whether any orthogonal neighbour is infected. Neighbours that fall off the grid stay
	/// as empty strings. For example, index 25 checks 24, 26, 35 and 15, while index 0 checks only
	/// 1 and 10.
	/// </summary>
	public virtual bool checkInfektable(int blockIndex)
	{
		bool isInfektable = false;
		int col = blockIndex % X_blocks;
		int row = blockIndex / X_blocks;
		string right = string.Empty;
		string left = string.Empty;
		string top = string.Empty;
		string bottom = string.Empty;
		if (col != 0)
		{
			left = (blocks[blockIndex - 1] as GameObject).tag;
		}
		if (col < X_blocks - 1)
		{
			right = (blocks[blockIndex + 1] as GameObject).tag;
		}
		if (row < Y_blocks - 1)
		{
			top = (blocks[blockIndex + X_blocks] as GameObject).tag;
		}
		if (row != 0)
		{
			bottom = (blocks[blockIndex - X_blocks] as GameObject).tag;
		}
		if (top == "infekted" || bottom == "infekted" || left == "infekted" || right == "infekted")
		{
			isInfektable = true;
		}
		return isInfektable;
	}

	/// <summary>
	/// Records every block of the clicked colour that touches the infection, checked before
	/// anything changes. It fills from the clicked block, then, one wait apart, fills again from
	/// each recorded block. One click therefore infects every region of that colour next to the
	/// infection. It then unlocks the board and spends one bite. Fills that start on an already
	/// infected block end at once.
	/// </summary>
	public virtual IEnumerator collectInfektable(RaycastHit block, int blockIndex)
	{
		string currColor = block.transform.tag;
		dangerBlock.Clear();
		int i = 0;
		while (i < blocks.length)
		{
			bool infektable = checkInfektable(i);
			if ((blocks[i] as GameObject).tag == currColor && infektable)
			{
				dangerBlock.Add(blocks[i]);
			}
			i++;
		}
		StartCoroutine(floodFill(blockIndex));
		int j = 0;
		while (j < dangerBlock.length)
		{
			string name = (dangerBlock[j] as GameObject).name;
			string[] nameSplit = name.Split('_');
			int selBlock = UnityBuiltins.parseInt(nameSplit[1]);
			yield return new WaitForSeconds(wait);
			StartCoroutine(floodFill(selBlock));
			j++;
		}
		blockBoard = false;
		updateScore();
	}

	/// <summary>
	/// Rebuilds totalInfekted from all blocks and returns its size. The rebuilt list is what the
	/// win checks read.
	/// </summary>
	public virtual int countInfekted()
	{
		int count = 0;
		totalInfekted.Clear();
		for (int i = 0; i < blocks.length; i++)
		{
			if ((blocks[i] as GameObject).tag == "infekted")
			{
				totalInfekted.Add(blocks[i]);
			}
		}
		count = totalInfekted.length;
		return count;
	}

	/// <summary>
	/// Called every frame from Update. A double bonus pays count × 100 once scoreTimer passes 3
	/// with no new infection, since infekt resets it. For example, 6 blocks pay 600. A triple pays
	/// count × 200, so 12 blocks pay 2400. A payout clears scoreCount and all the bonus flags.
	/// </summary>
	public virtual void Points()
	{
		if (scoreCount.length >= 1 && scoreCount.length < 5)
		{
			scoreTrigger = true;
		}
		if (scoreCount.length >= 5 && scoreCount.length < 10)
		{
			if (scoreTrigger)
			{
				bonusDoubleOn = true;
				scoreTimer = 0;
				scoreTrigger = false;
			}
			if (bonusDoubleOn && !bonusTripleOn)
			{
				scoreTimer += 0.1f;
				if (scoreTimer > scoreWaitTime)
				{
					scoreMult = scoreCount.length * 100;
					totalScore += scoreMult;
					if (!displayBonus)
					{
						UnityEngine.Object.Instantiate(doblePoints, doblePoints.position, doblePoints.rotation);
						displayBonus = true;
					}
					scoreTimer = 0;
					scoreWaitTime = 3;
					scoreTrigger = true;
					bonusTripleOn = false;
					bonusDoubleOn = false;
					displayBonus = false;
					scoreCount.Clear();
				}
			}
		}
		if (scoreCount.length >= 10)
		{
			if (!scoreTrigger)
			{
				bonusTripleOn = true;
				scoreTimer = 0;
				scoreTrigger = true;
			}
			if (bonusTripleOn && bonusDoubleOn)
			{
				scoreTimer += 0.1f;
				if (scoreTimer > scoreWaitTime)
				{
					scoreMult = scoreCount.length * 200;
					totalScore += scoreMult;
					if (!displayBonus)
					{
						UnityEngine.Object.Instantiate(triplePoints, triplePoints.position, triplePoints.rotation);
						displayBonus = true;
					}
					scoreTimer = 0;
					scoreWaitTime = 3;
					scoreTrigger = true;
					bonusTripleOn = false;
					bonusDoubleOn = false;
					displayBonus = false;
					scoreCount.Clear();
				}
			}
		}
		// After an infection the board stays locked for the window. It unlocks once the window
		// ends during play, and stays locked with the window closed when the clock is not running.
		if (blBordTrigger)
		{
			blBoardTimer += 0.1f;
			if (blBoardTimer < blBordWaitTime)
			{
				blockBoard = true;
			}
			if (blBoardTimer > blBordWaitTime && playing)
			{
				blockBoard = false;
				blBordTrigger = false;
				blBoardTimer = 0;
				blBordWaitTime = 3;
			}
			if (blBoardTimer > 1 && !playing)
			{
				blockBoard = true;
				blBordTrigger = false;
				blBoardTimer = 0;
				blBordWaitTime = 3;
			}
		}
	}

	/// <summary>
	/// Adds 500 per remaining bite and a time bonus measured against timeForBonus. With 15, that is
	/// 1000 for up to 5 s, 500 for 6–10 s, 250 for 11–20 s and nothing after. For example, 2 bites
	/// at 4 s add 2000.
	/// </summary>
	public virtual void BonusPointsHandler()
	{
		if (calcPoints)
		{
			if (bitesAmount > 0)
			{
				bonusPoints = bonusPoints + (bitesAmount*500);
			}
			if (gameTimer <= timeForBonus - 10)
			{
				bonusPoints += 1000;
			}
			if (gameTimer > timeForBonus - 10 && gameTimer <= timeForBonus - 5)
			{
				bonusPoints += 500;
			}
			if (gameTimer > timeForBonus - 5 && gameTimer <= timeForBonus + 5)
			{
				bonusPoints += 250;
			}
			totalScore += bonusPoints;
			calcPoints = false;
		}
	}

	/// <summary>
	/// Scores up to three stars from a record: more than 1000 points, time no greater than
	/// timeForBonus, and at least one bite. For example, "2 3 800 12" with timeForBonus 15 earns
	/// two. The counts are fields that are only ever set to 1, so a criterion met on an earlier
	/// call keeps counting, and stars are only ever selected here.
	/// </summary>
	public virtual void HeadStarsHandler(int lvlToUse)
	{
		if (PlayerPrefs.GetInt("level") <= 200)
		{
			levelStats = PlayerPrefs.GetString("level_" + lvlToUse);
			lvlStatSplit = levelStats.Split(' ');
			bites = UnityBuiltins.parseInt(lvlStatSplit[1]);
			points = UnityBuiltins.parseInt(lvlStatSplit[2]);
			gTime = UnityBuiltins.parseInt(lvlStatSplit[3]);
		}
		else
		{
			bites = bitesAmount;
			points = totalScore;
			gTime = gameTimer;
		}
		if (points > 1000)
		{
			pointsCount = 1;
		}
		if (gTime <= timeForBonus)
		{
			timeCount = 1;
		}
		if (bites >= 1)
		{
			bitesCount = 1;
		}
		totalPoints = pointsCount+timeCount+bitesCount;
		switch (totalPoints)
		{
			case 1:
				headStar1.selected = true;
				break;
			case 2:
				headStar1.selected = true;
				headStar2.selected = true;
				break;
			case 3:
				headStar1.selected = true;
				headStar2.selected = true;
				headStar3.selected = true;
				break;
		}
	}

	/// <summary>
	/// Spends one bite after a move, and never goes below zero.
	/// </summary>
	public virtual void updateScore()
	{
		if (bitesAmount != 0)
		{
			bitesAmount--;
		}
	}

	/// <summary>
	/// Does nothing while inPause is set. The loss branch needs no bites and an incomplete board.
	/// The win branch only needs the board full, so a move that uses the last bite and fills the
	/// board counts as a win. The win branch sets checkScores so the result can be saved. Each
	/// branch plays its sound once, and soundTrigger also starts the music fade.
	/// </summary>
	public virtual IEnumerator checkWinLoseState()
	{
		if (bitesAmount == 0 && totalInfekted.length != totalBlocks && !inPause)
		{
			yield return new WaitForSeconds(0.7f);
			gameOver = true;
			gameLost = true;
			blockBoard = true;
			playing = false;
			fadefx("fadein");
			StartCoroutine(inGameMenu("lost"));
			yield return new WaitForSeconds(0.5f);
			if (!soundTrigger)
			{
				clipLose.audio.Play();
				soundTrigger = true;
			}
		}
		if (bitesAmount >= 0 && totalInfekted.length == totalBlocks && !inPause)
		{
			yield return new WaitForSeconds(1);
			gameOver = true;
			gameWon = true;
			checkScores = true;
			ppLevel++;
			blockBoard = true;
			playing = false;
			fadefx("fadein");
			StartCoroutine(inGameMenu("win"));
			if (!soundTrigger)
			{
				clipWin.audio.Play();
				soundTrigger = true;
			}
		}
	}

	/// <summary>
	/// Forces the win state and win menu at once. Unlike checkWinLoseState, it sets neither
	/// checkScores nor a sound.
	/// </summary>
	public virtual void IWinMuahaha()
	{
		gameOver = true;
		gameWon = true;
		ppLevel++;
		blockBoard = true;
		playing = false;
		fadefx("fadein");
		StartCoroutine(inGameMenu("win"));
	}

	public virtual GameObject getBlockAtIndex(int index)
	{
		return blocks[index] as GameObject;
	}

	public virtual IEnumerator delay(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
	}

	/// <summary>
	/// Infects the block, then for each neighbour still sharing the block's original colour starts
	/// another fill after a wait. Sibling fills run side by side, so infection spreads in waves.
	/// The repeated infekt calls on the same block return early because it is already tagged
	/// infected.
	/// </summary>
	public virtual IEnumerator floodFill(int blockIndex)
	{
		GameObject block = getBlockAtIndex(blockIndex);
		if (block.transform.tag == "infekted")
		{
			yield break;
		}
		string currColor = block.transform.tag;
		int col = blockIndex % X_blocks;
		int row = blockIndex / X_blocks;
		infekt(block, blockIndex);
		yield return new WaitForSeconds(wait);
		if (col != 0 && currColor == getBlockAtIndex(blockIndex - 1).tag)
		{
			yield return new WaitForSeconds(wait);
			infekt(block, blockIndex);
			StartCoroutine(floodFill(blockIndex - 1));
		}
		if (col < X_blocks - 1 && currColor == getBlockAtIndex(blockIndex + 1).tag)
		{
			yield return new WaitForSeconds(wait);
			infekt(block, blockIndex);
			StartCoroutine(floodFill(blockIndex + 1));
		}
		if (row != 0 && currColor == getBlockAtIndex(blockIndex - X_blocks).tag)
		{
			yield return new WaitForSeconds(wait);
			infekt(block, blockIndex);
			StartCoroutine(floodFill(blockIndex - X_blocks));
		}
		if (row < Y_blocks - 1 && currColor == getBlockAtIndex(blockIndex + X_blocks).tag)
		{
			yield return new WaitForSeconds(wait);
			infekt(block, blockIndex);
			StartCoroutine(floodFill(blockIndex + X_blocks));
		}
	}

	/// <summary>
	/// Does nothing for blocks already infected, so duplicates from overlapping fills are harmless.
	/// </summary>
	public virtual void infekt(GameObject block, int blockIndex)
	{
		if (block.transform.tag == "infekted")
		{
			return;
		}
		// Every new infection restarts the board-lock window that Points() counts down, and the
		// delay before the result is checked.
		blBordTrigger = true;
		blBoardTimer = 0;
		zeroBitesTimer = 0;
		scoreTimer = 0;
		scoreCount.Add(block);
		totalScore += 100;
		// On the 10-wide board blockSize is 80, which picks explosion100. A blockSize of exactly
		// 60 matches both later tests, and the last one leaves explosion40.
		if (blockSize >= 80)
		{
			explosion = explosion100;
		}
		if (blockSize >= 60 && blockSize < 80)
		{
			explosion = explosion70;
		}
		if (blockSize <= 60)
		{
			explosion = explosion40;
		}
		// Placed one unit closer to the camera than the block and tipped by -90° about x.
		GameObject explosionObject = (UnityEngine.Object.Instantiate(explosion, block.transform.position + new Vector3(0, 0, -1), Quaternion.AngleAxis(-90, Vector3.right)) as Transform).gameObject;
		explosionsContainer.Add(explosionObject);
		block.transform.tag = "infekted";
		// Swapping to sprite column 1 here, after the tag change, keeps the visuals matching the
		// tag that the win checks and fills read.
		spm.AddSprite(blocks[blockIndex] as GameObject, blockSize, blockSize, setBlock(1), 0, 128, 128, false);
		clipBite.audio.Play();
		// Refreshes totalInfekted so the full-board checks see this block.
		countInfekted();
	}

	/// <summary>
	/// Truncates to whole seconds.
	/// </summary>
	public virtual void updateTimer()
	{
		gameTimer = (int) (Time.time - offsetTime + pausedTime);
	}

	/// <summary>
	/// Tutorial pages. Step 1 raises the panel to y 60 and leaves tutStep at 1. Board-locked clicks
	/// then advance it to 2 and 3. Step 3 hides the panel, unlocks the board, and its fade-out
	/// starts the clock. The first valid move at step 3 runs step 4, which locks the board again
	/// and sets tutStep to 4. Clicks then run 5, 6 and 7, and step 7 unlocks and hides the panel.
	/// </summary>
	public virtual IEnumerator tutStepper(int step)
	{
		switch (step)
		{
			case 1:
				blockBoard = true;
				tutTexts.renderer.material.mainTexture = step1;
				iTween.MoveTo(instructions, iTween.Hash(
					"delay", 1,
					"y", 60,
					"time", 2));
				yield return new WaitForSeconds(2);
				audio.PlayOneShot(clipTalk);
				tutStep++;
				break;
			case 2:
				blockBoard = true;
				tutTexts.renderer.material.mainTexture = step2;
				audio.PlayOneShot(clipTalk2);
				break;
			case 3:
				tutTexts.renderer.material.mainTexture = step3;
				audio.PlayOneShot(clipTalk);
				yield return new WaitForSeconds(5);
				fadefx("fadeout");
				blockBoard = false;
				iTween.MoveTo(instructions, iTween.Hash(
					"delay", 0,
					"y", 700,
					"time", 2));
				break;
			case 4:
				yield return new WaitForSeconds(3);
				blockBoard = true;
				fadefx("fadein");
				tutTexts.renderer.material.mainTexture = step4;
				iTween.MoveTo(instructions, iTween.Hash(
					"delay", 0,
					"y", 60,
					"time", 2));
				audio.PlayOneShot(clipTalk2);
				tutStep = 4;
				break;
			case 5:
				blockBoard = true;
				tutTexts.renderer.material.mainTexture = step5;
				audio.PlayOneShot(clipTalk);
				break;
			case 6:
				blockBoard = true;
				tutTexts.renderer.material.mainTexture = step6;
				audio.PlayOneShot(clipTalk2);
				break;
			case 7:
				yield return new WaitForSeconds(1);
				fadefx("fadeout");
				blockBoard = false;
				iTween.MoveTo(instructions, iTween.Hash(
					"delay", 0,
					"y", 700,
					"time", 2));
				break;
		}
	}

	public virtual void Update()
	{
		// zeroBites latches after the first call, so this path checks the result once per scene
		// load. The later checks come from the inPauseTrigger path. 0.05 per frame over 2 gives
		// roughly 40 frames of delay after the last bite or infection.
		if (bitesAmount == 0 || totalInfekted.length == totalBlocks)
		{
			if (!zeroBites)
			{
				zeroBitesTimer += 0.05f;
				if (zeroBitesTimer > 2)
				{
					StartCoroutine(checkWinLoseState());
					zeroBitesTimer = 0;
					zeroBites = true;
				}
			}
		}
		// The header stars lose 0.02 alpha per frame, so they are gone after about 50 frames. They
		// are then moved back to their starting spot.
		if (headStarsFade)
		{
			headStarAlpha -= 0.02f;
			if (headStarAlpha > 0)
			{
				headStar1.color = new Vector4(1, 1, 1, headStarAlpha);
				headStar2.color = new Vector4(1, 1, 1, headStarAlpha);
				headStar3.color = new Vector4(1, 1, 1, headStarAlpha);
			}
			if (headStarAlpha <= 0)
			{
				headStarsFade = false;
				headStar1.positionFromTopLeft(5, 0);
				headStar2.positionFromTopLeft(5, 0);
				headStar3.positionFromTopLeft(5, 0);
			}
		}
		// About 30 frames after the next-level button, marks the tutorial done and loads the main
		// level.
		if (nextLvlTrigger)
		{
			PlayerPrefs.SetString("tutorial", "done");
			nextLvlTimer += 0.1f;
			if (nextLvlTimer >= 3)
			{
				nextLvlTimer = 0;
				nextLvlTrigger = false;
				Application.LoadLevel("infekted_v02");
			}
		}
		if (Input.GetKeyDown(KeyCode.A))
		{
			IWinMuahaha();
		}
		if (playing)
		{
			updateTimer();
		}
		// About 41 frames after Start's wait or a resume, this ends inPause, rechecks win/lose and
		// allows pausing again.
		if (inPauseTrigger)
		{
			inPauseTimer += 0.1f;
			if (inPauseTimer > 4)
			{
				inPause = false;
				StartCoroutine(checkWinLoseState());
				inPauseTimer = 0;
				aMenuIsShown = false;
				inPauseTrigger = false;
			}
		}
		// Pausing also sets soundTrigger, so ControlSound fades the music out.
		if (!inPause && !gameOver)
		{
			if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Space))
			{
				inPause = true;
				soundTrigger = true;
				pauseMenu();
				resumePaTrigger = true;
			}
		}
		// resumePause becomes true only about 51 frames after pausing, so the key press that
		// paused cannot also resume.
		if (resumePaTrigger)
		{
			resumePaTimer += 0.1f;
			if (resumePaTimer > 5)
			{
				resumePause = true;
				resumePaTimer = 0;
				resumePaTrigger = false;
			}
		}
		if (resumePause && !gameOver)
		{
			if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Space))
			{
				resumePause = false;
				pausedImage.positionTo(0.5f, new Vector3(245, 1000, 6), Easing.Quintic.easeOut);
				keepInfektingBtn.positionTo(1.5f, new Vector3(-1000, -125, 5), Easing.Quintic.easeOut);
				restartLevelPausedBtn.positionTo(1.5f, new Vector3(Screen.width + restartLevelPausedBtn.width, -175, 2), Easing.Quintic.easeOut);
				quitBtn.positionTo(0.5f, new Vector3(2000, -275, 0), Easing.Quintic.easeIn);
				aMenuIsShown = false;
				blockBoard = false;
				fadefx("fadeout");
				audio.Play();
				inPauseTrigger = true;
			}
		}
		// Only tagged blocks can be hit. Untagged objects are ignored, infected blocks play the
		// error sound, and blocks with no infected neighbour play it too.
		if (Input.GetButtonDown("Fire1") && !blockBoard && bitesAmount > 0)
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast(ray, out hit, 198))
			{
				if (hit.transform.tag != "infekted" && hit.transform.tag != "Untagged")
				{
					string name = hit.transform.name;
					string[] split = name.Split('_');
					int blockIndex = UnityBuiltins.parseInt(split[1]);
					int col = UnityBuiltins.parseInt(split[2]);
					int row = UnityBuiltins.parseInt(split[3]);
					if (checkInfektable(blockIndex))
					{
						// The first valid move during step 3 removes the markers and moves the
						// tutorial to step 4.
						if (!tutShow && tutStep == 3)
						{
							UnityEngine.Object.Destroy(tut1);
							UnityEngine.Object.Destroy(tut2);
							UnityEngine.Object.Destroy(tut3);
							UnityEngine.Object.Destroy(tut4);
							StartCoroutine(tutStepper(4));
						}
						// The board is locked and scoreCount reset before the fill starts, so the
						// bonus counts only this move's blocks.
						blockBoard = true;
						scoreCount.Clear();
						StartCoroutine(collectInfektable(hit, blockIndex));
					}
					else
					{
						audio.PlayOneShot(error);
					}
				}
				else if (hit.transform.tag == "infekted")
				{
					audio.PlayOneShot(error);
				}
			}
		}
		// While the board is locked, a click turns the tutorial page, but only when the panel sits
		// at y 60. tutStep != 3 keeps the click that just started step 4 from also turning a page
		// in the same frame.
		if (Input.GetButtonDown("Fire1") && blockBoard && tutStep != 3)
		{
			if (instructions.transform.position.y == 60)
			{
				StartCoroutine(tutStepper(tutStep += 1));
			}
		}
		currentBites = bitesAmount;
		Points();
		ControlSound();
	}

	/// <summary>
	/// Lowers the music 0.02 per frame, so it is silent after about 50 frames. It then pauses the
	/// music, restores full volume for the next audio.Play and clears the trigger.
	/// </summary>
	public virtual void ControlSound()
	{
		if (soundTrigger)
		{
			audio.volume -= 0.02f;
			if (audio.volume <= 0)
			{
				audio.Pause();
				audio.volume = 1;
				soundTrigger = false;
			}
		}
	}
}
