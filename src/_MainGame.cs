/*
 * Runs one level of a grid puzzle: clicking a block beside the infected area spends a bite and
 * infects that colour's blocks touching the infection, plus the regions joined to them. Start
 * reads the saved level, sets grid size, colours, bites and starting cell through levels(), builds
 * the menus, and after two seconds calls drawBoard. Update drives frame-counted timers for board
 * locks, pause, music fade, bonus scoring and the delayed win/lose check, while OnGUI draws the
 * HUD and web-player buttons. Infection spreads through chained coroutines that share the blocks
 * list and tags. A win saves best stats to PlayerPrefs, and the next level loads by reloading the
 * same scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
[RequireComponent(typeof(AudioSource))]
public class _MainGame : MonoBehaviour
{
	// Assets
	public GameObject objectPrefab;
	/// <summary>
	/// Receives the sprite AddSprite returns for the starting cell when drawBoard runs.
	/// </summary>
	public Sprite infektedBlock;
	public Sprite selectedBlock;
	/// <summary>
	/// Start multiplies this by 128 once, and the product goes to each AddSprite call next to the
	/// 128x128 cell size.
	/// </summary>
	public int collection;

	// Variables
	public UnityScript.Lang.Array blocks = new UnityScript.Lang.Array();
	/// <summary>
	/// levels() overwrites both defaults before the board is built. blocks holds the cells row by
	/// row, so index = row * X_blocks + col; on a 12-wide board, row 2, col 5 is index 29.
	/// </summary>
	public int X_blocks = 20;
	public int Y_blocks = 10;
	/// <summary>
	/// Random.Range(int, int) excludes its upper bound, so offsets run minRand to maxRand - 1. With
	/// maxRand 4, only infekted, cyan and yellow blocks appear.
	/// </summary>
	public int minRand = 1;
	public int maxRand = 6;
	/// <summary>
	/// Bites left this run. Each finished click removes one through updateScore, and it never drops
	/// below zero. On a win, SaveLevel may replace it with the saved best before the results screen
	/// shows it.
	/// </summary>
	public int bitesAmount = 21;
	/// <summary>
	/// Whole seconds of play, recomputed each playing frame by updateTimer; pausing freezes it
	/// through pausedTime.
	/// </summary>
	public int gameTimer;
	/// <summary>
	/// Seconds each flood-fill step and each extra collected region waits, which sets how fast an
	/// infection visibly spreads.
	/// </summary>
	public float wait = 0.2f;	

	// Explosions
	public Transform explosion40;
	/// <summary>
	/// infekt chooses among explosion40, explosion70 and explosion100 by the current blockSize.
	/// </summary>
	public Transform explosion70;
	public Transform explosion100;

	
	// scoring
	public Transform doblePoints; // texture with the word DOUBLE
	public Transform triplePoints; // texture with the word TRIPLE

	// Unit's Bite Bar
	public Texture2D biteBarBack;
	/// <summary>
	/// OnGUI swaps these fill textures by the share of bites left: full above one half, half down
	/// to one quarter, quarter at or below one quarter.
	/// </summary>
	public Texture2D biteBarFull;
	public Texture2D biteBarHalf;
	public Texture2D biteBarQuarter;
			
	// Fonts	
	public Font smallFont;
	public Font normalFont;
	public Font bigFont;

	// Explosion temp var
	private Transform explosion;
	
	// GUI stuff
	public GUISkin guiSkin;
	public GUISkin pauseSkin;
	public GUISkin webSkin;
	/// <summary>
	/// Full-screen overlay that fadefx darkens and clears. It is moved to x 0 before darkening and
	/// to x 1000 after it clears.
	/// </summary>
	public GameObject fader;
	public string MENUS;

	// UI toolkit
	public UIToolkit UIButtons;
	public UIToolkit UIText;
	
	// youLost screen
	private string YOULOST = " ---------------------- ";
	private UIButton youLostImage;
	private UIButton revengeBtn;
	private UIButton quitBtn;
	
		
	// youWin screen
	private string YOUWIN = " ---------------------- ";
	private UIButton youWinImage;
	private UIButton restartLevelWinBtn;
    private UIButton nextLevelBtn;
	
	private UIToggleButton headStar1;
	private UIToggleButton headStar2;
	private UIToggleButton headStar3;
	private UIButton score;
	private UIButton best;
	
	
	// pause screen
	private string PAUSED = " ---------------------- ";
	private UIButton pausedImage;
	private UIButton keepInfektingBtn;
    private UIButton restartLevelPausedBtn;	
	
	// scale of UI Button
	private float buttonScale;
	/// <summary>
	/// buttonScale is Screen.width / 800, set by setButtonsScale; the UIToolkit menu elements and
	/// the pause button are scaled by it.
	/// </summary>
	private float _screenWidth;
	private float _screenRatio;	// 800 / _screenWidth;
	
	// Var for managing blocks stuff
	private int infektStart;	// starting block (index)
	/// <summary>
	/// Cell edge in world units, 800 / X_blocks with integer division (10 wide gives 80). It also
	/// decides which explosion prefab infekt uses.
	/// </summary>
	private int blockSize;
	private int amount = 0; // block (index)
	private GameObject currentBlock;
	private RaycastHit hit;
	private SpriteManager spm;	
	
	/// <summary>
	/// True while the win or lose menu is up. It is set before their one-second delay, and it makes
	/// pauseMenu refuse to open.
	/// </summary>
	private bool aMenuIsShown = false;
	
	/// <summary>
	/// Rebuilt from tags by countInfekted after each infection. Its length is what Update and
	/// checkWinLoseState compare with totalBlocks, and it stays empty until the first infection.
	/// </summary>
	private UnityScript.Lang.Array totalInfekted = new UnityScript.Lang.Array();	// Store Infected blocks
	
	private bool blockBoard = false; 	// don't allow mouse input
	/// <summary>
	/// blBordTrigger and its timer form the short lock Points keeps after each infection. The timer
	/// rises 0.1 per frame up to blBordWaitTime (3), which is about 30 frames after the last
	/// infected block.
	/// </summary>
	private bool blBordTrigger = false;
    private float blBoardTimer = 0;
    private float blBordWaitTime = 3;		
	
	/// <summary>
	/// Refilled on each click with the blocks of the clicked colour that already touch the
	/// infection; collectInfektable then flood-fills from each of them.
	/// </summary>
	private UnityScript.Lang.Array dangerBlock = new UnityScript.Lang.Array(); // destroyed blocks smooth fx
	
	private UnityScript.Lang.Array explosionsContainer = new UnityScript.Lang.Array();
	
	// Time			
	private bool playing = false;
	/// <summary>
	/// gameTimer = Time.time - offsetTime + pausedTime. startTimer resets offsetTime when play
	/// resumes, and pauseMenu stores the seconds played so far in pausedTime. Paused at 30 s,
	/// resumed at Time.time 100 and read at 105, the timer gives 35.
	/// </summary>
	private float offsetTime;
	private float pausedTime = 0;
	
	
	// GUI stats	
	private bool showGui = false;
	
	// inPauseLocker -> can't mess with button during "paused" effect	
	private bool inPause = true;	// close after infection done	
	/// <summary>
	/// Counts 0.1 per frame in Update. Past 4 (about 41 frames) it clears inPause, which enables
	/// the pause controls and the win/lose check.
	/// </summary>
	private bool inPauseTrigger = false;
    private float inPauseTimer = 0;
	
	/// <summary>
	/// After pausing, resumePaTimer must pass 5 (about 51 frames) before resumePause lets Escape,
	/// Space or the keep-infekting button resume.
	/// </summary>
	private bool resumePaTrigger = false;
    private float resumePaTimer = 0;
	private bool resumePause = false;

	// Winning stats

	private int totalBlocks;
	
	// Var for scoring
	private UnityScript.Lang.Array scoreCount = new UnityScript.Lang.Array();	// store blocks used per chain
	private bool scoreTrigger = true;		// Bool for scoring
	private float scoreTimer = 0;			// Timer for scoring
    private float scoreWaitTime = 3;		// Wait time for scoring
	/// <summary>
	/// Holds the last bonus paid by Points: chain length times 100 for the double tier, or times
	/// 200 for the triple tier.
	/// </summary>
	private int scoreMult = 0;
	private int totalScore = 0;
	
	// Bonus Points
	private int bonusPoints = 0;
	/// <summary>
	/// Makes BonusPointsHandler add its bonus only once per scene.
	/// </summary>
	private bool calcPoints = true;
		
	// nextLevel delay
	private bool nextLvlTrigger = false;
	/// <summary>
	/// Update reloads the scene once this reaches 3 at 0.1 per frame, about 30 frames after
	/// nextLvlTrigger is set.
	/// </summary>
	private float nextLvlTimer = 0;
	
	// gameOver
	private bool gameOver = false;
	
	// game ended 
	private bool gameWon;
	/// <summary>
	/// gameWon and gameLost choose which results overlay OnGUI draws; replayLevel also reads
	/// gameWon to step the level back.
	/// </summary>
	private bool gameLost;

	// updating SAVE
	private string lvlStat;
	/// <summary>
	/// Saved stats are one string per level under "level_N", in the form "N bites points time",
	/// split on spaces. A new record starts as "N 0 0 999".
	/// </summary>
	private string[] lvlStatSplit;
	private int bites;
	private int points;
	private int gTime;
	private bool newBites;
	private bool newPoints;
	private bool newGameTime;
	/// <summary>
	/// Set by the win branch of checkWinLoseState and cleared by SaveLevel. This way the save runs
	/// once, although OnGUI calls SaveLevel on every GUI event of the win screen.
	/// </summary>
	private bool checkScores = false;
	/// <summary>
	/// Snapshot of this run's score, bites and time, taken before SaveLevel overwrites the live
	/// fields with the saved bests.
	/// </summary>
	private int thisLvlPoints;
	private int thisLvlBites;
	private int thisLvlTime;
	
	// delay block board at Start
	private bool blockBoardTrigger = true;
    /// <summary>
    /// Start locks the board; Update clears the lock once this timer reaches 6 at 0.1 per frame,
    /// about 60 frames.
    /// </summary>
    private float blockBoardTimer = 0;
	
	// delay board display
	private bool displayTrigger = true;
    /// <summary>
    /// Counts 0.1 per OnGUI call on the win or lose screen; past 20 the stats labels and web
    /// buttons appear. DisplayOff resets it.
    /// </summary>
    private float displayTimer = 0;
	
	// fade out star
	private bool headStarsFade = false;
	/// <summary>
	/// Update lowers this by 0.02 per frame from 1, so the level's head stars fade out over about
	/// 50 frames after Start.
	/// </summary>
	private float headStarAlpha = 1;
	
	// head stars count
	private int pointsCount = 0;
	/// <summary>
	/// Each of the three star conditions sets its counter to 1 in HeadStarsHandler; totalPoints is
	/// their sum, from 0 to 3.
	/// </summary>
	private int bitesCount = 0;
	private int timeCount = 0;
	private int totalPoints;
	private string levelStats;
	
	// Bar Bite var
	float bitesPercent;
	/// <summary>
	/// startBites is the bite budget captured in Start, currentBites mirrors bitesAmount each
	/// frame, and bitesPercent is their ratio, which sets the bar width.
	/// </summary>
	float startBites;
	float currentBites;
	/// <summary>
	/// While the bar is at a quarter or less, each OnGUI call takes 0.1 off the off timer. After 50
	/// calls the fill hides for another 50 calls, then both timers reset to 5.
	/// </summary>
	private float biteBarOffTimer = 5;	// 5 seconds
	private float biteBarOnTimer = 5;	// back up again after x secs
	private bool biteBarTrigger = true;	// triggers fade in after x secs
	
	// last bite zero delay
	private bool zeroBites = false;
	/// <summary>
	/// Counts 0.05 per frame once bites are gone or the board is full, and starts checkWinLoseState
	/// past 2. infekt resets it, so the check waits until a chain stops spreading.
	/// </summary>
	private float zeroBitesTimer = 0;	
		
	// bonusFlow contained var's
	private bool displayBonus = false;
	private float displayBonusTimer = 0;
	/// <summary>
	/// Tier flags for Points. The double tier pays at 5 to 9 blocks in a chain; the triple tier,
	/// which needs both flags, pays at 10 or more.
	/// </summary>
	private bool bonusDoubleOn = false;
	private bool bonusTripleOn = false;
	private int timeForBonus = 15;	// 5 sec * amount is the totalTime

	
	// web check
	private bool onWebPlayer;

	// master audio
	public AudioClip bite;
	/// <summary>
	/// Object whose AudioSource plays the bite sound on each infection; clipWin and clipLose are
	/// played the same way for the results.
	/// </summary>
	public GameObject clipBite;

	public AudioClip error;

	public GameObject clipWin;
	
	public GameObject clipLose;

	public AudioClip clipMusic;
	
	// music variables
	private bool soundTrigger = false;
	
	// level var
	private int ppLevel;
	
	// texture pointer for Mouse pointer replacement
	public Texture aTexture;

	/// <summary>
	/// Maps ppLevel to grid width, height, colour count (maxRand), bite budget and starting cell
	/// index. The ranges are disjoint, so at most one block applies; ppLevel 0, the value when
	/// nothing is saved, falls in the first. Example: ppLevel 12 gives a 10x5 board, offsets 1 to
	/// 3, 4 bites and a start at index 25, which is row 2, column 5.
	/// </summary>
	public virtual void levels() {
		// 1 - 10
		if (ppLevel < 10) {
			// 32 cells; infektStart 20 is row 2, column 4.
			X_blocks = 8;
			Y_blocks = 4;
			maxRand = 4;
			bitesAmount = 3 ;
			infektStart = 20;
		}
		// 2
		if (ppLevel >= 10 && ppLevel < 15) { 
			X_blocks = 10;
			Y_blocks = 5;
			maxRand = 4;
			bitesAmount = 4;
			infektStart = 25;
		}
	
		// 3
		if (ppLevel >= 15 && ppLevel < 20) {
			X_blocks = 10;
			Y_blocks = 5;
			maxRand = 4;
			bitesAmount = 4;
			infektStart = 25;
		}
		// 4
		if (ppLevel >= 20 && ppLevel < 25) {
			X_blocks = 10;
			Y_blocks = 5;
			maxRand = 5;
			bitesAmount = 6;
			infektStart = 25;
		}
		// 5
		if (ppLevel >= 25 && ppLevel < 30) {
			X_blocks = 10;
			Y_blocks = 5;
			maxRand = 5;
			bitesAmount = 6;
			infektStart = 25;
		}
		// 6
		if (ppLevel >= 30 && ppLevel < 35) {
			X_blocks = 10;
			Y_blocks = 5;
			maxRand = 5;
			bitesAmount = 6;
			infektStart = 25;
		}
		// 7
		if (ppLevel >= 35 && ppLevel < 40) {
			X_blocks = 12;
			Y_blocks = 6;
			maxRand = 5;
			bitesAmount = 7;
			infektStart = 42;
		}
		// 8
		if (ppLevel >= 40 && ppLevel < 45) {
			X_blocks = 12;
			Y_blocks = 6;
			maxRand = 5;
			bitesAmount = 7;
			infektStart = 42;
		}
		// 9
		if (ppLevel >= 45 && ppLevel < 50) {
			X_blocks = 12;
			Y_blocks = 6;
			maxRand = 5;
			bitesAmount = 7;
			infektStart = 42;
		}
	
		// 10
		if (ppLevel >= 50 && ppLevel < 55) {
			X_blocks = 12;
			Y_blocks = 6;
			maxRand = 6;
			bitesAmount = 9;
			infektStart = 42;
		}
		// 11
		if (ppLevel >= 55 && ppLevel < 60) {
			X_blocks = 12;
			Y_blocks = 6;
			maxRand = 6;
			bitesAmount = 9;
			infektStart = 42;
		}
		// 12
		if (ppLevel >= 60 && ppLevel < 65) {
			X_blocks = 12;
			Y_blocks = 6;
			maxRand = 6;
			bitesAmount = 9;
			infektStart = 42;
		}
		// 13
		if (ppLevel >= 65 && ppLevel < 70) {
			X_blocks = 12;
			Y_blocks = 6;
			maxRand = 6;
			bitesAmount = 9;
			infektStart = 42;
		}
	
		// 14
		if (ppLevel >= 70 && ppLevel < 75) {
			X_blocks = 14;
			Y_blocks = 7;
			maxRand = 6;
			bitesAmount = 10;
			infektStart = 49;
		}
		// 15
		if (ppLevel >= 75 && ppLevel < 80) {
			X_blocks = 14;
			Y_blocks = 7;
			maxRand = 6;
			bitesAmount = 10;
			infektStart = 49;
		}
		// 16
		if (ppLevel >= 80 && ppLevel < 85) {
			X_blocks = 14;
			Y_blocks = 7;
			maxRand = 6;
			bitesAmount = 10;
			infektStart = 49;
		}
		// 17
		if (ppLevel >= 85 && ppLevel < 90) {
			X_blocks = 14;
			Y_blocks = 7;
			maxRand = 6;
			bitesAmount = 10;
			infektStart = 49;
		}
	
		// 18
		if (ppLevel >= 90 && ppLevel < 95) {
			X_blocks = 14;
			Y_blocks = 7;
			maxRand = 7;
			bitesAmount = 13;
			infektStart = 49;
		}
		// 19
		if (ppLevel >= 95 && ppLevel < 100) {
			X_blocks = 14;
			Y_blocks = 7;
			maxRand = 7;
			bitesAmount = 13;
			infektStart = 49;
		}
		// 20
		if (ppLevel >= 100 && ppLevel < 105) {
			X_blocks = 14;
			Y_blocks = 7;
			maxRand = 7;
			bitesAmount = 13;
			infektStart = 49;
		}
		// 21
		if (ppLevel >= 105 && ppLevel < 110) {
			X_blocks = 14;
			Y_blocks = 7;
			maxRand = 7;
			bitesAmount = 13;
			infektStart = 49;
		}
		// 22
		if (ppLevel >= 110 && ppLevel < 115) {
			X_blocks = 14;
			Y_blocks = 7;
			maxRand = 7;
			bitesAmount = 13;
			infektStart = 49;
		}
		// 23
		if (ppLevel >= 115 && ppLevel < 120) {
			X_blocks = 16;
			Y_blocks = 8;
			maxRand = 7;
			bitesAmount = 14;
			infektStart = 56;
		}
		// 24
		if (ppLevel >= 120 && ppLevel < 125) {
			X_blocks = 16;
			Y_blocks = 8;
			maxRand = 7;
			bitesAmount = 14;
			infektStart = 56;
		}
		// 25
		if (ppLevel >= 125 && ppLevel < 130) {
			X_blocks = 16;
			Y_blocks = 8;
			maxRand = 7;
			bitesAmount = 14;
			infektStart = 56;
		}
		// 26
		if (ppLevel >= 130 && ppLevel < 135) {
			X_blocks = 16;
			Y_blocks = 8;
			maxRand = 7;
			bitesAmount = 14;
			infektStart = 56;
		}
		// 27
		if (ppLevel >= 135 && ppLevel < 140) {
			X_blocks = 16;
			Y_blocks = 8;
			maxRand = 7;
			bitesAmount = 14;
			infektStart = 56;
		}
	
		// 28
		if (ppLevel >= 140 && ppLevel < 145) {
			X_blocks = 16;
			Y_blocks = 8;
			maxRand = 8;
			bitesAmount = 16;
			infektStart = 56;
		}
		// 29
		if (ppLevel >= 145 && ppLevel < 150) {
			X_blocks = 16;
			Y_blocks = 8;
			maxRand = 8;
			bitesAmount = 16;
			infektStart = 56;
		}
		// 30
		if (ppLevel >= 150 && ppLevel < 155) {
			X_blocks = 16;
			Y_blocks = 8;
			maxRand = 8;
			bitesAmount = 16;
			infektStart = 56;
		}
		// 31
		if (ppLevel >= 155 && ppLevel < 160) {
			X_blocks = 16;
			Y_blocks = 8;
			maxRand = 8;
			bitesAmount = 16;
			infektStart = 56;
		}
		// 32
		if (ppLevel >= 160 && ppLevel < 165) {
			X_blocks = 16;
			Y_blocks = 8;
			maxRand = 8;
			bitesAmount = 16;
			infektStart = 56;
		}
		// 33
		if (ppLevel >= 165 && ppLevel < 170) {
			X_blocks = 16;
			Y_blocks = 8;
			maxRand = 8;
			bitesAmount = 16;
			infektStart = 56;
		}
	
		// 34
		if (ppLevel >= 170 && ppLevel < 175) {
			X_blocks = 18;
			Y_blocks = 9;
			maxRand = 8;
			bitesAmount = 18;
			infektStart = 80;
		}
		// 35
		if (ppLevel >= 175 && ppLevel < 180) {
			X_blocks = 18;
			Y_blocks = 9;
			maxRand = 8;
			bitesAmount = 18;
			infektStart = 80;
		}
		// 36
		if (ppLevel >= 180 && ppLevel < 185) {
			X_blocks = 18;
			Y_blocks = 9;
			maxRand = 8;
			bitesAmount = 18;
			infektStart = 80;
		}
		// 37
		if (ppLevel >= 185 && ppLevel < 190) {
			X_blocks = 18;
			Y_blocks = 9;
			maxRand = 8;
			bitesAmount = 18;
			infektStart = 80;
		}
		// 38
		if (ppLevel >= 190 && ppLevel < 195) {
			X_blocks = 18;
			Y_blocks = 9;
			maxRand = 8;
			bitesAmount = 18;
			infektStart = 80;
		}
		// 39
		if (ppLevel >= 195 && ppLevel < 200) {
			X_blocks = 18;
			Y_blocks = 9;
			maxRand = 8;
			bitesAmount = 18;
			infektStart = 80;
		}
	
		// 40
		if (ppLevel >= 200 && ppLevel < 250) {
			X_blocks = 20;
			Y_blocks = 10;
			maxRand = 8;
			bitesAmount = 21;
			infektStart = 110;
		}
		// 41 - R Arena
		if (ppLevel >= 250) {
			// With infektStart 0, the forced infected cell is the first one, row 0 column 0.
			X_blocks = 30;
			Y_blocks = 15;
			maxRand = 8;
			bitesAmount = 36;
			infektStart = 0;
		}		
	}

	/// <summary>
	/// Called from OnGUI on each event of the win screen, but the checkScores gate runs the body
	/// once per win. level is the already-raised ppLevel, so level - 1 is the level just played.
	/// The body adds the bonus points and snapshots this run. It then merges with the stored
	/// record, keeping the most bites left, the highest score and the lowest non-zero time, and
	/// writes those back into the live fields for the best column.
	/// </summary>
	public virtual void SaveLevel(int level) {
		if (checkScores) {
			BonusPointsHandler();
			
			thisLvlPoints = totalScore;
			thisLvlBites = bitesAmount;
			thisLvlTime = gameTimer;
			
			if (PlayerPrefs.GetInt("level") <= 200) {
			
				// save this level stats... bitesToUse points time			
				if (PlayerPrefs.HasKey("level_" + (level - 1))) {
					lvlStat = PlayerPrefs.GetString("level_" + (level - 1));
					lvlStatSplit = lvlStat.Split(' ');
					
					// Example: stored "5 2 3000 40" and a run with 1 bite, 2500 points and 35 s
					// leave bitesAmount 2, totalScore 3000 and gameTimer 35, and write "5 2 3000
					// 35".
					bites = System.Int32.Parse(lvlStatSplit[1]);
					points = System.Int32.Parse(lvlStatSplit[2]);
					gTime = System.Int32.Parse(lvlStatSplit[3]);
					
					if (bites > bitesAmount) 
						bitesAmount = bites;
						
					if (points >  totalScore)
						totalScore = points;
						
					// A stored time of zero is never taken as the best; the default 999 is
					// replaced by any faster run.
					if(gTime < gameTimer && gTime != 0 )
						gameTimer = gTime;
						
					PlayerPrefs.SetString("level_" + (level - 1), (level - 1 + " " + bitesAmount + " " + totalScore + " " + gameTimer));
				}
			}
			
			// Level checker by points / scoring
			PlayerPrefs.SetInt("level", level);
			// Unlocks the next level by storing level. Its record is seeded with the default
			// string only if none exists, so a replayed level keeps its history.
			if (!PlayerPrefs.HasKey("level_" + level))
				PlayerPrefs.SetString("level_"+ level, (level + " " + "0" + " " + "0" + " " + "999"));
				
			// Lights the head stars from the record just written for the level that was played.
			HeadStarsHandler(level - 1);
			
			checkScores = false;
			
		}
		
	}
	
	// Set the button scale
	public virtual void setButtonsScale() {	
		_screenWidth = Screen.width;
		// buttonScale ends up as Screen.width / 800. At 1024 px, _screenRatio is 0.78125 and
		// buttonScale is 1.28; at 800 px, both are 1.
		_screenRatio = 800 / _screenWidth;
		buttonScale = 1 / _screenRatio;
	}	
	
	/// <summary>
	/// Order matters here. levels() must run before startBites, timeForBonus and totalBlocks are
	/// derived, and every UIToolkit element must exist before HeadStarsHandler marks stars
	/// selected. The board is only built after the two-second wait.
	/// </summary>
	public virtual IEnumerator Start() {
		// The system cursor is hidden; OnGUI draws aTexture at the mouse position instead.
		Screen.showCursor = false;

		collection = collection * 128;
	
		// setting button Scale 
		setButtonsScale();


		// Start Level -1 == tutorial 
		if (PlayerPrefs.GetString("tutorial") == "done") {
			// A "done" tutorial flag starts the player at level 1 once and switches the flag to
			// "off". Otherwise the saved level is used, which is 0 when none is stored.
			ppLevel = 1;
			PlayerPrefs.SetString("tutorial", "off");
		} 
		else ppLevel = PlayerPrefs.GetInt("level");	
		
		levels();		
		startBites = bitesAmount;
		
		// Bonus time grows with the level band; below 50, the field keeps its default of 15
		// seconds.
		if (ppLevel >= 50 && ppLevel < 70) 
			timeForBonus = 20;
		
		if (ppLevel >= 70 && ppLevel < 90) 
			timeForBonus = 25;
		
		if (ppLevel >= 90 && ppLevel < 140) 
			timeForBonus = 30;
		
		if (ppLevel >= 140 && ppLevel < 170) 
			timeForBonus = 50;
		
		if (ppLevel >= 170 && ppLevel < 200) 
			timeForBonus = 60;
		
		if (ppLevel >= 200 && ppLevel < 250) 
			timeForBonus = 80;
		
		if (ppLevel >= 250) 
			timeForBonus = 250;

		// The win test needs this many cells tagged infekted.
		totalBlocks = X_blocks * Y_blocks;
		
		// Responsive to screen size, bigger for bigger screens
		if (Screen.width > 800) {
			guiSkin.font = bigFont;
			pauseSkin.font = bigFont;
			webSkin.font = bigFont;
		}
		else{
			guiSkin.font = normalFont;
			pauseSkin.font = normalFont;
			webSkin.font = normalFont;
		}
			
		// Overriding for some way to small screens
		if (Screen.width < 800) {
			// Runs after the if/else, so below 800 px the small font replaces the normal one.
			// Exactly 800 px keeps the normal font, and above 800 px the big one is used.
			guiSkin.font = smallFont;
			pauseSkin.font = smallFont;
			webSkin.font = smallFont;
		}

		// youLostStuff
		
		revengeBtn = UIButton.create(UIButtons,"revenge_NORMAL.png", "revenge_CLICK.png", 0, 0, 5);
		// Each menu element is created, given a first position, wired to its handler if it is a
		// button, and scaled. The menus then move on and off screen with positionTo tweens.
		revengeBtn.positionFromTopLeft(-5f, 0f);
		revengeBtn.normalTouchOffsets = new UIEdgeOffsets((int)(-revengeBtn.height * 0.2f));
		revengeBtn.onTouchUpInside += revengeHandler;
		revengeBtn.scale = new Vector3(buttonScale, buttonScale, revengeBtn.scale.z);
		
		youLostImage = UIButton.create(UIButtons,"youlost.png", "youlost.png", 0, 0, -10);
		youLostImage.positionFromTopLeft(5f, 0f);
		youLostImage.normalTouchOffsets = new UIEdgeOffsets(-200);
		youLostImage.scale = new Vector3(buttonScale, buttonScale, youLostImage.scale.z);
		
		
		// pausedStuff
		keepInfektingBtn = UIButton.create(UIButtons, "KeepInfekting_NORMAL.png", "KeepInfekting_CLICK.png", 0, 0, 5);
		keepInfektingBtn.positionFromTopLeft(0f, -5f);
		keepInfektingBtn.onTouchUpInside += keepInfektingHandler;
		keepInfektingBtn.scale = new Vector3(buttonScale, buttonScale, keepInfektingBtn.scale.z);
		
		restartLevelPausedBtn = UIButton.create(UIButtons, "RestartLevel_NORMAL.png", "RestartLevel_CLICK.png", 0, 0, 2);
		restartLevelPausedBtn.positionFromTopLeft(0f, 5f);
		restartLevelPausedBtn.onTouchUpInside += restartLevelHandler;
		restartLevelPausedBtn.scale = new Vector3(buttonScale, buttonScale, restartLevelPausedBtn.scale.z);
		
		pausedImage = UIButton.create(UIButtons,"paused.png", "paused.png", 0, 0, 0);
		pausedImage.positionFromTopLeft(5f, 0f);
		pausedImage.scale = new Vector3(buttonScale, buttonScale, pausedImage.scale.z);
		
		
		// winStuff
		score = UIButton.create(UIButtons,"scoreLabels_02.png", "scoreLabels_02.png", 0, 0, 0);
		score.positionFromTopLeft(5f, 0f);
		score.normalTouchOffsets = new UIEdgeOffsets(-200);
		score.scale = new Vector3(buttonScale, buttonScale, score.scale.z);
		
		restartLevelWinBtn = UIButton.create(UIButtons, "restart_NORMAL.png", "restart_CLICK.png", 0, 0, 2);
		restartLevelWinBtn.positionFromTopLeft(0f, -5f);
		restartLevelWinBtn.onTouchUpInside += restartLevelHandler;
		restartLevelWinBtn.scale = new Vector3(buttonScale, buttonScale, restartLevelWinBtn.scale.z);
        
		nextLevelBtn = UIButton.create(UIButtons, "nextLevel_NORMAL.png", "nextLevel_CLICK.png", 0, 0, 2);
		nextLevelBtn.positionFromTopLeft(0f, 5f);
		nextLevelBtn.onTouchUpInside += nextLevelHandler;
		nextLevelBtn.scale = new Vector3(buttonScale, buttonScale, nextLevelBtn.scale.z);

		best = UIButton.create(UIButtons,"scoreLabels_best_01.png", "scoreLabels_best_01.png", 0, 0, 0);
		best.positionFromTopLeft(5f, 0f);
		best.normalTouchOffsets = new UIEdgeOffsets(-200);
		best.scale = new Vector3(buttonScale, buttonScale, best.scale.z);
		
		// The three head stars are toggle buttons whose selected state marks an earned star; they
		// start unselected.
		headStar1 = UIToggleButton.create("headDimm.png", "headColor.png", "headDimm.png", 0, 0);
		headStar1.positionFromTopLeft(5f, 0f);
		headStar1.normalTouchOffsets = new UIEdgeOffsets(-200);
		headStar1.selected = false;
		
		headStar1.scale = new Vector3(buttonScale, buttonScale, headStar1.scale.z);
		
		headStar2 = UIToggleButton.create("headDimm.png", "headColor.png", "headDimm.png", 0, 0);
		headStar2.positionFromTopLeft(5f, 0f);
		headStar2.selected = false;
		headStar2.normalTouchOffsets = new UIEdgeOffsets(-200);
		
		headStar2.scale = new Vector3(buttonScale, buttonScale, headStar2.scale.z);
			
		headStar3 = UIToggleButton.create("headDimm.png", "headColor.png", "headDimm.png", 0, 0);
		headStar3.positionFromTopLeft(5f, 0f);
		headStar3.normalTouchOffsets = new UIEdgeOffsets(-200);
		headStar3.selected = false;

		headStar3.scale = new Vector3(buttonScale, buttonScale, headStar3.scale.z);

		youWinImage = UIButton.create(UIButtons,"won_sd_NORMAL.png", "won_sd_NORMAL.png", 0, 0, 10);
		youWinImage.positionFromTopLeft(5f, 0f);
		youWinImage.scale = new Vector3(buttonScale, buttonScale, youWinImage.scale.z);
		
		// quitBtn is created without a toolkit argument and scaled to two thirds of the other
		// buttons.
		quitBtn = UIButton.create("quit_sd_NORMAL.png", "quit_sd_CLICK.png", 0, 0);
		quitBtn.positionFromTopLeft(5f, 0f);
		quitBtn.normalTouchOffsets = new UIEdgeOffsets(-20);
		quitBtn.onTouchUpInside += quitHandler;
		quitBtn.scale = new Vector3(buttonScale / 1.5f, buttonScale / 1.5f, quitBtn.scale.z);

		
		// specify the hovered state
		revengeBtn.hoveredUVframe = UI.firstToolkit.uvRectForFilename("revenge_OVER.png");
		keepInfektingBtn.hoveredUVframe = UI.firstToolkit.uvRectForFilename("KeepInfekting_OVER.png");
		restartLevelPausedBtn.hoveredUVframe = UI.firstToolkit.uvRectForFilename("RestartLevel_OVER.png");
		quitBtn.hoveredUVframe = UI.firstToolkit.uvRectForFilename("quit_sd_OVER.png");
		restartLevelWinBtn.hoveredUVframe = UI.firstToolkit.uvRectForFilename("restart_OVER.png");
        nextLevelBtn.hoveredUVframe = UI.firstToolkit.uvRectForFilename("nextLevel_OVER.png");

		// Shows the saved stars for the level about to be played, at half size; Update fades them
		// out after the wait below.
		HeadStarsHandler(ppLevel);
		headStar1.scale = new Vector3((0.5f) * buttonScale, (0.5f) * buttonScale, headStar1.scale.z);
		headStar2.scale = new Vector3((0.5f) * buttonScale, (0.5f) * buttonScale, headStar2.scale.z);
		headStar3.scale = new Vector3((0.5f) * buttonScale, (0.5f) * buttonScale, headStar3.scale.z);

		// Stop board interaction
		blockBoard = true;
		// The board is locked while waiting. The start countdown in Update also clears blockBoard
		// after about 60 frames.
		yield return new WaitForSeconds (2);		
		
		// Starts the countdown that enables pausing and fades the overlay away; the fade's
		// completion calls startTimer. It then starts the music and lays out the grid.
		inPauseTrigger = true;
		fadefx("fadeout");
		headStarsFade = true;
		audio.Play();
		drawBoard(X_blocks, Y_blocks);

	}
	
	// keepInfekting action
	public virtual void keepInfektingHandler(UIButton sender) {
		
		// Acts only once resumePause is set and the game is not over. It slides the pause menu
		// out, unlocks the board, restarts the clock through the fade-out callback, and re-arms
		// the countdown that re-enables pausing. audio.Play resumes the music that ControlSound
		// paused.
		if (resumePause && !gameOver) {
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
		
	// restart level action
	public virtual void restartLevelHandler(UIButton sender) {		
		// Slides away whichever menu is up: the pause menu when the level is not won, the win
		// screen otherwise. replayLevel then reloads the scene after a second.
		if (!gameWon) {
			pausedImage.positionTo(0.5f, new Vector3(245, 1000, 6), Easing.Quintic.easeOut);
			keepInfektingBtn.positionTo(1.5f, new Vector3(-1000, -125, 5), Easing.Quintic.easeOut);
			restartLevelPausedBtn.positionTo(1.5f, new Vector3(Screen.width + restartLevelPausedBtn.width, -175, 2), Easing.Quintic.easeOut);
		}
		
		// if player won
		if (gameWon) {
			youWinImage.positionTo(0.5f, new Vector3(250, -2000, 10), Easing.Quintic.easeOut);
			score.positionTo(0.5f, new Vector3(100, Screen.height + score.height, 0), Easing.Quintic.easeOut);
			best.positionTo(0.5f, new Vector3(100, 1000, 0), Easing.Quintic.easeOut);
			restartLevelWinBtn.positionTo(1.0f, new Vector3(-1000, 100, 2), Easing.Quintic.easeOut);
			nextLevelBtn.positionTo(1.2f, new Vector3(Screen.width + nextLevelBtn.width, 160, 2), Easing.Quintic.easeOut);
			headStar1.positionTo(1.4f, new Vector3(Screen.width*0.30f, -1600, 0), Easing.Quintic.easeOut);
            headStar2.positionTo(1.4f, new Vector3(Screen.width*0.40f, -1600, 0), Easing.Quintic.easeOut);
            headStar3.positionTo(1.4f, new Vector3(Screen.width*0.50f, -1600, 0), Easing.Quintic.easeOut);
		}
		quitBtn.positionTo(0.5f, new Vector3(2000, -275, 0), Easing.Quintic.easeIn);
		
		DisplayOff();
		StartCoroutine(replayLevel());

	}

    // next level action
    public virtual void nextLevelHandler(UIButton sender) {		
		// Clears the win screen and arms nextLvlTrigger. Update reloads the scene about 30 frames
		// later, and Start then reads the level number SaveLevel stored.
		youWinImage.positionTo(0.5f, new Vector3(250, -2000, 10), Easing.Quintic.easeOut);
		score.positionTo(0.5f, new Vector3(100, 1000, 0), Easing.Quintic.easeOut);
		best.positionTo(0.5f, new Vector3(100, 1000, 0), Easing.Quintic.easeOut);
		restartLevelWinBtn.positionTo(1.0f, new Vector3(-1000, 100, 2), Easing.Quintic.easeOut);
		nextLevelBtn.positionTo(1.2f, new Vector3(Screen.width + nextLevelBtn.width, 160, 2), Easing.Quintic.easeOut);
		headStar1.positionTo(1.4f, new Vector3(Screen.width*0.30f, -1600, 0), Easing.Quintic.easeOut);
        headStar2.positionTo(1.4f, new Vector3(Screen.width*0.40f, -1600, 0), Easing.Quintic.easeOut);
        headStar3.positionTo(1.4f, new Vector3(Screen.width*0.50f, -1600, 0), Easing.Quintic.easeOut);

		quitBtn.positionTo(0.5f, new Vector3(2000, -275, 0), Easing.Quintic.easeIn);

		DisplayOff();
        nextLvlTrigger = true;
	}
	
	// player chose revenge
	public virtual void revengeHandler(UIButton sender) {
		// Same reload path as restart, from the lose screen; replayLevel keeps the level because
		// gameWon is false.
		youLostImage.positionTo(0.5f, new Vector3(200, 1000, 0), Easing.Quintic.easeIn);
		revengeBtn.positionTo(0.5f, new Vector3(130, -2000, 0), Easing.Quintic.easeIn);
		quitBtn.positionTo(0.5f, new Vector3(2000, -275, 0), Easing.Quintic.easeIn);

		StartCoroutine(replayLevel());
		
	}

	// player chose quit
	public virtual void quitHandler(UIButton sender) {
		// Stops the win-screen drawing, then loads the start menu scene.
		DisplayOff();
		Application.LoadLevel("startMenu");
	}	
	
	// turn on or off the time to start counting (keep track of real game time)
	public virtual void startTimer() {
		// Called by iTween when a fade-out finishes. Resetting offsetTime here is what keeps
		// paused time out of gameTimer.
		offsetTime = Time.time;
		playing = true;
		showGui = true;
		aMenuIsShown = false;
	}

	// fade to and fro
	public virtual void fadefx(string effect){
		// fadein moves the overlay to x 0 at once, darkens it to 0.9 after 0.2 s, then calls
		// guiToogle(0). fadeout clears it over 0.5 s after 0.1 s and calls startTimer. It moves
		// the overlay to x 1000 only at 0.6 s, once the fade has ended. Any other string does
		// nothing.
		if (effect == "fadein") {	

			iTween.FadeTo(fader,iTween.Hash("delay",0.2f, "alpha",0.9f, "time",0.4f, "onComplete","guiToogle", "oncompleteparams",0, "oncompletetarget",gameObject));
			iTween.MoveTo(fader, iTween.Hash("delay", 0, "x", 0 ,"time", .01f));

		}
		if (effect == "fadeout") {
			iTween.FadeTo(fader,iTween.Hash("delay",0.1f, "alpha",0, "time",0.5f, "onComplete","startTimer", "oncompletetarget",gameObject));
			iTween.MoveTo(fader, iTween.Hash("delay", 0.6f, "x", 1000 ,"time", .01f));
		}
	}

	// warm up delay and stats menus
	public virtual IEnumerator inGameMenu(string menu) {
		// specify the action based on the menu		
		if (menu == "start") {
			// "start" loads the game scene directly; "play" and "nextLevel" go through
			// replayLevel's one-second delay.
			Application.LoadLevel("infekted_v02");
		}
		
		if (menu == "play") {
			StartCoroutine(replayLevel());
		}

		if (menu == "nextLevel") {
			StartCoroutine(replayLevel());
		}
		
		if (menu == "pause") {
			// Pause menu targets are fractions of the screen size, so the menu lands in the same
			// place at any resolution; quitBtn goes to the bottom edge.
			pausedImage.positionTo(0.5f, new Vector3(Screen.width*0.5f - pausedImage.width*0.5f, 0, 10), Easing.Quintic.easeOut);
			keepInfektingBtn.positionTo(1.5f, new Vector3(Screen.width*0.15f, -(Screen.height*0.5f) + keepInfektingBtn.height*0.5f, 5), Easing.Quintic.easeOut);
			restartLevelPausedBtn.positionTo(1.5f, new Vector3(Screen.width*0.47f, -(Screen.height*0.55f) + restartLevelPausedBtn.height*0.5f, 2), Easing.Quintic.easeOut);
			quitBtn.positionTo(1.0f, new Vector3(0, -Screen.height + quitBtn.height, 0), Easing.Quintic.easeOut);

		}
		
		// Post delay 1 sec so player doesn't miss the fun
		if (menu == "lost") {
			// Set before the wait, so a pause request during the delay is refused by pauseMenu.
			aMenuIsShown = true;
			yield return new WaitForSeconds(1);
			youLostImage.positionTo(0.5f, new Vector3(Screen.width*0.65f - youLostImage.width*0.5f, 0, 0), Easing.Quintic.easeOut);
			revengeBtn.positionTo(1.5f, new Vector3(Screen.width*0.5f - revengeBtn.width*0.5f, -50, 0), Easing.Quintic.easeOut);
			quitBtn.positionTo(1.0f, new Vector3(0, -Screen.height + quitBtn.height, 0), Easing.Quintic.easeOut);			
		}
		
		// Post delay 1 sec so player doesn't miss the fun					
		if (menu == "win") {		
			aMenuIsShown = true;
			yield return new WaitForSeconds(1);
			youWinImage.positionTo(0.5f, new Vector3(Screen.width*0.5f - youWinImage.width*0.4f, 0, 10), Easing.Quintic.easeOut);
			restartLevelWinBtn.positionTo(1.5f, new Vector3(restartLevelWinBtn.width*0.2f, -50, 2), Easing.Quintic.easeOut);
			nextLevelBtn.positionTo(1.5f, new Vector3(Screen.width - nextLevelBtn.width * 1.15f, -80, 2), Easing.Quintic.easeOut);	
			score.positionTo(1.5f, new Vector3(Screen.width*0.30f, -Screen.height*0.6667f, 0), Easing.Quintic.easeOut);
			best.positionTo(1.5f, new Vector3(Screen.width*0.675f, -Screen.height*0.54f, 0), Easing.Quintic.easeOut);
			// Full opacity brings back the stars that the start fade left almost transparent.
			headStar1.color = new Vector4(1, 1, 1, 1);
			headStar2.color = new Vector4(1, 1, 1, 1);
			headStar3.color = new Vector4(1, 1, 1, 1);
			headStar1.positionTo(1.5f, new Vector3(Screen.width*0.5f - headStar1.width*1.5f, -Screen.height*0.4f, 0), Easing.Quintic.easeOut);
			headStar2.positionTo(1.5f, new Vector3(Screen.width*0.5f - headStar1.width*0.5f, -Screen.height*0.4f, 0), Easing.Quintic.easeOut);
			headStar3.positionTo(1.5f, new Vector3(Screen.width*0.5f + headStar1.width*0.5f, -Screen.height*0.4f, 0), Easing.Quintic.easeOut);
			quitBtn.positionTo(1.0f, new Vector3(-quitBtn.width*0.15f, -Screen.height + quitBtn.height, 0), Easing.Quintic.easeOut);
		}

	}

	// toogle method to get behind GUI on revenge and switch level
	public virtual void guiToogle(int n) {
		// iTween passes the oncompleteparams value here; fadein sends 0, which hides showGui.
		if (n==0)
			showGui = false;
		else 
			showGui = true;
		
	}
	
	/// <summary>
	/// Unity calls OnGUI once per GUI event, possibly several times a frame. The counters advanced
	/// here (blink timers, displayTimer) therefore move per event, not per second. It draws the HUD
	/// while playing, the delayed results, the web-player fallback buttons and the pause button,
	/// and draws the mouse texture last so it sits on top.
	/// </summary>
	public virtual void OnGUI() {

		// Shows stats and health bar and time counter
		if (playing) {						
			GUI.skin = guiSkin;			
			guiSkin.box.normal.background = biteBarBack;
			// The back box is drawn first at full width; the fill box drawn over it is scaled by
			// bitesPercent.
			GUI.Box(new Rect((Screen.width*0.625f), (Screen.height*0.05f), biteBarFull.width * 0.78f * buttonScale, biteBarFull.height*0.5f * buttonScale),string.Empty);
			
			// updating bite bar to current bites / startBites
			bitesPercent = currentBites / startBites;
			
			// Example: startBites 6 with 3 left gives 0.5, which picks the half texture, since the
			// full one needs more than 0.5. With 1 left the ratio is about 0.17, which picks the
			// quarter texture and starts blinking.
			if (bitesPercent > 0.5f)
				guiSkin.box.normal.background = biteBarFull;
				
			if (bitesPercent <= 0.5f && bitesPercent > 0.25f)
				guiSkin.box.normal.background = biteBarHalf;
			
			// The last bite also blinks when it is more than a quarter of the budget, for example
			// 1 of 3.
			if (bitesPercent <= 0.25f || bitesAmount == 1) {
				guiSkin.box.normal.background = biteBarQuarter;
				
				// blinking fx on the unit's bite bar 
				biteBarOffTimer -= 0.1f;
				if (biteBarOffTimer <= 0) {
					biteBarTrigger = false;
					
					biteBarOnTimer -= 0.1f;
					if (biteBarOnTimer <= 0) {
						biteBarOffTimer = 5;	// off timer
						biteBarOnTimer = 5;		// on timer
						biteBarTrigger = true;
					}
						
				}	
			}
				
			// stop bool			
			if (bitesPercent <= 0.0f) {
				// With no bites left, the fill is hidden and the blink timers are reset.
				biteBarTrigger = false;
				biteBarOffTimer = 5;	// off timer
				biteBarOnTimer = 5;		// on timer
			}
			
			if (biteBarTrigger) {
				// At exactly 1024 px wide, the fill uses a fixed 180x34 size and its own position
				// instead of the texture-based rectangle.
				if (Screen.width != 1024) GUI.Box(new Rect((Screen.width * 0.625f), (Screen.height*0.05f), biteBarFull.width * 0.78f * buttonScale * bitesPercent, biteBarFull.height * 0.5f * buttonScale), string.Empty);
				else GUI.Box(new Rect(Screen.width*0.205f, Screen.height*0.029f, 180 * buttonScale * bitesPercent, 34 * buttonScale), string.Empty);
			}
			
			
			guiSkin.label.normal.textColor = Color.yellow;
			// HUD labels show bites left, seconds played, level number and score, each in a
			// 300x150 rect placed by screen fraction.
			GUI.Label(new Rect(Screen.width*0.815f, Screen.height*0.08f,300,150),"" + bitesAmount);
			
			guiSkin.label.normal.textColor = new Vector4(0f, 0.9f, 0f, 1);
			GUI.Label(new Rect(Screen.width * 0.08f, Screen.height * 0.08f, 300, 150), "" + gameTimer);
						
			// level	
			GUI.Label(new Rect(Screen.width * 0.47f, Screen.height * 0.08f, 300, 150), "" + ppLevel);
			
			// Score display
			GUI.Label(new Rect(Screen.width * 0.24f, Screen.height * 0.08f, 300, 150), "" + totalScore);
					
		}
		
		// Game won delay display -----------------------------
		if (gameWon && displayTrigger) {
			            
            // Runs on every GUI event of the win screen; the checkScores gate in SaveLevel keeps
            // the merge and save to one pass.
            SaveLevel(ppLevel);
			displayTimer += 0.1f;
			if (displayTimer > 20) {
				GUI.skin = guiSkin;
				
				// display stats				
				GUI.Label(new Rect(Screen.width * 0.475f, Screen.height * 0.65f, 300, 150), "" + thisLvlPoints);
				GUI.Label(new Rect(Screen.width * 0.475f, Screen.height * 0.745f, 300, 150), "" + thisLvlBites);
				GUI.Label(new Rect(Screen.width * 0.475f, Screen.height * 0.8437f, 300, 150), "" + thisLvlTime);
					
				GUI.Label(new Rect(Screen.width * 0.6937f, Screen.height * 0.65f, 300, 150), "" + totalScore);
				GUI.Label(new Rect(Screen.width * 0.6937f, Screen.height * 0.745f, 300, 150), "" + bitesAmount);
				GUI.Label(new Rect(Screen.width * 0.6937f, Screen.height * 0.8437f, 300, 150), "" + gameTimer);

				
				// Immediate-mode buttons that repeat what the UIToolkit win-screen handlers do;
				// they are drawn only when onWebPlayer is true.
				if (onWebPlayer) {
					GUI.skin = webSkin;
					// next level button
					if (GUI.Button(new Rect(Screen.width - nextLevelBtn.width * 0.9f, Screen.height * 0.20f, nextLevelBtn.width * 0.6f, nextLevelBtn.height * 0.75f), "next level")) {
						youWinImage.positionTo(0.5f, new Vector3(250, -2000, 10), Easing.Quintic.easeOut);
						score.positionTo(0.5f, new Vector3(100, 1000, 0), Easing.Quintic.easeOut);
						best.positionTo(0.5f, new Vector3(100, 1000, 0), Easing.Quintic.easeOut);
						restartLevelWinBtn.positionTo(1.0f, new Vector3(-1000, 100, 2), Easing.Quintic.easeOut);
						nextLevelBtn.positionTo(1.2f, new Vector3(Screen.width + nextLevelBtn.width, 160, 2), Easing.Quintic.easeOut);
						headStar1.positionTo(1.2f, new Vector3( 2000, 000, 0), Easing.Quintic.easeOut);
						headStar2.positionTo(1.4f, new Vector3( 1500, 150, 0), Easing.Quintic.easeOut);
						headStar3.positionTo(1.5f, new Vector3( 1000, 300, 0), Easing.Quintic.easeOut);
						quitBtn.positionTo(0.5f, new Vector3(2000, -275, 0), Easing.Quintic.easeIn);
						
						DisplayOff();
                        nextLvlTrigger = true;
					}
					
					
					// restart level button
					if (GUI.Button(new Rect(Screen.width * 0.10f, Screen.height * 0.20f, nextLevelBtn.width * 0.6f, nextLevelBtn.height * 0.75f), "restart level")) {
                        if (gameWon) {
                            youWinImage.positionTo(0.5f, new Vector3(250, -2000, 10), Easing.Quintic.easeOut);
                            score.positionTo(0.5f, new Vector3(100, Screen.height + score.height, 0), Easing.Quintic.easeOut);
                            best.positionTo(0.5f, new Vector3(100, 1000, 0), Easing.Quintic.easeOut);
                            restartLevelWinBtn.positionTo(1.0f, new Vector3(-1000, 100, 2), Easing.Quintic.easeOut);
                            nextLevelBtn.positionTo(1.2f, new Vector3(Screen.width + nextLevelBtn.width, 160, 2), Easing.Quintic.easeOut);
                            headStar1.positionTo(1.2f, new Vector3( 2000, 000, 0), Easing.Quintic.easeOut);
                            headStar2.positionTo(1.4f, new Vector3( 1500, 150, 0), Easing.Quintic.easeOut);
                            headStar3.positionTo(1.5f, new Vector3( 1000, 300, 0), Easing.Quintic.easeOut);
                        }
						quitBtn.positionTo(0.5f, new Vector3(2000, -275, 0), Easing.Quintic.easeIn);

						DisplayOff();
						StartCoroutine(replayLevel());
					}
						
					// quit button
					if (GUI.Button(new Rect(10, Screen.height - nextLevelBtn.height * 0.75f, nextLevelBtn.width * 0.6f, nextLevelBtn.height * 0.75f), "Quit?")) {				
						DisplayOff();
						Application.LoadLevel("startMenu");
					}
				}
			}			
		}

		// Game over delay display -----------------------------
		if (gameLost && onWebPlayer) {
			GUI.skin = webSkin;
			displayTimer += 0.1f;
			if (displayTimer > 20) {
				// Revenge button
				if (GUI.Button(new Rect(Screen.width * 0.5f - revengeBtn.width * 0.5f, Screen.height * 0.32f, revengeBtn.width, revengeBtn.height*0.5f), "Revenge!")) {
					youLostImage.positionTo(0.5f, new Vector3(200, 1000, 0), Easing.Quintic.easeIn);
					revengeBtn.positionTo(0.5f, new Vector3(130, -2000, 0), Easing.Quintic.easeIn);
					quitBtn.positionTo(0.5f, new Vector3(2000, -275, 0), Easing.Quintic.easeIn);
					
					StartCoroutine(replayLevel());				
				}		
				
				
				// quit button
				if (GUI.Button(new Rect(quitBtn.width * 0.35f, Screen.height - nextLevelBtn.height * 0.55f, nextLevelBtn.width * 0.35f, nextLevelBtn.height * 0.35f), "Quit?")) {				
					DisplayOff();
					Application.LoadLevel("startMenu");
				}
			}
		}


		// PAUSED //// resume pause / paused -----------------------------
		if (resumePause && onWebPlayer) {
			GUI.skin = webSkin;
			
			// keep infekting
			if (GUI.Button(new Rect(Screen.width * 0.18f, Screen.height * 0.30f, nextLevelBtn.width * 0.8f, nextLevelBtn.height * 0.8f), "keep infekting")) {				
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
	
			// Restart level
			if (GUI.Button(new Rect(Screen.width - nextLevelBtn.width * 1.18f, Screen.height * 0.40f, nextLevelBtn.width * 0.8f, nextLevelBtn.height * 0.8f), "Restart level")) {				
				if (!gameWon) {
					pausedImage.positionTo(0.5f, new Vector3(245, 1000, 6), Easing.Quintic.easeOut);
					keepInfektingBtn.positionTo(1.5f, new Vector3(-1000, -125, 5), Easing.Quintic.easeOut);
					restartLevelPausedBtn.positionTo(1.5f, new Vector3(Screen.width + restartLevelPausedBtn.width, -175, 2), Easing.Quintic.easeOut);
				}
				quitBtn.positionTo(0.5f, new Vector3(2000, -275, 0), Easing.Quintic.easeIn);
				DisplayOff();
				StartCoroutine(replayLevel());	
				
			}	
			
			// quit button
			if (GUI.Button(new Rect(quitBtn.width * 0.25f, Screen.height - nextLevelBtn.height * 0.75f, nextLevelBtn.width * 0.6f, nextLevelBtn.height * 0.75f), "Quit?")) {				
				DisplayOff();
				Application.LoadLevel("startMenu");
			}		
		}
				
		
		// Pause button
		if (!inPause && !gameOver) {			
			GUI.skin = pauseSkin;
			// A square button 70 * buttonScale wide at the top right; it does the same as Escape
			// or Space in Update.
			if (GUI.Button(new Rect(Screen.width - 80* buttonScale, 10* buttonScale, 70* buttonScale, 70* buttonScale),"")) {
				inPause = true;
				soundTrigger = true;
				pauseMenu();
				resumePaTrigger = true;
			}
		}
		
		// Mouse overrider
				GUI.DrawTexture(new Rect(Input.mousePosition.x - 16 ,(Input.mousePosition.y * -1) + Screen.height - 32, 64, 64),aTexture);
		
	}

	// handler for "display" and gui groups
	public virtual void DisplayOff() {
		// Stops the win-screen block in OnGUI and resets displayTimer, so a later results screen
		// waits the full delay again.
		displayTrigger = false;
		displayTimer = 0;
	}
	
	// pause menu
	public virtual void pauseMenu() {
		// Refused while a win or lose menu is up. Otherwise it locks the board, darkens the
		// overlay, slides in the pause menu and freezes the clock: pausedTime keeps the seconds
		// played so far, and clearing playing stops updateTimer. Callers set inPause and
		// soundTrigger first, so the music fades out.
		if (!aMenuIsShown) {			
			blockBoard = true;
			fadefx("fadein");
			StartCoroutine(inGameMenu("pause"));
			pausedTime = gameTimer;
			playing = false;
		}else
			print("there's a menus on sight");

	}
	
	// re-starts level
	public virtual IEnumerator replayLevel() {
		// Post delay 1 sec so player doesn't miss the fun
		if (!gameWon) {
			// If the level was not won, the scene reloads after a second with the level number
			// unchanged. After a win, ppLevel was already raised, so it is lowered and stored
			// before reloading: winning level 12 stored 13, and restarting stores 12.
			yield return new WaitForSeconds(1);
			Application.LoadLevel("infekted_v02");
		} else
        {
            
            ppLevel--;
            PlayerPrefs.SetInt("level", ppLevel);
            yield return new WaitForSeconds(1);
			Application.LoadLevel("infekted_v02");
		}
			
	}
	
	// render a block
	public virtual int setBlock(int n) {
		// Pixel offset of a 128-wide cell in the sprite sheet: colour offset 3 gives 384, and
		// offset 1 is the infected cell used by infekt.
		int letterX = 128 * n;
		return letterX;
	}

	// draw the board of Infekted blocks
	public virtual void drawBoard(int x_size, int y_size) {
		// Builds the grid row by row, so the list index, the amount counter and i * x_size + j
		// always agree. floodFill and checkInfektable rely on that order for their ±1 and
		// ±X_blocks steps. Each block's name carries its index, column and row, which click
		// handling parses back.
		blocks.Clear();
		amount = 0;
		// Integer division: 800 / 12 = 66, so wide boards leave a few units unused.
		blockSize = 800 / x_size;
		
		

		GameObject go ;
		go = GameObject.Find("SpriteManager");
		spm =  go.GetComponent("LinkedSpriteManager") as SpriteManager;	

		for(int i = 0; i < y_size ; i++) {
			for(int j = 0; j < x_size; j++) {
				int offset = UnityEngine.Random.Range(minRand, maxRand);
				int col = j % x_size;
				int row = i % y_size;
				// Cells are centred on their squares, with a row about 800 units wide centred on x
				// = 0 and rows starting near y = -240. For 8x4 with size 100, x runs from -350 to
				// 350 and y from -190 to 110.
				GameObject block = (GameObject)Instantiate( objectPrefab, new Vector3( j * blockSize - (400 - blockSize / 2), i * blockSize - (240 - blockSize / 2), 0), Quaternion.identity);
		
				block.name = "block_" + amount + "_" + col + "_" + row;
				BoxCollider boxCollider = (BoxCollider)block.GetComponent(typeof(BoxCollider));
				// The collider matches the cell, so the raycast in Update hits whole cells.
				boxCollider.size = new Vector3(blockSize, blockSize, 1);
				block.transform.parent = transform; // to parent the blocks
		
				blocks.Add(block);
		
				currentBlock = blocks[amount] as GameObject;
		
				// colors
				switch(offset) {
				// Offset 1 yields a block that starts out already infected. Only offsets up to
				// maxRand - 1 are drawn, so 7 (black) appears only from maxRand 8.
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
				// The starting cell skips the colour sprite and gets the infected sprite below,
				// whatever colour was rolled.
				if (amount != infektStart) 			// starting block
								spm.AddSprite(blocks[amount] as GameObject, blockSize, blockSize, setBlock(offset),collection, 128, 128, false);																

				if (amount == infektStart) {		// starting block
					currentBlock.tag = "infekted";
					infektedBlock = spm.AddSprite(blocks[infektStart] as GameObject, blockSize, blockSize, setBlock(1),collection, 128, 128, false);
				}
				amount++;
			}
		}
	}
	
	/// <summary>
	/// True when any of the four orthogonal neighbours is tagged infekted; the block's own tag is
	/// not checked. Column and row guards stop wrap-around: on an 8-wide board, index 8 is column
	/// 0, so index 7 at the end of the previous row is not treated as its left neighbour. Missing
	/// neighbours stay empty strings.
	/// </summary>
	public virtual bool checkInfektable(int blockIndex) {
		bool isInfektable = false;
		
		int col = blockIndex % X_blocks;
		int row = blockIndex / X_blocks;
		
		string blockCheck1 = "";
		string blockCheck2 = "";
		string blockCheck3 = "";
		string blockCheck4 = "";
		
		if (col != 0)
			blockCheck1 = (blocks[blockIndex - 1] as GameObject).tag;
		if (col < X_blocks - 1)
			blockCheck2 = (blocks[blockIndex + 1] as GameObject).tag;
		if (row < Y_blocks - 1)
			blockCheck3 = (blocks[blockIndex + X_blocks] as GameObject).tag;
		if (row != 0)
			blockCheck4 = (blocks[blockIndex - X_blocks] as GameObject).tag;
		
		if (blockCheck3 == "infekted" || blockCheck4 == "infekted" || blockCheck1 == "infekted" || blockCheck2 == "infekted") 
			isInfektable = true;
		
		return isInfektable;
	}
	
	
	/// <summary>
	/// Handles one accepted click. It snapshots every block of the clicked colour that already
	/// touches the infection. It then flood-fills from the clicked block and, waiting `wait`
	/// seconds between them, from each snapshotted block, so every region of that colour bordering
	/// the infection is taken. Only after the loop is the board unlocked and one bite spent.
	/// </summary>
	public virtual IEnumerator collectInfektable(RaycastHit block, int blockIndex) {
		// Collect blocks of the same color and join with block selected by bitesAmount
		bool infektable = true;
		string currColor = block.transform.tag;
		
		dangerBlock.Clear();
		
		for (int i = 0; i < blocks.length; i++) {
			bool isInfektable = checkInfektable(i);
			
			if ((blocks[i] as GameObject).tag == currColor && isInfektable == infektable) 
				dangerBlock.Add(blocks[i]);
		}
		
		// The clicked block is also in dangerBlock; its second fill returns at once, because
		// floodFill infects it before its first yield.
		StartCoroutine(floodFill(blockIndex));
		
		for (int i = 0; i < dangerBlock.length; i++) {
			string name = (dangerBlock[i] as GameObject).name;
			string[] nameSplit = name.Split('_');
			int selBlock = System.Int32.Parse(nameSplit[1]);
			yield return new WaitForSeconds(wait);
			StartCoroutine(floodFill(selBlock));
		}

		blockBoard = false;
		updateScore();
	
	}
	
	/// <summary>
	/// Rescans all blocks and rebuilds totalInfekted from tags, rather than counting incrementally.
	/// </summary>
	public virtual int countInfekted() {
		int count = 0;
		totalInfekted.Clear();
		for (int i = 0; i < (blocks.length); i++) 
			if ((blocks[i] as GameObject).tag == "infekted") 
				totalInfekted.Add(blocks[i]);
		
		count = totalInfekted.length;
				
		return count;
	}
	
	/// <summary>
	/// Runs every frame from Update; scoreCount holds the blocks infected since the last click. The
	/// bonus waits while infekt keeps resetting scoreTimer. Once nothing has been infected for
	/// about 30 frames (timer past 3), a chain of 5 to 9 adds count * 100 and shows DOUBLE, and a
	/// chain of 10 or more adds count * 200 and shows TRIPLE. Example: 7 blocks earn 700 on top of
	/// their 700 base points, and 12 blocks earn 2400.
	/// </summary>
	public virtual void Points() {
		// Check for Bonus points off or on		
		// Double Points test bonus!
		// double Pts = 1 - 1   |   triple pts = 1 - 2

		if ( scoreCount.length >= 1 && scoreCount.length < 5 )
			scoreTrigger = true;
			
		// The first frame in this tier arms the double bonus and clears scoreTrigger. The triple
		// tier below arms only while scoreTrigger is false, so it depends on this tier having been
		// entered first.
		if ( scoreCount.length >= 5 && scoreCount.length < 10 ) {			
			if (scoreTrigger) {				
				bonusDoubleOn = true;
				scoreTimer = 0;
				scoreTrigger = false;
			}
			if (bonusDoubleOn && !bonusTripleOn) {
				scoreTimer += 0.1f;
				if (scoreTimer > scoreWaitTime) {
					scoreMult = scoreCount.length * 100;
					totalScore += scoreMult;
					
					//Double Points Prefab instantiate
					if (!displayBonus){
						Instantiate(doblePoints, doblePoints.position, doblePoints.rotation);
						displayBonus = true;
					}
					scoreTimer = 0;
					scoreWaitTime = 3;
					scoreTrigger = true;
					bonusTripleOn = false;
					bonusDoubleOn = false;
					displayBonus = false;
					// Clears off array
					scoreCount.Clear();
				}
			}
		}	

		// triple points		
		if (scoreCount.length >= 10) {
			if (!scoreTrigger) {				
				bonusTripleOn = true;
				scoreTimer = 0;
				scoreTrigger = true;
			}
			// Pays only with both flags set, so a triple payout also needs the double flag raised
			// earlier in the chain.
			if (bonusTripleOn && bonusDoubleOn) {
				scoreTimer += 0.1f;
				if (scoreTimer > scoreWaitTime) {
					scoreMult = scoreCount.length * 200;
					totalScore += scoreMult;
					
					//Triple Points Prefab instantiate
					if (!displayBonus){
						Instantiate(triplePoints, triplePoints.position, triplePoints.rotation);
						displayBonus = true;
					}
					scoreTimer = 0;
					scoreWaitTime = 3;
					scoreTrigger = true;
					bonusTripleOn = false;
					bonusDoubleOn = false;
					displayBonus = false;
					// Clears off array
					scoreCount.Clear();
				}
			}
		}
		
		//blockBoard
		
		if (blBordTrigger) {
			// blockBoard stays true for about 30 frames after the latest infection, then the lock
			// is released if play is running. If play has stopped (pause or end), the lock is kept
			// from about 11 frames on and the countdown is dropped.
			blBoardTimer += 0.1f;
			
			if (blBoardTimer < blBordWaitTime)
				blockBoard = true;
				
			if (blBoardTimer > blBordWaitTime && playing) {
					blockBoard = false;
					blBordTrigger = false;
					blBoardTimer = 0;
					blBordWaitTime = 3;
			}
			
			if (blBoardTimer > 1 && !playing) {
					blockBoard = true;
					blBordTrigger = false;
					blBoardTimer = 0;
					blBordWaitTime = 3;
			}
		
		}


	}
	
	/* bonus Points
	 * bites count 
	 * time left under a certain time
	 * triple or double scoring	
	 */
	
	public virtual void BonusPointsHandler() {
		// bonus points per bite left
		if (calcPoints) {
			
			// One-time end-of-level bonus: 500 per bite left, plus a time bonus for seconds played
			// measured against timeForBonus. With timeForBonus 15, up to 5 s gives 1000, 6 to 10 s
			// gives 500, 11 to 20 s gives 250, and more gives nothing. Example: 2 bites left in 8
			// s adds 1500 to totalScore.
			if (bitesAmount > 0)
			bonusPoints += (bitesAmount * 500);
			
			// scoring based on time to finish 5sec * bitesAmount(totalBlocks)
			if (gameTimer <= timeForBonus - 10)
				bonusPoints += 1000;
				
			if (gameTimer > timeForBonus - 10 && gameTimer <= timeForBonus - 5)
				bonusPoints += 500;
				
			if (gameTimer > timeForBonus - 5	&& gameTimer <= timeForBonus + 5)
				bonusPoints += 250;

			totalScore += bonusPoints;
	
			calcPoints = false;
		}
	}
	
	/* GAME STATS
	 * 
	 * Head stars
	 * 1 - star points > 1k
	 *	 
	 * 2 - bite count left higher than zero
	 *
	 * 3 - time <= timeForBonus
	 */
	
	// "headStarsHandler
	public virtual void HeadStarsHandler(int lvlToUse) {
			// levels up to 200 read the saved stats, higher levels use the current values
		if (PlayerPrefs.GetInt("level") <= 200) {
			// A missing record falls back to "N 0 0 999", which earns no star. Example with
			// timeForBonus 15: the record "7 0 1500 40" earns only the points star, since 0 bites
			// and 40 s fail the other two.
			levelStats = PlayerPrefs.GetString("level_" + (lvlToUse), lvlToUse + " 0 0 999");
			lvlStatSplit = levelStats.Split(' ');					
			bites = System.Int32.Parse(lvlStatSplit[1]);
			points = System.Int32.Parse(lvlStatSplit[2]);
			gTime = System.Int32.Parse(lvlStatSplit[3]);			
		} else {		
			bites = bitesAmount;
			points = totalScore;
			gTime = gameTimer;
		}

		// Star rules are more than 1000 points, a time within timeForBonus, and at least one bite
		// left. The sum picks how many stars are selected; a sum of 0 selects none here.
		if (points > 1000)
			pointsCount = 1;
	
		if (gTime <= timeForBonus)
			timeCount = 1;
		
		if (bites >= 1)
			bitesCount = 1;
			
			
		totalPoints = pointsCount + timeCount + bitesCount;
	
		switch (totalPoints) {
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

	// reduce bite amount when necessary
	public virtual void updateScore() {
		// Spends the bite for a finished click; at zero it stays zero.
		if (bitesAmount != 0)
			bitesAmount--;
	}
	
	// check for victory or defeat conditions
	public virtual IEnumerator checkWinLoseState() {
		// lose condition
		if (bitesAmount == 0 && totalInfekted.length != totalBlocks && !inPause) {
			
			// wait to see if we really lose
			yield return new WaitForSeconds(0.7f);
			
			// Lose: no bites, the board is not full, and the pause countdown is not running. The
			// conditions are tested on entry; Update arrives here after its zero-bites delay or
			// when a pause countdown ends.
			gameOver = true;
			gameLost = true;
			blockBoard = true;
			playing = false;
			fadefx("fadein");
			StartCoroutine(inGameMenu("lost"));					
			
			yield return new WaitForSeconds(0.5f);
			// soundTrigger is already true if the player paused, so the lose clip is skipped then.
			// Otherwise the clip plays and setting the flag makes ControlSound fade the music.
			if (!soundTrigger) {				
				clipLose.audio.Play();
				soundTrigger = true;
			}
		}

		// win condition
		if (bitesAmount >= 0 && totalInfekted.length == totalBlocks && !inPause) {
			// Win: every block is infected; bitesAmount >= 0 always holds, since updateScore
			// floors it at zero. checkScores lets SaveLevel run once, and ppLevel is raised first,
			// which is why SaveLevel works on level - 1.
			yield return new WaitForSeconds(1);
			gameOver = true;
			gameWon = true;
			checkScores = true;
			ppLevel++;
			blockBoard = true;
			playing = false;
			fadefx("fadein");
			//save HiScore
			StartCoroutine(inGameMenu("win"));
			if (!soundTrigger) {
				clipWin.audio.Play();
				soundTrigger = true;
			}
		}
	}
	
	/// <summary>
	/// Same win flow, but without the delay, the sound or checkScores, so SaveLevel writes no stats
	/// and does not store the next level. It is bound to the A key in Update.
	/// </summary>
	public virtual void IWinMuahaha() {
			gameOver = true;
			gameWon = true;
			ppLevel++;
			blockBoard = true;
			playing = false;
			fadefx("fadein");
			StartCoroutine(inGameMenu("win"));
	}
	
	public virtual GameObject getBlockAtIndex(int index) {
		return blocks[index] as GameObject;
	}
	
	// I want to delay "stuff X sec & make it a function so I can call it for diff occasions
	public virtual IEnumerator delay(float waitTime) {
		// Only this coroutine waits; a caller that starts it with StartCoroutine carries on at
		// once.
		yield return new WaitForSeconds(waitTime);
	}
	
	/// <summary>
	/// Spreads recursively as a chain of coroutines. An already infected block ends the branch,
	/// which also stops cycles and double visits. Otherwise the block's colour is remembered and
	/// the block is infected. After `wait` seconds, each orthogonal neighbour still of that colour
	/// gets its own floodFill after another wait; with wait 0.2, a neighbour is reached at least
	/// 0.4 s after its parent, so the infection shows as a wave.
	/// </summary>
	public virtual IEnumerator floodFill(int blockIndex) {
		// check selcted block for color
		GameObject block = getBlockAtIndex(blockIndex);
		if (block.transform.tag == "infekted")
			yield break;
		
		string currColor = block.transform.tag;
		
		// Column and row from the row-major index guard the neighbour steps at the grid edges; row
		// - 1 is index - X_blocks.
		int col = blockIndex % X_blocks;
		int row = blockIndex / X_blocks;

		// "infekt" the selected block, only on the sides of *infekted* blocks
		infekt(block, blockIndex);
		yield return new WaitForSeconds(wait);
		
		// left tap
		if (col != 0) {
			if (currColor == getBlockAtIndex(blockIndex - 1).tag) {			
				yield return new WaitForSeconds(wait);				
				// block is already infected by this point, so this call returns at once; the fill
				// continues through the neighbour's own floodFill.
				infekt(block, blockIndex);
				StartCoroutine(floodFill(blockIndex - 1));
			}
		}
		
		// right tap
		if (col < X_blocks - 1) {
			if (currColor == getBlockAtIndex(blockIndex + 1).tag) {	
				yield return new WaitForSeconds(wait);			
				infekt(block, blockIndex);
				StartCoroutine(floodFill(blockIndex + 1));
			}
		}
		
		// up tap
		if (row != 0) {
			if (currColor == getBlockAtIndex(blockIndex - X_blocks).tag) {
				yield return new WaitForSeconds(wait);			
				infekt(block, blockIndex);	
				StartCoroutine(floodFill(blockIndex - X_blocks));
			}
		}
		
		// down tap
		if (row < Y_blocks - 1) {
			if (currColor == getBlockAtIndex(blockIndex + X_blocks).tag) {	
				yield return new WaitForSeconds(wait);			
				infekt(block, blockIndex);
				StartCoroutine(floodFill(blockIndex + X_blocks));
			}
		}
	}
	
	/// <summary>
	/// Turns one block infected, with the board lock, win/lose and bonus timer resets, 100 points
	/// and a scoreCount entry. It also spawns an explosion at the block, swaps in the infected
	/// sprite, plays the bite sound and recounts. Already infected blocks are ignored, so repeated
	/// calls from floodFill change nothing.
	/// </summary>
	public virtual void infekt(GameObject block, int blockIndex) {
		if (block.transform.tag == "infekted")
			return;
		
        // Each infection restarts the short board lock that Points counts down. Clicks therefore
        // stay blocked while a chain is still spreading, and the result waits for it to end.
        blBordTrigger = true;
		blBoardTimer = 0;
		zeroBitesTimer = 0;
		
		// scoring related
		scoreTimer = 0;
		scoreCount.Add(block);
		totalScore += 100;
	
		// Explosion by cell size: 8 or 10 wide (100, 80) uses explosion100, 12 wide (66) uses
		// explosion70, and 14 wide and up (57 or less) uses explosion40. A size of exactly 60
		// would end on explosion40, because the last test also matches.
		if (blockSize >= 80)
				explosion = explosion100;
		
		if (blockSize >= 60 && blockSize < 80)
			explosion = explosion70;
		
		if (blockSize <= 60)
			explosion = explosion40;
	
		
		// Placed one unit toward negative z from the block and rotated -90 degrees about x.
		GameObject thisClone = (Instantiate(explosion, block.transform.position + new Vector3(0,0,-1), Quaternion.AngleAxis(-90f, Vector3.right)) as Transform).gameObject;
		explosionsContainer.Add(thisClone);
		
		
		block.transform.tag = "infekted";
		spm.AddSprite(blocks[blockIndex] as GameObject, blockSize, blockSize, setBlock(1), collection, 128, 128, false);
		clipBite.audio.Play();
		countInfekted();
			
	}
	
	// Time update
	public virtual void updateTimer() {
		// The cast truncates to whole seconds.
		gameTimer = (int) (Time.time - offsetTime + pausedTime);		
	}
	
	// mouse input
	
	public virtual void Update() {

		// last bite / full board delay before checking the result
		if (bitesAmount == 0 || totalInfekted.length == totalBlocks) {
			// The check fires about 41 frames after the last bite or the full board (0.05 per
			// frame past 2), and zeroBites lets it fire only once. A check made during the pause
			// countdown is repeated when that countdown ends.
			if (!zeroBites) {
				zeroBitesTimer += 0.05f;
				if (zeroBitesTimer > 2) {
					StartCoroutine(checkWinLoseState());
					zeroBitesTimer = 0;
					zeroBites = true;
				}
			}
		}

		// countdown block board switch
		if (blockBoardTrigger) {
			blockBoardTimer += 0.1f;
			
			if (blockBoardTimer >= 6) {
				blockBoard = false;
				blockBoardTimer = 0;
				blockBoardTrigger = false;
			}
		}


		// transition delay
		if (nextLvlTrigger) {
			nextLvlTimer += 0.1f;
			
			// The reload restarts everything from Start with the level number SaveLevel stored.
			if (nextLvlTimer >= 3) {
				Application.LoadLevel("infekted_v02");
                nextLvlTimer = 0;
                nextLvlTrigger = false;
            }
		}
		
		
		// head stars fade
		if (headStarsFade) {
			headStarAlpha -= 0.02f;
			
			if (headStarAlpha > 0) {
				headStar1.color = new Vector4(1, 1, 1, headStarAlpha);
				headStar2.color = new Vector4(1, 1, 1, headStarAlpha);
				headStar3.color = new Vector4(1, 1, 1, headStarAlpha);				
			}			
			if (headStarAlpha <= 0) {
				headStarsFade = false;
				
				// Once invisible, the stars return to their start position, ready for the win
				// screen to tween them in.
				headStar1.positionFromTopLeft(5f, 0f);
				headStar2.positionFromTopLeft(5f, 0f);
				headStar3.positionFromTopLeft(5f, 0f);
			}				
			
		} 		
		
		
		// cheat - never use !
		if (Input.GetKeyDown(KeyCode.A)) {
			// Jumps straight to the win menu without saving stats.
			IWinMuahaha();
		}
		
		
		// timer Method
		if (playing == true) {
			updateTimer();
		} 		
		
		// pause timing
		if ( inPauseTrigger ) {
			
			inPauseTimer += 0.1f;
			
			// Pausing works only after this countdown, about 41 frames after Start or a resume.
			if ( inPauseTimer > 4 ) {
				inPause = false;
				// check scores in case the board was completed while paused
				StartCoroutine(checkWinLoseState());
				inPauseTimer = 0;			
				aMenuIsShown = false;
				inPauseTrigger = false;
			}
			
		}
		
		// PAUSE MENU
		if (!inPause && !gameOver) {
			// Escape or Space, while pausing is allowed, opens the pause menu; soundTrigger makes
			// ControlSound fade the music.
			if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Space)) {
				inPause = true;
				soundTrigger = true;
				pauseMenu();
				resumePaTrigger = true;
			}
		}
		
		// resume from pasued delay  
		if ( resumePaTrigger ) {
			
			resumePaTimer += 0.1f;
			
			if ( resumePaTimer > 5 ) {
				resumePause = true;
				resumePaTimer = 0;
				resumePaTrigger = false;
			}		
		}
				
		
		
			
		// resume game
		if ( resumePause && !gameOver) {
			// Same steps as keepInfektingHandler.
			if ( Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Space)  ) {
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
		
							
		
		// A click counts only while the board is unlocked and bites remain. The raycast reaches
		// 198 units, and hits tagged Untagged are ignored.
		if ( Input.GetButtonDown("Fire1") && !blockBoard && bitesAmount > 0 ) {					
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			if(Physics.Raycast(ray, out hit, 198 )) {
				if (hit.transform.tag != "infekted" && hit.transform.tag != "Untagged") {
					string name = hit.transform.name;
					string[] nameSplit = name.Split('_');
					// Block names are "block_index_col_row", so part 1 is the list index.
					int blockIndex = System.Int32.Parse(nameSplit[1]);
					int col = System.Int32.Parse(nameSplit[2]);
					int row = System.Int32.Parse(nameSplit[3]);

					bool infektable = checkInfektable(blockIndex);
					
					// When the cell does not touch the infection, the else branch plays the error
					// sound and no bite is spent.
					if (infektable) {
						// Marks the "pointers" preference as used unless it has been set to off.
						if (PlayerPrefs.GetString("pointers") != "off")
							PlayerPrefs.SetString("pointers", "used");
						
						// The board stays locked for the whole collect-and-fill sequence.
						// scoreCount is emptied so the bonus tiers count only this click's chain.
						blockBoard = true;
						scoreCount.Clear();	// clear the score array for more fun
						StartCoroutine(collectInfektable(hit, blockIndex));		
					}
					else 
						audio.PlayOneShot(error);
				}	
				else if (hit.transform.tag == "infekted") {
					audio.PlayOneShot(error);
				}
			}	
		}

		// for the bah....
		currentBites = bitesAmount;
		
		// Points and bonus points (check stars)
		Points();
		
		// fade out bgm
		ControlSound();
		
	}
	
	// mute sound when "winning / losing" conditions are met
	public virtual void ControlSound() {
		// Fades the music by 0.02 per frame, about 50 frames from full volume. It then pauses the
		// music and restores volume 1, so the next audio.Play starts at full volume.
		if (soundTrigger) {
			audio.volume -= 0.02f;
			if (audio.volume <= 0) {
				audio.Pause();
				audio.volume = 1;
				soundTrigger = false;
			}
		}
	}
}
