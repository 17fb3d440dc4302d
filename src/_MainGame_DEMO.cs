/*
 * Runs one round of a grid-infection puzzle in Unity. It builds a board of colored block sprites,
 * and each click on a non-infected block that touches the infected area spends one bite and
 * flood-fills every same-colored region bordering that area into the "infekted" tag. Start sizes
 * the board through levels(), creates the UIToolkit menus, waits two seconds and draws the board,
 * while the fader's fade-out completion calls startTimer to begin play. Update and OnGUI drive
 * nearly every delay with counters that grow by a fixed step per call rather than by elapsed time,
 * and shared flags such as blockBoard, inPause, playing, gameOver and aMenuIsShown gate input,
 * pausing and the end menus. Progress lives in PlayerPrefs: the int "level" names the level to
 * load, and each "level_N" string holds "N bites points time", which SaveLevel merges with the
 * best values after a win.
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof (AudioSource))]
[System.Serializable]
public class _MainGame_DEMO : MonoBehaviour
{
	/// <summary>
	/// Block prefab cloned once per cell by drawBoard. It must carry a BoxCollider, because
	/// drawBoard resizes that collider to the cell size.
	/// </summary>
	public GameObject objectPrefab;
	/// <summary>
	/// Overwritten by drawBoard with the sprite returned for the starting block.
	/// </summary>
	public Sprite infektedBlock;
	public Sprite selectedBlock;
	/// <summary>
	/// Board cells in row-major order, so a block's index is row*X_blocks+col. That index is also
	/// the second field of each block's name, which Update and collectInfektable parse back.
	/// </summary>
	public UnityScript.Lang.Array blocks=new UnityScript.Lang.Array();
	/// <summary>
	/// Grid width and height. levels() replaces these inspector values in Start, and they only
	/// survive when ppLevel fits none of its bands.
	/// </summary>
	public int X_blocks=20;
	public int Y_blocks=10;
	/// <summary>
	/// Bounds for UnityEngine.Random.Range with ints, whose upper bound is exclusive. With minRand
	/// 1 and maxRand 4, each cell rolls 1, 2 or 3, which gives the infekted, cyan or yellow tag.
	/// </summary>
	public int minRand=1;
	public int maxRand=6;
	/// <summary>
	/// Clicks left in this round. levels() sets it and updateScore lowers it by one per click.
	/// After a win, SaveLevel may raise it to the stored best so the results view can show that
	/// value.
	/// </summary>
	public int bitesAmount=21;
	/// <summary>
	/// Whole seconds of play, rebuilt on each playing frame by updateTimer.
	/// </summary>
	public int gameTimer;
	/// <summary>
	/// Seconds between flood-fill steps, and between the extra fills that collectInfektable starts.
	/// </summary>
	public float wait=0.2f;
	/// <summary>
	/// Explosion prefabs that infekt picks by cell size. doblePoints and triplePoints are spawned
	/// at their own prefab transform when a combo pays out.
	/// </summary>
	public Transform explosion40;
	public Transform explosion70;
	public Transform explosion100;
	public Transform doblePoints;
	public Transform triplePoints;
	/// <summary>
	/// Bite bar textures: OnGUI draws the back texture at full width, then one of the other three
	/// scaled by the share of bites left.
	/// </summary>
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
	/// <summary>
	/// Full-screen object that fadefx fades with iTween and moves on or off screen along x.
	/// </summary>
	public GameObject fader;
	public string MENUS="";
	/// <summary>
	/// UIToolkit sheets passed to UIButton.create; hover frames are looked up in UI.firstToolkit
	/// instead.
	/// </summary>
	public UIToolkit UIButtons;
	public UIToolkit UIText;
	private string YOULOST=" ---------------------- ";
	private UIButton youLostImage;
	private UIButton revengeBtn;
	private UIButton quitBtn;
	private string YOUWIN=" ---------------------- ";
	private UIButton youWinImage;
	private UIButton restartLevelWinBtn;
	private UIButton nextLevelBtn;
	private UIToggleButton headStar1;
	private UIToggleButton headStar2;
	private UIToggleButton headStar3;
	private UIButton score;
	private UIButton best;
	private string PAUSED=" ---------------------- ";
	private UIButton pausedImage;
	private UIButton keepInfektingBtn;
	private UIButton restartLevelPausedBtn;
	/// <summary>
	/// Screen.width/800, set by setButtonsScale before any button is created.
	/// </summary>
	private float buttonScale;
	private float _screenWidth;
	private float _screenRatio;
	/// <summary>
	/// Board index of the cell that drawBoard forces to the infekted tag.
	/// </summary>
	private int infektStart;
	/// <summary>
	/// Cell side in world units: 800/X_blocks with integer division.
	/// </summary>
	private int blockSize;
	private int amount;
	/// <summary>
	/// Last block tagged by drawBoard.
	/// </summary>
	private GameObject currentBlock;
	private RaycastHit hit;
	private SpriteManager spm;
	/// <summary>
	/// While true, pauseMenu refuses to open, so the pause menu cannot stack on top of the win or
	/// lose menu.
	/// </summary>
	private bool aMenuIsShown;
	/// <summary>
	/// Rebuilt by countInfekted after each infection. The round is won when its length equals
	/// totalBlocks.
	/// </summary>
	UnityScript.Lang.Array totalInfekted=new UnityScript.Lang.Array();
	/// <summary>
	/// Board clicks are ignored while this is true.
	/// </summary>
	private bool blockBoard;
	/// <summary>
	/// Input-lock window after each infection. Points counts it at 0.1 per frame against
	/// blBordWaitTime.
	/// </summary>
	private bool blBordTrigger;
	private float blBoardTimer;
	private float blBordWaitTime=3;
	/// <summary>
	/// Blocks of the clicked color that touch the infected area, gathered by collectInfektable.
	/// </summary>
	UnityScript.Lang.Array dangerBlock=new UnityScript.Lang.Array();
	/// <summary>
	/// Every explosion spawned by infekt.
	/// </summary>
	UnityScript.Lang.Array explosionsContainer=new UnityScript.Lang.Array();
	private bool playing;
	/// <summary>
	/// Time.time when play last started or resumed; updateTimer subtracts it.
	/// </summary>
	private float offsetTime;
	/// <summary>
	/// Timer value saved on pausing and added back after resume, so paused time is left out of
	/// gameTimer.
	/// </summary>
	private float pausedTime;
	private bool showGui;
	/// <summary>
	/// Starts true, so pausing and the end check wait until the first inPauseTrigger countdown in
	/// Update clears it.
	/// </summary>
	private bool inPause=true;
	private bool inPauseTrigger;
	private float inPauseTimer;
	private bool resumePaTrigger;
	private float resumePaTimer;
	private bool resumePause;
	private int totalBlocks;
	/// <summary>
	/// Blocks infected since the last click. Points turns its length into a double or triple bonus.
	/// </summary>
	UnityScript.Lang.Array scoreCount=new UnityScript.Lang.Array();
	private bool scoreTrigger=true;
	private float scoreTimer;
	/// <summary>
	/// Quiet period, in Points counter units, that a chain must pass before its combo bonus is
	/// paid.
	/// </summary>
	private float scoreWaitTime=3;
	private int scoreMult;
	private int totalScore;
	private int bonusPoints;
	/// <summary>
	/// Lets BonusPointsHandler add its bonus only once.
	/// </summary>
	private bool calcPoints=true;
	private bool nextLvlTrigger;
	private float nextLvlTimer;
	private bool gameOver;
	private bool gameWon;
	private bool gameLost;
	private string lvlStat;
	/// <summary>
	/// Fields of a level_N record after splitting on spaces: [1] is bites, [2] is points and [3] is
	/// time.
	/// </summary>
	private string[] lvlStatSplit;
	/// <summary>
	/// Values parsed from a record, or copied from the live round, for HeadStarsHandler and
	/// SaveLevel.
	/// </summary>
	private int bites;
	private int points;
	private int gTime;
	private bool newBites;
	private bool newPoints;
	private bool newGameTime;
	/// <summary>
	/// Set on a win. SaveLevel is called on every OnGUI pass of the results view, and this flag
	/// makes it do its work only once.
	/// </summary>
	private bool checkScores;
	/// <summary>
	/// This round's own results, copied in SaveLevel before the stored best values are merged in.
	/// </summary>
	private int thisLvlPoints;
	private int thisLvlBites;
	private int thisLvlTime;
	/// <summary>
	/// Initial board lock, which Update releases after about 60 frames.
	/// </summary>
	private bool blockBoardTrigger=true;
	private float blockBoardTimer;
	/// <summary>
	/// Results-view control. displayTimer grows by 0.1 per OnGUI call, the results show once it
	/// passes 20, and DisplayOff stops it.
	/// </summary>
	private bool displayTrigger=true;
	private float displayTimer;
	/// <summary>
	/// Fades the start-of-level stars out at 0.02 alpha per frame.
	/// </summary>
	private bool headStarsFade;
	private float headStarAlpha=1f;
	/// <summary>
	/// One point each for score, time and bites; HeadStarsHandler lights one star per point.
	/// </summary>
	private int pointsCount;
	private int bitesCount;
	private int timeCount;
	private int totalPoints;
	private string levelStats;
	/// <summary>
	/// Share of bites left, currentBites/startBites, which sets the bar's width and texture.
	/// </summary>
	private float bitesPercent;
	private float startBites;
	private float currentBites;
	/// <summary>
	/// Blink counters for the low-bite bar, stepped down by 0.1 per OnGUI call.
	/// </summary>
	private float biteBarOffTimer=5f;
	private float biteBarOnTimer=5f;
	private bool biteBarTrigger=true;
	/// <summary>
	/// Makes the end-of-round check in Update start only once; zeroBitesTimer is its delay.
	/// </summary>
	private bool zeroBites;
	private float zeroBitesTimer;
	/// <summary>
	/// Stops the bonus effect from spawning twice in one payout.
	/// </summary>
	private bool displayBonus;
	private float displayBonusTimer;
	/// <summary>
	/// Combo stages set in Points: double is armed at 5 infections in one chain, triple at 10.
	/// </summary>
	private bool bonusDoubleOn;
	private bool bonusTripleOn;
	/// <summary>
	/// Target in seconds for the time bonus and the time star; Start raises it for higher levels.
	/// </summary>
	private int timeForBonus=15;
	/// <summary>
	/// When true, OnGUI draws IMGUI buttons that mirror the UIToolkit menu buttons.
	/// </summary>
	private bool onWebPlayer;
	UnityScript.Lang.Array demoLevels=new UnityScript.Lang.Array();
	/// <summary>
	/// Sounds: error plays on an invalid click, clipBite's source on each infection, and clipWin or
	/// clipLose at the end.
	/// </summary>
	public AudioClip bite;
	public GameObject clipBite;
	public AudioClip error;
	public GameObject clipWin;
	public GameObject clipLose;
	public AudioClip clipMusic;
	/// <summary>
	/// When set, ControlSound fades out and pauses this object's music.
	/// </summary>
	private bool soundTrigger;
	/// <summary>
	/// Level being played, read from the PlayerPrefs key "level". checkWinLoseState advances it on
	/// a win.
	/// </summary>
	private int ppLevel;
	/// <summary>
	/// Level just won. SaveLevel uses it to write that level's record after ppLevel has moved on.
	/// </summary>
	private int playedLevel;
	public virtual IEnumerator Start()
	{
		// Must run first, because every button scale and GUI rectangle below uses buttonScale.
		setButtonsScale();
		// Records use the format "level bites points time". 0 bites, 0 points and 999 seconds earn
		// no stars in HeadStarsHandler, and Start writes these defaults again on every load.
		PlayerPrefs.SetString("level_1",("1 0 0 999"));
		PlayerPrefs.SetString("level_2",("2 0 0 999"));
		PlayerPrefs.SetString("level_3",("3 0 0 999"));
		PlayerPrefs.SetString("level_4",("4 0 0 999"));
		PlayerPrefs.SetString("level_5",("5 0 0 999"));
		PlayerPrefs.SetString("level_10",("10 0 0 999"));
		PlayerPrefs.SetString("level_15",("15 0 0 999"));
		PlayerPrefs.SetString("level_20",("20 0 0 999"));
		PlayerPrefs.SetString("level_22",("22 0 0 999"));
		PlayerPrefs.SetString("level_24",("24 0 0 999"));
		PlayerPrefs.SetString("level_25",("25 0 0 999"));
		PlayerPrefs.SetString("level_40",("40 0 0 999"));
		PlayerPrefs.SetString("level_55",("55 0 0 999"));
		PlayerPrefs.SetString("level_75",("75 0 0 999"));
		PlayerPrefs.SetString("level_77",("77 0 0 999"));
		PlayerPrefs.SetString("level_78",("78 0 0 999"));
		PlayerPrefs.SetString("level_79",("79 0 0 999"));
		PlayerPrefs.SetString("level_80",("80 0 0 999"));
		PlayerPrefs.SetString("level_81",("81 0 0 999"));
		demoLevels=new UnityScript.Lang.Array(new int[] {1, 2, 3, 4, 5, 10, 15, 20, 22, 24, 25, 40, 55, 75, 76, 77, 78, 79, 80, 81});
		// GetInt gives 0 when no level is stored, and levels() treats 0 like any level below 10.
		ppLevel = PlayerPrefs.GetInt("level");
		// Has to come before startBites and totalBlocks, since it sets bitesAmount and the grid
		// size.
		levels();
		startBites=bitesAmount;
		// Larger time targets for later levels; below 50 the target stays 15. For example, ppLevel
		// 75 gives 25 seconds.
		if (ppLevel>=50&&ppLevel<69)timeForBonus=20;
		if (ppLevel>=70&&ppLevel<89)timeForBonus=25;
		if (ppLevel>=90&&ppLevel<139)timeForBonus=30;
		if (ppLevel>=140&&ppLevel<169)timeForBonus=50;
		if (ppLevel>=170&&ppLevel<199)timeForBonus=60;
		if (ppLevel>=200&&ppLevel<250)timeForBonus=80;
		if (ppLevel>=250)timeForBonus=250;
		// For example, the 8 by 4 board of levels below 10 has 32 cells, and every one must be
		// infected to win.
		totalBlocks=X_blocks*Y_blocks;
		// Together with the next block: wider than 800 uses bigFont, exactly 800 keeps normalFont,
		// and narrower than 800 ends with smallFont.
		if (Screen.width>800)
		{
		        guiSkin.font =  bigFont;
		        pauseSkin.font =  bigFont;
		        webSkin.font =  bigFont;
		}
		else
		{
		        guiSkin.font =  normalFont;
		        pauseSkin.font =  normalFont;
		        webSkin.font =  normalFont;
		}
		if (Screen.width<800)
		{
		        guiSkin.font =  smallFont;
		        pauseSkin.font =  smallFont;
		        webSkin.font =  smallFont;
		}
		// Each menu item is created once here and shown or hidden later only by sliding it with
		// positionTo. Most start near the top-left corner and are moved on screen by inGameMenu.
		revengeBtn=UIButton.create(UIButtons,"revenge_NORMAL.png","revenge_CLICK.png",0,0,5);
		revengeBtn.positionFromTopLeft(-5,0);
		revengeBtn.normalTouchOffsets=new UIEdgeOffsets(((int)(-revengeBtn.height*0.2f)));
		revengeBtn.onTouchUpInside+=revengeHandler;
		revengeBtn.scale=new Vector3(buttonScale,buttonScale,revengeBtn.scale.z);
		youLostImage=UIButton.create(UIButtons,"youlost.png","youlost.png",0,0,-10);
		youLostImage.positionFromTopLeft(5,0);
		youLostImage.normalTouchOffsets=new UIEdgeOffsets(-200);
		youLostImage.scale=new Vector3(buttonScale,buttonScale,youLostImage.scale.z);
		keepInfektingBtn=UIButton.create(UIButtons,"KeepInfekting_NORMAL.png","KeepInfekting_CLICK.png",0,0,5);
		keepInfektingBtn.positionFromTopLeft(0,-5);
		keepInfektingBtn.onTouchUpInside+=keepInfektingHandler;
		keepInfektingBtn.scale=new Vector3(buttonScale,buttonScale,keepInfektingBtn.scale.z);
		restartLevelPausedBtn=UIButton.create(UIButtons,"RestartLevel_NORMAL.png","RestartLevel_CLICK.png",0,0,2);
		restartLevelPausedBtn.positionFromTopLeft(0,5);
		restartLevelPausedBtn.onTouchUpInside+=restartLevelHandler;
		restartLevelPausedBtn.scale=new Vector3(buttonScale,buttonScale,restartLevelPausedBtn.scale.z);
		pausedImage=UIButton.create(UIButtons,"paused.png","paused.png",0,0,0);
		pausedImage.positionFromTopLeft(5,0);
		pausedImage.scale=new Vector3(buttonScale,buttonScale,pausedImage.scale.z);
		score=UIButton.create(UIButtons,"scoreLabels_02.png","scoreLabels_02.png",0,0,0);
		score.positionFromTopLeft(5,0);
		score.normalTouchOffsets=new UIEdgeOffsets(-200);
		score.scale=new Vector3(buttonScale,buttonScale,score.scale.z);
		restartLevelWinBtn=UIButton.create(UIButtons,"restart_NORMAL.png","restart_CLICK.png",0,0,2);
		restartLevelWinBtn.positionFromTopLeft(0,-5);
		restartLevelWinBtn.onTouchUpInside+=restartLevelHandler;
		restartLevelWinBtn.scale=new Vector3(buttonScale,buttonScale,restartLevelWinBtn.scale.z);
		nextLevelBtn=UIButton.create(UIButtons,"nextLevel_NORMAL.png","nextLevel_CLICK.png",0,0,2);
		nextLevelBtn.positionFromTopLeft(0,5);
		nextLevelBtn.onTouchUpInside+=nextLevelHandler;
		nextLevelBtn.scale=new Vector3(buttonScale,buttonScale,nextLevelBtn.scale.z);
		best=UIButton.create(UIButtons,"scoreLabels_best_01.png","scoreLabels_best_01.png",0,0,0);
		best.positionFromTopLeft(5,0);
		best.normalTouchOffsets=new UIEdgeOffsets(-200);
		best.scale=new Vector3(buttonScale,buttonScale,best.scale.z);
		headStar1=UIToggleButton.create("headDimm.png","headColor.png","headDimm.png",0,0);
		headStar1.positionFromTopLeft(5,0);
		headStar1.normalTouchOffsets=new UIEdgeOffsets(-200);
		headStar1.selected=false;
		headStar1.scale=new Vector3(buttonScale,buttonScale,headStar1.scale.z);
		headStar2=UIToggleButton.create("headDimm.png","headColor.png","headDimm.png",0,0);
		headStar2.positionFromTopLeft(5,0);
		headStar2.selected=false;
		headStar2.normalTouchOffsets=new UIEdgeOffsets(-200);
		headStar2.scale=new Vector3(buttonScale,buttonScale,headStar2.scale.z);
		headStar3=UIToggleButton.create("headDimm.png","headColor.png","headDimm.png",0,0);
		headStar3.positionFromTopLeft(5,0);
		headStar3.normalTouchOffsets=new UIEdgeOffsets(-200);
		headStar3.selected=false;
		headStar3.scale=new Vector3(buttonScale,buttonScale,headStar3.scale.z);
		youWinImage=UIButton.create(UIButtons,"won_sd_NORMAL.png","won_sd_NORMAL.png",0,0,10);
		youWinImage.positionFromTopLeft(5,0);
		youWinImage.scale=new Vector3(buttonScale,buttonScale,youWinImage.scale.z);
		quitBtn=UIButton.create("quit_sd_NORMAL.png","quit_sd_CLICK.png",0,0);
		quitBtn.positionFromTopLeft(5,0);
		quitBtn.normalTouchOffsets=new UIEdgeOffsets(-20);
		quitBtn.onTouchUpInside+=quitHandler;
		quitBtn.scale=new Vector3(buttonScale,buttonScale,quitBtn.scale.z);
		// Hover frames come from UI.firstToolkit, not from the sheet each button was created with.
		revengeBtn.hoveredUVframe = UI.firstToolkit.uvRectForFilename("revenge_OVER.png");
		keepInfektingBtn.hoveredUVframe = UI.firstToolkit.uvRectForFilename("KeepInfekting_OVER.png");
		restartLevelPausedBtn.hoveredUVframe = UI.firstToolkit.uvRectForFilename("RestartLevel_OVER.png");
		quitBtn.hoveredUVframe = UI.firstToolkit.uvRectForFilename("quit_sd_OVER.png");
		restartLevelWinBtn.hoveredUVframe = UI.firstToolkit.uvRectForFilename("restart_OVER.png");
		nextLevelBtn.hoveredUVframe = UI.firstToolkit.uvRectForFilename("nextLevel_OVER.png");
		// Lights stars from the stored record of the level about to be played, before they are
		// shown and faded out.
		HeadStarsHandler(ppLevel);
		// Stars are shown at half the button scale, side by side, centred horizontally.
		headStar1.scale=new Vector3(0.5f*buttonScale,0.5f*buttonScale,headStar1.scale.z);
		headStar2.scale=new Vector3(0.5f*buttonScale,0.5f*buttonScale,headStar2.scale.z);
		headStar3.scale=new Vector3(0.5f*buttonScale,0.5f*buttonScale,headStar3.scale.z);
		if (Screen.width<800)
		{
		        // A 0.01-second tween effectively places the stars at once; small screens put them
		        // lower, at 55% of the height rather than 50%.
		        UIObjectAnimationExtensions.positionTo(headStar1,0.01f,new Vector3(Screen.width*0.5f-headStar1.width*1.5f,-Screen.height*0.55f,0),Easing.Quintic.easeOut);
		        UIObjectAnimationExtensions.positionTo(headStar2,0.01f,new Vector3(Screen.width*0.5f-headStar1.width*0.5f,-Screen.height*0.55f,0),Easing.Quintic.easeOut);
		        UIObjectAnimationExtensions.positionTo(headStar3,0.01f,new Vector3(Screen.width*0.5f+headStar1.width*0.5f,-Screen.height*0.55f,0),Easing.Quintic.easeOut);
		}
		else
		{
		        UIObjectAnimationExtensions.positionTo(headStar1,0.01f,new Vector3(Screen.width*0.5f-headStar1.width*1.5f,-Screen.height*0.5f,0),Easing.Quintic.easeOut);
		        UIObjectAnimationExtensions.positionTo(headStar2,0.01f,new Vector3(Screen.width*0.5f-headStar1.width*0.5f,-Screen.height*0.5f,0),Easing.Quintic.easeOut);
		        UIObjectAnimationExtensions.positionTo(headStar3,0.01f,new Vector3(Screen.width*0.5f+headStar1.width*0.5f,-Screen.height*0.5f,0),Easing.Quintic.easeOut);
		}
		// Keeps clicks off during the intro; the blockBoardTrigger countdown in Update releases
		// it.
		blockBoard=true;
		// After two seconds the fade-out starts, and its iTween completion calls startTimer.
		// inPauseTrigger starts the countdown that clears inPause.
		yield return new WaitForSeconds(2f);
		inPauseTrigger=true;
		fadefx("fadeout");
		headStarsFade=true;
		 // Starts this object's required AudioSource, the music that ControlSound later fades.
		 audio.Play();
		// Built only after the wait, so the board appears while the fader clears.
		drawBoard(X_blocks,Y_blocks);
	}
	/// <summary>
	/// Resumes from the pause menu. It only acts once resumePause has been armed by the countdown
	/// in Update, and never after the round has ended.
	/// </summary>
	public virtual void keepInfektingHandler(UIButton sender)
	{
		if (resumePause&&!gameOver)
		{
		        resumePause=false;
		        // Slides the pause items off screen, unlocks the board and fades the fader out,
		        // which calls startTimer again. It then restarts the inPause countdown.
		        UIObjectAnimationExtensions.positionTo(pausedImage,0.5f,new Vector3(245,1000,6),Easing.Quintic.easeOut);
		        UIObjectAnimationExtensions.positionTo(keepInfektingBtn,1.5f,new Vector3(-1000,-125,5),Easing.Quintic.easeOut);
		        UIObjectAnimationExtensions.positionTo(restartLevelPausedBtn,1.5f,new Vector3(Screen.width+restartLevelPausedBtn.width,-175,2),Easing.Quintic.easeOut);
		        UIObjectAnimationExtensions.positionTo(quitBtn,0.5f,new Vector3(2000,-275,0),Easing.Quintic.easeIn);
		        aMenuIsShown=false;
		        blockBoard=false;
		        fadefx("fadeout");
		        inPauseTrigger=true;
		         audio.Play();
		}
	}
	/// <summary>
	/// Hides whichever menu is up (the pause menu before a win, the results menu after one), clears
	/// the results view and replays through replayLevel.
	/// </summary>
	public virtual void restartLevelHandler(UIButton sender)
	{
		if (!gameWon)
		{
		        UIObjectAnimationExtensions.positionTo(pausedImage,0.5f,new Vector3(245,1000,6),Easing.Quintic.easeOut);
		        UIObjectAnimationExtensions.positionTo(keepInfektingBtn,1.5f,new Vector3(-1000,-125,5),Easing.Quintic.easeOut);
		        UIObjectAnimationExtensions.positionTo(restartLevelPausedBtn,1.5f,new Vector3(Screen.width+restartLevelPausedBtn.width,-175,2),Easing.Quintic.easeOut);
		}
		if (gameWon)
		{
		        UIObjectAnimationExtensions.positionTo(youWinImage,0.5f,new Vector3(250,-2000,10),Easing.Quintic.easeOut);
		        UIObjectAnimationExtensions.positionTo(score,0.5f,new Vector3(100,Screen.height+score.height,0),Easing.Quintic.easeOut);
		        UIObjectAnimationExtensions.positionTo(best,0.5f,new Vector3(100,1000,0),Easing.Quintic.easeOut);
		        UIObjectAnimationExtensions.positionTo(restartLevelWinBtn,1f,new Vector3(-1000,100,2),Easing.Quintic.easeOut);
		        UIObjectAnimationExtensions.positionTo(nextLevelBtn,1.2f,new Vector3(Screen.width+nextLevelBtn.width,160,2),Easing.Quintic.easeOut);
		        UIObjectAnimationExtensions.positionTo(headStar1,1.4f,new Vector3(Screen.width*0.3f,-1000,0),Easing.Quintic.easeOut);
		        UIObjectAnimationExtensions.positionTo(headStar2,1.4f,new Vector3(Screen.width*0.4f,-1000,0),Easing.Quintic.easeOut);
		        UIObjectAnimationExtensions.positionTo(headStar3,1.4f,new Vector3(Screen.width*0.5f,-1000,0),Easing.Quintic.easeOut);
		}
		UIObjectAnimationExtensions.positionTo(quitBtn,0.5f,new Vector3(2000,-275,0),Easing.Quintic.easeIn);
		DisplayOff();
		StartCoroutine(replayLevel());
	}
	/// <summary>
	/// Hides the results menu and sets nextLvlTrigger, so Update reloads scene 1 about 30 frames
	/// later; SaveLevel has already stored the advanced level under "level".
	/// </summary>
	public virtual void nextLevelHandler(UIButton sender)
	{
		UIObjectAnimationExtensions.positionTo(youWinImage,0.5f,new Vector3(250,-2000,10),Easing.Quintic.easeOut);
		UIObjectAnimationExtensions.positionTo(score,0.5f,new Vector3(100,1000,0),Easing.Quintic.easeOut);
		UIObjectAnimationExtensions.positionTo(best,0.5f,new Vector3(100,1000,0),Easing.Quintic.easeOut);
		UIObjectAnimationExtensions.positionTo(restartLevelWinBtn,1f,new Vector3(-1000,100,2),Easing.Quintic.easeOut);
		UIObjectAnimationExtensions.positionTo(nextLevelBtn,1.2f,new Vector3(Screen.width+nextLevelBtn.width,160,2),Easing.Quintic.easeOut);
		UIObjectAnimationExtensions.positionTo(headStar1,1.4f,new Vector3(Screen.width*0.3f,-1000,0),Easing.Quintic.easeOut);
		UIObjectAnimationExtensions.positionTo(headStar2,1.4f,new Vector3(Screen.width*0.4f,-1000,0),Easing.Quintic.easeOut);
		UIObjectAnimationExtensions.positionTo(headStar3,1.4f,new Vector3(Screen.width*0.5f,-1000,0),Easing.Quintic.easeOut);
		UIObjectAnimationExtensions.positionTo(quitBtn,0.5f,new Vector3(2000,-275,0),Easing.Quintic.easeIn);
		DisplayOff();
		nextLvlTrigger=true;
	}
	/// <summary>
	/// Hides the lose menu and replays. Since gameWon is false, replayLevel reloads without
	/// touching the stored level.
	/// </summary>
	public virtual void revengeHandler(UIButton sender)
	{
		UIObjectAnimationExtensions.positionTo(youLostImage,0.5f,new Vector3(200,1000,0),Easing.Quintic.easeIn);
		UIObjectAnimationExtensions.positionTo(revengeBtn,0.5f,new Vector3(130,-2000,0),Easing.Quintic.easeIn);
		UIObjectAnimationExtensions.positionTo(quitBtn,0.5f,new Vector3(2000,-275,0),Easing.Quintic.easeIn);
		StartCoroutine(replayLevel());
	}
	/// <summary>
	/// Clears the results view and loads scene index 3.
	/// </summary>
	public virtual void quitHandler(UIButton sender)
	{
		DisplayOff();
		Application.LoadLevel(3);
	}
	/// <summary>
	/// Called as the completion of the fadeout tween. Storing Time.time here lets updateTimer count
	/// only from this moment, and pausedTime adds the time played before a pause.
	/// </summary>
	public virtual void startTimer()
	{
		offsetTime=Time.time;
		playing=true;
		showGui=true;
		aMenuIsShown=false;
	}
	/// <summary>
	/// fadein darkens the fader to 0.9 alpha, moves it to x=0 and calls guiToogle(0) when done.
	/// fadeout clears it, moves it to x=1000 after 0.5 seconds and calls startTimer. Any other
	/// string does nothing.
	/// </summary>
	public virtual void fadefx(string effect)
	{
		switch (effect)
		{
		case "fadein":
		        iTween.FadeTo(fader,new Hashtable(){{"delay",0.2f},{"alpha",0.9f},{"time",0.4f},{"onComplete","guiToogle"},{"oncompleteparams",0},{"oncompletetarget",gameObject}});
		        iTween.MoveTo(fader,new Hashtable(){{"delay",0},{"x",0},{"time",0.01f}});
		        break;
		case "fadeout":
		        iTween.FadeTo(fader,new Hashtable(){{"delay",0.1f},{"alpha",0},{"time",0.4f},{"onComplete","startTimer"},{"oncompletetarget",gameObject}});
		        iTween.MoveTo(fader,new Hashtable(){{"delay",0.5f},{"x",1000},{"time",0.01f}});
		        break;
		}
	}
	/// <summary>
	/// Slides a menu into view. "lost" and "win" set aMenuIsShown at once, so a pause cannot open
	/// during their one-second delay. "start" loads scene 1, and "play" and "nextLevel" go through
	/// replayLevel.
	/// </summary>
	public virtual IEnumerator inGameMenu(string menu)
	{
		switch (menu)
		{
		case "start":
		        Application.LoadLevel(1);
		        break;
		case "play":
		        StartCoroutine(replayLevel());
		        break;
		case "nextLevel":
		        StartCoroutine(replayLevel());
		        break;
		case "pause":
		        // The pause items slide in centred or at fixed fractions of the screen, scaled by
		        // the current screen size.
		        UIObjectAnimationExtensions.positionTo(pausedImage,0.5f,new Vector3((Screen.width*0.5f-pausedImage.width*0.5f),0,10),Easing.Quintic.easeOut);
		        UIObjectAnimationExtensions.positionTo(keepInfektingBtn,1.5f,new Vector3(Screen.width*0.15f,-(Screen.height*0.5f)+keepInfektingBtn.height*0.5f,5),Easing.Quintic.easeOut);
		        UIObjectAnimationExtensions.positionTo(restartLevelPausedBtn,1.5f,new Vector3(Screen.width*0.47f,-(Screen.height*0.55f)+restartLevelPausedBtn.height*0.5f,2),Easing.Quintic.easeOut);
		        UIObjectAnimationExtensions.positionTo(quitBtn,1f,new Vector3(0,-Screen.height+quitBtn.height,0),Easing.Quintic.easeOut);
		        break;
		case "lost":
		        aMenuIsShown=true;
		        yield return new WaitForSeconds(1f);
		        UIObjectAnimationExtensions.positionTo(youLostImage,0.5f,new Vector3((Screen.width*0.65f-youLostImage.width*0.5f),0,0),Easing.Quintic.easeOut);
		        UIObjectAnimationExtensions.positionTo(revengeBtn,1.5f,new Vector3((Screen.width*0.5f-revengeBtn.width*0.5f),-50,0),Easing.Quintic.easeOut);
		        UIObjectAnimationExtensions.positionTo(quitBtn,1f,new Vector3(0,-Screen.height+quitBtn.height,0),Easing.Quintic.easeOut);
		        break;
		case "win":
		        aMenuIsShown=true;
		        yield return new WaitForSeconds(1f);
		        UIObjectAnimationExtensions.positionTo(youWinImage,0.5f,new Vector3((Screen.width*0.5f-youWinImage.width*0.4f),0,10),Easing.Quintic.easeOut);
		        UIObjectAnimationExtensions.positionTo(restartLevelWinBtn,1.5f,new Vector3((restartLevelWinBtn.width*0.2f),-50,2),Easing.Quintic.easeOut);
		        UIObjectAnimationExtensions.positionTo(nextLevelBtn,1.5f,new Vector3((Screen.width-nextLevelBtn.width*1.15f),-80,2),Easing.Quintic.easeOut);
		        UIObjectAnimationExtensions.positionTo(score,1.5f,new Vector3(Screen.width*0.3f,-Screen.height*0.6667f,0),Easing.Quintic.easeOut);
		        UIObjectAnimationExtensions.positionTo(best,1.5f,new Vector3(Screen.width*0.675f,-Screen.height*0.54f,0),Easing.Quintic.easeOut);
		        // Update faded the stars to zero alpha at the start, so they are restored to
		        // opaque before the win menu brings them back.
		        headStar1.color=new Vector4(1,1,1,1);
		        headStar2.color=new Vector4(1,1,1,1);
		        headStar3.color=new Vector4(1,1,1,1);
		        UIObjectAnimationExtensions.positionTo(headStar1,1.5f,new Vector3(Screen.width*0.5f-headStar1.width*1.5f,-Screen.height*0.4f,0),Easing.Quintic.easeOut);
		        UIObjectAnimationExtensions.positionTo(headStar2,1.5f,new Vector3(Screen.width*0.5f-headStar1.width*0.5f,-Screen.height*0.4f,0),Easing.Quintic.easeOut);
		        UIObjectAnimationExtensions.positionTo(headStar3,1.5f,new Vector3(Screen.width*0.5f+headStar1.width*0.5f,-Screen.height*0.4f,0),Easing.Quintic.easeOut);
		        UIObjectAnimationExtensions.positionTo(quitBtn,1f,new Vector3(-quitBtn.width*0.15f,-Screen.height+quitBtn.height,0),Easing.Quintic.easeOut);
		        break;
		}
	}
	/// <summary>
	/// Called with 0 when the fadein tween completes; any other value sets showGui true.
	/// </summary>
	public virtual void guiToogle(int n)
	{
		if (n==0)showGui=false;
		else showGui=true;
	}
	/// <summary>
	/// IMGUI calls OnGUI once per GUI event, which can be several times a frame, so every counter
	/// stepped here advances per call, not per frame.
	/// </summary>
	public virtual void OnGUI()
	{
		if (playing)
		{
		        GUI.skin =  guiSkin;
		        guiSkin.box.normal.background =  biteBarBack;
		        // Back of the bite bar at full width; the fill box drawn below scales its width by
		        // bitesPercent.
		        GUI.Box(new Rect(Screen.width*0.625f,Screen.height*0.05f,biteBarFull.width*0.78f*buttonScale,biteBarFull.height*0.5f*buttonScale),"");
		        // currentBites is copied from bitesAmount in Update. For example, 3 starting bites
		        // with 1 left gives about 0.33, which selects the half texture, between 0.25 and
		        // 0.5.
		        bitesPercent=currentBites/startBites;
		        if (!(bitesPercent<=0.5f))
		        {
		                guiSkin.box.normal.background =  biteBarFull;
		        }
		        if (!(bitesPercent<=0.25f||bitesPercent>0.5f))
		        {
		                guiSkin.box.normal.background =  biteBarHalf;
		        }
		        // Quarter texture at 25% or less, or with one bite left, and the bar blinks: about
		        // 50 calls visible, then about 50 hidden, then the counters reset.
		        if (bitesPercent<=0.25f||bitesAmount==1)
		        {
		                guiSkin.box.normal.background =  biteBarQuarter;
		                biteBarOffTimer-=0.1f;
		                if (!(biteBarOffTimer>0))
		                {
		                        biteBarTrigger=false;
		                        biteBarOnTimer-=0.1f;
		                        if (!(biteBarOnTimer>0))
		                        {
		                                biteBarOffTimer=5;
		                                biteBarOnTimer=5;
		                                biteBarTrigger=true;
		                        }
		                }
		        }
		        // With no bites left the bar is hidden and the blink counters reset.
		        if (!(bitesPercent>0))
		        {
		                biteBarTrigger=false;
		                biteBarOffTimer=5;
		                biteBarOnTimer=5;
		        }
		        if (biteBarTrigger)
		        {
		                // A 1024-wide screen uses fixed offsets and a fixed 180 by 34 size instead
		                // of the texture-based rectangle.
		                if (Screen.width!=1024)
		                {
		                        GUI.Box(new Rect(Screen.width*0.625f,Screen.height*0.05f,biteBarFull.width*0.78f*buttonScale*bitesPercent,biteBarFull.height*0.5f*buttonScale),"");
		                }
		                else
		                {
		                        GUI.Box(new Rect(Screen.width*0.205f,Screen.height*0.029f,180*buttonScale*bitesPercent,34*buttonScale),"");
		                }
		        }
		        // HUD: bites left in yellow, then timer, level number and score in green.
		        guiSkin.label.normal.textColor =  Color.yellow;
		        GUI.Label(new Rect(Screen.width*0.815f,Screen.height*0.08f,300,150),string.Empty+(bitesAmount));
		        guiSkin.label.normal.textColor =  new Vector4(0,0.9f,0,1);
		        GUI.Label(new Rect(Screen.width*0.08f,Screen.height*0.08f,300,150),string.Empty+(gameTimer));
		        GUI.Label(new Rect(Screen.width*0.47f,Screen.height*0.08f,300,150),string.Empty+(ppLevel));
		        GUI.Label(new Rect(Screen.width*0.24f,Screen.height*0.08f,300,150),string.Empty+(totalScore));
		}
		// Results view after a win, shown once displayTimer passes 20, that is after about 200
		// OnGUI calls.
		if (gameWon&&displayTrigger)
		{
		        displayTimer+=0.1f;
		        if (!(displayTimer<=20))
		        {
		                GUI.skin =  guiSkin;
		                // Called on every pass, but checkScores makes it merge and save only the
		                // first time. After that, bitesAmount, totalScore and gameTimer hold the
		                // merged best values shown in the right column, next to this round's
		                // values on the left.
		                SaveLevel(ppLevel);
		                GUI.Label(new Rect(Screen.width*0.475f,Screen.height*0.65f,300,150),string.Empty+(thisLvlPoints));
		                GUI.Label(new Rect(Screen.width*0.475f,Screen.height*0.745f,300,150),string.Empty+(thisLvlBites));
		                GUI.Label(new Rect(Screen.width*0.475f,Screen.height*0.8437f,300,150),string.Empty+(thisLvlTime));
		                GUI.Label(new Rect(Screen.width*0.6937f,Screen.height*0.65f,300,150),string.Empty+(totalScore));
		                GUI.Label(new Rect(Screen.width*0.6937f,Screen.height*0.745f,300,150),string.Empty+(bitesAmount));
		                GUI.Label(new Rect(Screen.width*0.6937f,Screen.height*0.8437f,300,150),string.Empty+(gameTimer));
		                // Web buttons repeat what nextLevelHandler, restartLevelHandler and
		                // quitHandler do.
		                if (onWebPlayer)
		                {
		                        GUI.skin =  webSkin;
		                        if (GUI.Button(new Rect(Screen.width-nextLevelBtn.width*0.9f,Screen.height*0.2f,nextLevelBtn.width*0.6f,nextLevelBtn.height*0.75f),"next level"))
		                        {
		                                UIObjectAnimationExtensions.positionTo(youWinImage,0.5f,new Vector3(250,-2000,10),Easing.Quintic.easeOut);
		                                UIObjectAnimationExtensions.positionTo(score,0.5f,new Vector3(100,1000,0),Easing.Quintic.easeOut);
		                                UIObjectAnimationExtensions.positionTo(best,0.5f,new Vector3(100,1000,0),Easing.Quintic.easeOut);
		                                UIObjectAnimationExtensions.positionTo(restartLevelWinBtn,1f,new Vector3(-1000,100,2),Easing.Quintic.easeOut);
		                                UIObjectAnimationExtensions.positionTo(nextLevelBtn,1.2f,new Vector3(Screen.width+nextLevelBtn.width,160,2),Easing.Quintic.easeOut);
		                                UIObjectAnimationExtensions.positionTo(headStar1,1.2f,new Vector3(2000,0,0),Easing.Quintic.easeOut);
		                                UIObjectAnimationExtensions.positionTo(headStar2,1.4f,new Vector3(1500,150,0),Easing.Quintic.easeOut);
		                                UIObjectAnimationExtensions.positionTo(headStar3,1.5f,new Vector3(1000,300,0),Easing.Quintic.easeOut);
		                                UIObjectAnimationExtensions.positionTo(quitBtn,0.5f,new Vector3(2000,-275,0),Easing.Quintic.easeIn);
		                                DisplayOff();
		                                nextLvlTrigger=true;
		                        }
		                        if (GUI.Button(new Rect(Screen.width*0.1f,Screen.height*0.2f,nextLevelBtn.width*0.6f,nextLevelBtn.height*0.75f),"restart level"))
		                        {
		                                if (gameWon)
		                                {
		                                        UIObjectAnimationExtensions.positionTo(youWinImage,0.5f,new Vector3(250,-2000,10),Easing.Quintic.easeOut);
		                                        UIObjectAnimationExtensions.positionTo(score,0.5f,new Vector3(100,Screen.height+score.height,0),Easing.Quintic.easeOut);
		                                        UIObjectAnimationExtensions.positionTo(best,0.5f,new Vector3(100,1000,0),Easing.Quintic.easeOut);
		                                        UIObjectAnimationExtensions.positionTo(restartLevelWinBtn,1f,new Vector3(-1000,100,2),Easing.Quintic.easeOut);
		                                        UIObjectAnimationExtensions.positionTo(nextLevelBtn,1.2f,new Vector3(Screen.width+nextLevelBtn.width,160,2),Easing.Quintic.easeOut);
		                                        UIObjectAnimationExtensions.positionTo(headStar1,1.2f,new Vector3(2000,0,0),Easing.Quintic.easeOut);
		                                        UIObjectAnimationExtensions.positionTo(headStar2,1.4f,new Vector3(1500,150,0),Easing.Quintic.easeOut);
		                                        UIObjectAnimationExtensions.positionTo(headStar3,1.5f,new Vector3(1000,300,0),Easing.Quintic.easeOut);
		                                }
		                                UIObjectAnimationExtensions.positionTo(quitBtn,0.5f,new Vector3(2000,-275,0),Easing.Quintic.easeIn);
		                                DisplayOff();
		                                StartCoroutine(replayLevel());
		                        }
		                        if (GUI.Button(new Rect(10,Screen.height-nextLevelBtn.height*0.75f,(nextLevelBtn.width*0.6f),nextLevelBtn.height*0.75f),"Quit?"))
		                        {
		                                DisplayOff();
		                                Application.LoadLevel(3);
		                        }
		                }
		        }
		}
		// Lose menu buttons for the web, again shown after displayTimer passes 20; they repeat
		// revengeHandler and quitHandler.
		if (gameLost&&onWebPlayer)
		{
		        GUI.skin =  webSkin;
		        displayTimer+=0.1f;
		        if (!(displayTimer<=20))
		        {
		                if (GUI.Button(new Rect(Screen.width*0.5f-revengeBtn.width*0.5f,Screen.height*0.32f,revengeBtn.width,revengeBtn.height*0.5f),"Revenge!"))
		                {
		                        UIObjectAnimationExtensions.positionTo(youLostImage,0.5f,new Vector3(200,1000,0),Easing.Quintic.easeIn);
		                        UIObjectAnimationExtensions.positionTo(revengeBtn,0.5f,new Vector3(130,-2000,0),Easing.Quintic.easeIn);
		                        UIObjectAnimationExtensions.positionTo(quitBtn,0.5f,new Vector3(2000,-275,0),Easing.Quintic.easeIn);
		                        StartCoroutine(replayLevel());
		                }
		                if (GUI.Button(new Rect(quitBtn.width*0.35f,Screen.height-nextLevelBtn.height*0.55f,(nextLevelBtn.width*0.35f),nextLevelBtn.height*0.35f),"Quit?"))
		                {
		                        DisplayOff();
		                        Application.LoadLevel(3);
		                }
		        }
		}
		// Pause menu buttons for the web, repeating keepInfektingHandler, restartLevelHandler and
		// quitHandler.
		if (resumePause&&onWebPlayer)
		{
		        GUI.skin =  webSkin;
		        if (GUI.Button(new Rect(Screen.width*0.18f,Screen.height*0.3f,nextLevelBtn.width*0.8f,nextLevelBtn.height*0.8f),"keep infekting"))
		        {
		                resumePause=false;
		                UIObjectAnimationExtensions.positionTo(pausedImage,0.5f,new Vector3(245,1000,6),Easing.Quintic.easeOut);
		                UIObjectAnimationExtensions.positionTo(keepInfektingBtn,1.5f,new Vector3(-1000,-125,5),Easing.Quintic.easeOut);
		                UIObjectAnimationExtensions.positionTo(restartLevelPausedBtn,1.5f,new Vector3(Screen.width+restartLevelPausedBtn.width,-175,2),Easing.Quintic.easeOut);
		                UIObjectAnimationExtensions.positionTo(quitBtn,0.5f,new Vector3(2000,-275,0),Easing.Quintic.easeIn);
		                aMenuIsShown=false;
		                blockBoard=false;
		                fadefx("fadeout");
		                inPauseTrigger=true;
		                 audio.Play();
		        }
		        if (GUI.Button(new Rect(Screen.width-nextLevelBtn.width*1.18f,Screen.height*0.4f,nextLevelBtn.width*0.8f,nextLevelBtn.height*0.8f),"Restart level"))
		        {
		                if (!gameWon)
		                {
		                        UIObjectAnimationExtensions.positionTo(pausedImage,0.5f,new Vector3(245,1000,6),Easing.Quintic.easeOut);
		                        UIObjectAnimationExtensions.positionTo(keepInfektingBtn,1.5f,new Vector3(-1000,-125,5),Easing.Quintic.easeOut);
		                        UIObjectAnimationExtensions.positionTo(restartLevelPausedBtn,1.5f,new Vector3(Screen.width+restartLevelPausedBtn.width,-175,2),Easing.Quintic.easeOut);
		                }
		                UIObjectAnimationExtensions.positionTo(quitBtn,0.5f,new Vector3(2000,-275,0),Easing.Quintic.easeIn);
		                DisplayOff();
		                StartCoroutine(replayLevel());
		        }
		        if (GUI.Button(new Rect(quitBtn.width*0.25f,Screen.height-nextLevelBtn.height*0.75f,(nextLevelBtn.width*0.6f),nextLevelBtn.height*0.75f),"Quit?"))
		        {
		                DisplayOff();
		                Application.LoadLevel(3);
		        }
		}
		// Top-right pause button, available only while unpaused and before the round ends; it does
		// the same as pressing Escape or Space in Update.
		if (!inPause&&!gameOver)
		{
		        GUI.skin =  pauseSkin;
		        if (GUI.Button(new Rect(Screen.width-80*buttonScale,10*buttonScale,70*buttonScale,70*buttonScale),""))
		        {
		                inPause=true;
		                soundTrigger=true;
		                pauseMenu();
		                resumePaTrigger=true;
		        }
		}
	}
	/// <summary>
	/// Hides the results labels and the web buttons, and resets their delay, so pressing any menu
	/// button removes them.
	/// </summary>
	public virtual void DisplayOff()
	{
		displayTrigger=false;
		displayTimer=0;
	}
	/// <summary>
	/// Does nothing while a win or lose menu is up. Otherwise it locks the board, fades in, shows
	/// the pause menu, and saves gameTimer so updateTimer can resume from it.
	/// </summary>
	public virtual void pauseMenu()
	{
		if (aMenuIsShown)
		{
		        print("there's a menus on sight");
		        return;
		}
		blockBoard=true;
		fadefx("fadein");
		StartCoroutine(inGameMenu("pause"));
		pausedTime=gameTimer;
		playing=false;
	}
	/// <summary>
	/// After a loss it reloads scene 1, and the level stored under "level" is unchanged.
	/// </summary>
	public virtual IEnumerator replayLevel()
	{
		if (!gameWon)
		{
		        yield return new WaitForSeconds(1f);
		        Application.LoadLevel(1);
		}
		else
		{
		        // After a win, ppLevel has already been advanced and saved, so this chain steps it
		        // back one demo level so the reload replays the level just won. For example,
		        // winning level 10 stores 15, which becomes 10 again; level 2 and level 1 both go
		        // back to 1. The checks run in ascending order, so a lowered value never matches a
		        // later check.
		        if (ppLevel==1)
		        {
		                ppLevel=1;
		                PlayerPrefs.SetInt("level",ppLevel);
		        }
		        if (ppLevel==2)
		        {
		                ppLevel=1;
		                PlayerPrefs.SetInt("level",ppLevel);
		        }
		        if (ppLevel==3)
		        {
		                ppLevel=2;
		                PlayerPrefs.SetInt("level",ppLevel);
		        }
		        if (ppLevel==4)
		        {
		                ppLevel=3;
		                PlayerPrefs.SetInt("level",ppLevel);
		        }
		        if (ppLevel==5)
		        {
		                ppLevel=4;
		                PlayerPrefs.SetInt("level",ppLevel);
		        }
		        if (ppLevel==10)
		        {
		                ppLevel=5;
		                PlayerPrefs.SetInt("level",ppLevel);
		        }
		        if (ppLevel==15)
		        {
		                ppLevel=10;
		                PlayerPrefs.SetInt("level",ppLevel);
		        }
		        if (ppLevel==20)
		        {
		                ppLevel=15;
		                PlayerPrefs.SetInt("level",ppLevel);
		        }
		        if (ppLevel==22)
		        {
		                ppLevel=20;
		                PlayerPrefs.SetInt("level",ppLevel);
		        }
		        if (ppLevel==24)
		        {
		                ppLevel=22;
		                PlayerPrefs.SetInt("level",ppLevel);
		        }
		        if (ppLevel==25)
		        {
		                ppLevel=24;
		                PlayerPrefs.SetInt("level",ppLevel);
		        }
		        if (ppLevel==40)
		        {
		                ppLevel=25;
		                PlayerPrefs.SetInt("level",ppLevel);
		        }
		        if (ppLevel==55)
		        {
		                ppLevel=40;
		                PlayerPrefs.SetInt("level",ppLevel);
		        }
		        if (ppLevel==75)
		        {
		                ppLevel=55;
		                PlayerPrefs.SetInt("level",ppLevel);
		        }
		        if (ppLevel==77)
		        {
		                ppLevel=75;
		                PlayerPrefs.SetInt("level",ppLevel);
		        }
		        if (ppLevel==78)
		        {
		                ppLevel=77;
		                PlayerPrefs.SetInt("level",ppLevel);
		        }
		        if (ppLevel==79)
		        {
		                ppLevel=78;
		                PlayerPrefs.SetInt("level",ppLevel);
		        }
		        if (ppLevel==80)
		        {
		                ppLevel=79;
		                PlayerPrefs.SetInt("level",ppLevel);
		        }
		        if (ppLevel==81)
		        {
		                ppLevel=80;
		                PlayerPrefs.SetInt("level",ppLevel);
		        }
		        yield return new WaitForSeconds(1f);
		        Application.LoadLevel(1);
		}
	}
	/// <summary>
	/// Offset of the n-th 128-pixel cell passed to AddSprite. Color 1, the infected look, gives
	/// 128, and color 3 gives 384.
	/// </summary>
	public virtual int setBlock(int n)
	{
		return 128*n;
	}
	public virtual void drawBoard(int x_size,int y_size)
	{
		// Rebuilds the board into blocks. amount counts cells in row-major order and becomes each
		// block's index.
		blocks.Clear();
		amount=0;
		// Integer division: 8 columns give 100, 12 give 66, 14 give 57, 20 give 40 and 30 give 26.
		blockSize=800/x_size;
		// Needs a scene object named SpriteManager with a LinkedSpriteManager component; every
		// sprite is added through it.
		var spriteManager=GameObject.Find("SpriteManager");
		spm =  spriteManager.GetComponent("LinkedSpriteManager") as SpriteManager;
		for (var i=0; i<y_size; i++)
		{
		        for (var x=0; x<x_size; x++)
		        {
		                var randColor=UnityEngine.Random.Range(minRand,maxRand);
		                var col=x%x_size;
		                var row=i%y_size;
		                // Cells are centred horizontally on 0 across an 800-unit width, and row 0
		                // sits lowest, at y -240 plus half a cell. With 8 columns the centres run
		                // from x -350 to 350.
		                var currentBlock=(GameObject)  Instantiate(objectPrefab,new Vector3(x*blockSize-(400-blockSize/2),i*blockSize-(240-blockSize/2),0),Quaternion.identity);
		                // The name "block_index_col_row" is how clicks and collectInfektable find
		                // a block's index, so the second field must stay the board index.
		                currentBlock.name="block_" + amount + "_" + col + "_" + row;
		                BoxCollider boxCollider=(BoxCollider)  currentBlock.GetComponent(typeof(BoxCollider));
		                boxCollider.size=new Vector3(blockSize,blockSize,1);
		                currentBlock.transform.parent=transform;
		                blocks.Add(currentBlock);
		                this.currentBlock=(GameObject)  blocks[amount];
		                // The tag is the block's color. A roll of 1 makes a cell infected from the
		                // start, just like infektStart.
		                switch (randColor)
		                {
		                case 1:
		                        this.currentBlock.tag="infekted";
		                        break;
		                case 2:
		                        this.currentBlock.tag="cyan";
		                        break;
		                case 3:
		                        this.currentBlock.tag="yellow";
		                        break;
		                case 4:
		                        this.currentBlock.tag="orange";
		                        break;
		                case 5:
		                        this.currentBlock.tag="red";
		                        break;
		                case 6:
		                        this.currentBlock.tag="purple";
		                        break;
		                case 7:
		                        this.currentBlock.tag="black";
		                        break;
		                }
		                // Every other cell gets the sprite cell of its color; the starting cell is
		                // retagged infected and always gets sprite cell 1. For example,
		                // infektStart 20 on the 8 by 4 board is column 4, row 2.
		                if (amount!=infektStart)
		                {
		                        spm.AddSprite((GameObject)  blocks[amount],blockSize,blockSize,setBlock(randColor),0,128,128,false);
		                }
		                if (amount==infektStart)
		                {
		                        this.currentBlock.tag="infekted";
		                        infektedBlock=spm.AddSprite((GameObject)blocks[infektStart],blockSize,blockSize,setBlock(1),0,128,128,false);
		                }
		                amount++;
		        }
		}
	}
	/// <summary>
	/// A block can be infected when any of its four direct neighbours carries the infekted tag.
	/// Diagonal neighbours do not count.
	/// </summary>
	public virtual bool checkInfektable(int blockIndex)
	{
	var isInfektable=false;
		var col=blockIndex%X_blocks;
		var row=blockIndex/X_blocks;
		var nextBlockBackwards=string.Empty;
		var nextBlockForwards=string.Empty;
		var nextBlockDown=string.Empty;
		var nextBlockUp=string.Empty;
		// The col and row checks keep a neighbour from wrapping to the other edge. For example,
		// with 8 columns, index 8 (column 0, row 1) checks 9, 16 and 0, but not 7. A missing
		// neighbour keeps an empty tag, which never matches.
		if (col!=0) nextBlockBackwards=((GameObject)blocks[blockIndex-1]).tag;
		if (col<X_blocks-1) nextBlockForwards=((GameObject)blocks[blockIndex+1]).tag;
		if (row<Y_blocks-1) nextBlockDown=((GameObject)blocks[blockIndex+X_blocks]).tag;
		if (row!=0) nextBlockUp=((GameObject)blocks[blockIndex-X_blocks]).tag;
		if (nextBlockDown=="infekted"||nextBlockUp=="infekted"||nextBlockBackwards=="infekted"||nextBlockForwards=="infekted")
		{
		        isInfektable=true;
		}
		return isInfektable;
	}
	/// <summary>
	/// One click may spread in several places. Every block of the clicked color that touches the
	/// infected area anywhere on the board is collected, not only the clicked region.
	/// </summary>
	public virtual IEnumerator collectInfektable(RaycastHit block,int blockIndex)
	{
		var infektable=true;
		var currColor=block.transform.tag;
		dangerBlock.Clear();
		for (var i = 0; i < blocks.length; i++) 
		{
		        infektable=checkInfektable(i);
		        if (((GameObject)blocks[i]).tag==currColor&&infektable==true)
		        {
		                 dangerBlock.Add(blocks[i]);
		        }
		}
		// The clicked block fills first. Each collected block then starts its own fill after wait
		// seconds; a fill on an already infected block returns at once.
		StartCoroutine(floodFill(blockIndex));
		for (var j = 0; j < dangerBlock.length; j++)
		{
		        var name=((GameObject)dangerBlock[j]).name;
		        string[] nameSplit = name.Split("_"[0]);
		        var selBlock=  UnityScript.Lang.UnityBuiltins.parseInt(nameSplit[1]);
		        yield return new WaitForSeconds(wait);
		        StartCoroutine(floodFill(selBlock));
		}
		// This unlock happens once the last fill has started, but Points keeps blockBoard true
		// until blBordWaitTime passes with no new infection. The bite is spent only here.
		blockBoard=false;
		updateScore();
	}
	/// <summary>
	/// Rebuilds totalInfekted from the tags and returns its length.
	/// </summary>
	public virtual int countInfekted()
	{
	var count=0;
		totalInfekted.Clear();
		for (var i = 0; i < blocks.length; i++)
		{
		        if (((GameObject)blocks[i]).tag=="infekted")
		        {
		                 totalInfekted.Add(blocks[i]);
		        }
		}
		count=totalInfekted.length;
		return count;
	}
	/// <summary>
	/// Runs every frame from Update. Chains of 1 to 4 only re-arm scoreTrigger. From 5 infections,
	/// double is armed, and once scoreTimer passes 3 (31 frames with no new infection) it pays
	/// length*100; for example, 7 blocks pay 700 on top of their 100 each.
	/// </summary>
	public virtual void Points()
	{
		if (scoreCount.length>=1&&scoreCount.length<5)
		{
		        scoreTrigger=true;
		}
		if (scoreCount.length>=5&&scoreCount.length<10)
		{
		        if (scoreTrigger)
		        {
		                bonusDoubleOn=true;
		                scoreTimer=0;
		                scoreTrigger=false;
		        }
		        if (bonusDoubleOn&&!bonusTripleOn)
		        {
		                scoreTimer+=0.1f;
		                if (!(scoreTimer<=scoreWaitTime))
		                {
		                        scoreMult=scoreCount.length*100;
		                        totalScore+=scoreMult;
		                        if (!displayBonus)
		                        {
		                                Instantiate(doblePoints,doblePoints.position,doblePoints.rotation);
		                                displayBonus=true;
		                        }
		                        scoreTimer=0;
		                        scoreWaitTime=3;
		                        scoreTrigger=true;
		                        bonusTripleOn=false;
		                        bonusDoubleOn=false;
		                        displayBonus=false;
		                        scoreCount.Clear();
		                }
		        }
		}
		// From 10 infections, triple is armed, but it only pays when double was armed first; it
		// pays length*200, so a chain of 12 adds 2400. Either payout clears scoreCount and resets
		// the stages.
		if (scoreCount.length>=10)
		{
		        if (!scoreTrigger)
		        {
		                bonusTripleOn=true;
		                scoreTimer=0;
		                scoreTrigger=true;
		        }
		        if (bonusTripleOn&&bonusDoubleOn)
		        {
		                scoreTimer+=0.1f;
		                if (!(scoreTimer<=scoreWaitTime))
		                {
		                        scoreMult=scoreCount.length*200;
		                        totalScore+=scoreMult;
		                        if (!displayBonus)
		                        {
		                                Instantiate(triplePoints,triplePoints.position,triplePoints.rotation);
		                                displayBonus=true;
		                        }
		                        scoreTimer=0;
		                        scoreWaitTime=3;
		                        scoreTrigger=true;
		                        bonusTripleOn=false;
		                        bonusDoubleOn=false;
		                        displayBonus=false;
		                        scoreCount.Clear();
		                }
		        }
		}
		// While the window is open the board stays locked. When it passes 3 during play the board
		// unlocks. When play has stopped (paused or ended), it closes after 1 with the board left
		// locked.
		if (blBordTrigger)
		{
		        blBoardTimer+=0.1f;
		        if (!(blBoardTimer>=blBordWaitTime))
		        {
		                blockBoard=true;
		        }
		        if (!(blBoardTimer<=blBordWaitTime)&&playing)
		        {
		                blockBoard=false;
		                blBordTrigger=false;
		                blBoardTimer=0;
		                blBordWaitTime=3;
		        }
		        if (!(blBoardTimer<=1)&&!playing)
		        {
		                blockBoard=true;
		                blBordTrigger=false;
		                blBoardTimer=0;
		                blBordWaitTime=3;
		        }
		}
	}
	/// <summary>
	/// Adds the end-of-round bonus once: 500 per bite left, plus a time bonus. With timeForBonus
	/// 15, times up to 5 seconds earn 1000, 6 to 10 earn 500, 11 to 20 earn 250, and slower times
	/// earn nothing.
	/// </summary>
	public virtual void BonusPointsHandler()
	{
		if (calcPoints)
		{
		        if (bitesAmount>0)
		        {
		                bonusPoints+=bitesAmount*500;
		        }
		        if (gameTimer<=timeForBonus-10)
		        {
		                bonusPoints+=1000;
		        }
		        if (gameTimer>timeForBonus-10&&gameTimer<=timeForBonus-5)
		        {
		                bonusPoints+=500;
		        }
		        if (gameTimer>timeForBonus-5&&gameTimer<=timeForBonus+5)
		        {
		                bonusPoints+=250;
		        }
		        totalScore+=bonusPoints;
		        calcPoints=false;
		}
	}
	/// <summary>
	/// Lights one star each for a score above 1000, a time within timeForBonus and at least one
	/// bite left. It expects the record to have four space-separated fields. Above stored level 200
	/// it uses the live values instead.
	/// </summary>
	public virtual void HeadStarsHandler(int lvlToUse)
	{
		print("level to use: " + lvlToUse);
		if (PlayerPrefs.GetInt("level")<=200)
		{
		        levelStats=PlayerPrefs.GetString("level_" + lvlToUse);
		        print("levelStats " + levelStats);
		        lvlStatSplit=levelStats.Split(' ');
		        bites=  UnityScript.Lang.UnityBuiltins.parseInt(lvlStatSplit[1]);
		        points=  UnityScript.Lang.UnityBuiltins.parseInt(lvlStatSplit[2]);
		        gTime=  UnityScript.Lang.UnityBuiltins.parseInt(lvlStatSplit[3]);
		}
		else
		{
		        bites=bitesAmount;
		        points=totalScore;
		        gTime=gameTimer;
		}
		// The counters are never reset to zero, so a later call can light more stars but not turn
		// any off. The default record "N 0 0 999" earns none.
		if (points>1000)pointsCount=1;
		if (gTime<=timeForBonus)timeCount=1;
		if (bites>=1)bitesCount=1;
		totalPoints=pointsCount+timeCount+bitesCount;
		switch (totalPoints)
		{
		case 1:
		        headStar1.selected=true;
		        break;
		case 2:
		        headStar1.selected=true;
		        headStar2.selected=true;
		        break;
		case 3:
		        headStar1.selected=true;
		        headStar2.selected=true;
		        headStar3.selected=true;
		        break;
		}
	}
	/// <summary>
	/// Spends one bite per click and never goes below zero.
	/// </summary>
	public virtual void updateScore()
	{
		if (bitesAmount!=0)
		{
		        bitesAmount=bitesAmount-1;
		}
	}
	/// <summary>
	/// Loss: no bites left, board not full, and not paused. Win: board full. Each waits before
	/// setting the end flags, fades in, shows its menu, and plays its clip once. soundTrigger then
	/// makes ControlSound fade the music.
	/// </summary>
	public virtual IEnumerator checkWinLoseState()
	{
		if (bitesAmount==0&&totalInfekted.length!=totalBlocks&&!inPause)
		{
		        yield return new WaitForSeconds(0.7f);
		        gameOver=true;
		        gameLost=true;
		        blockBoard=true;
		        playing=false;
		        fadefx("fadein");
		        StartCoroutine(inGameMenu("lost"));
		        yield return new WaitForSeconds(0.5f);
		        if (!soundTrigger)
		        {
		                 clipLose.audio.Play();
		                soundTrigger=true;
		        }
		}
		if (bitesAmount>=0&&totalInfekted.length==totalBlocks&&!inPause)
		{
		        yield return new WaitForSeconds(1f);
		        gameOver=true;
		        gameWon=true;
		        checkScores=true;
		        print("ppLevel " + ppLevel);
		        // playedLevel keeps the won level so SaveLevel can write its record after the
		        // advance below.
		        playedLevel=ppLevel;
		        // Advances through the demo level sequence, skipping numbers; level 81 wraps back
		        // to 1. SaveLevel later stores the record under playedLevel, the level before the
		        // step.
		        if (ppLevel==1)ppLevel=ppLevel+1;
		        else if (ppLevel==2)ppLevel=ppLevel+1;
		        else if (ppLevel==3)ppLevel=ppLevel+1;
		        else if (ppLevel==4)ppLevel=ppLevel+1;
		        else if (ppLevel==5)ppLevel=ppLevel+5;
		        else if (ppLevel==10)ppLevel=15;
		        else if (ppLevel==15)ppLevel=20;
		        else if (ppLevel==20)ppLevel=22;
		        else if (ppLevel==22)ppLevel=24;
		        else if (ppLevel==24)ppLevel=25;
		        else if (ppLevel==25)ppLevel=40;
		        else if (ppLevel==40)ppLevel=55;
		        else if (ppLevel==55)ppLevel=75;
		        else if (ppLevel==75)ppLevel=77;
		        else if (ppLevel==77)ppLevel=78;
		        else if (ppLevel==78)ppLevel=79;
		        else if (ppLevel==79)ppLevel=80;
		        else if (ppLevel==80)ppLevel=81;
		        else if (ppLevel==81)ppLevel=1;
		        // Locks the board and stops the timer. SaveLevel runs later, from the results view
		        // in OnGUI.
		        blockBoard=true;
		        playing=false;
		        fadefx("fadein");
		        StartCoroutine(inGameMenu("win"));
		        if (!soundTrigger)
		        {
		                 clipWin.audio.Play();
		                soundTrigger=true;
		        }
		}
	}
	/// <summary>
	/// Bound to the A key in Update. It forces the win state and adds 1 to ppLevel instead of
	/// following the demo sequence. checkScores stays false, so SaveLevel stores nothing for this
	/// win.
	/// </summary>
	public virtual void IWinMuahaha()
	{
		gameOver=true;
		gameWon=true;
		ppLevel=ppLevel+1;
		blockBoard=true;
		playing=false;
		fadefx("fadein");
		StartCoroutine(inGameMenu("win"));
	}
	/// <summary>
	/// Casts the stored element; the index must be within the board.
	/// </summary>
	public virtual GameObject getBlockAtIndex(int index)
	{
		return (GameObject)blocks[index];
	}
	/// <summary>
	/// Only delays itself, so a caller has to yield on it to wait.
	/// </summary>
	public virtual IEnumerator delay(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
	}
	/// <summary>
	/// Spreads the infection as a chain of coroutines. The infekted tag marks visited cells, so no
	/// cell is filled twice. The original color is read before infecting, and each same-colored
	/// neighbour gets its own fill after another wait, without waiting for it to finish.
	/// </summary>
	public virtual IEnumerator floodFill(int blockIndex)
	{
		var block=getBlockAtIndex(blockIndex);
		if (block.transform.tag=="infekted")yield break;
		var currColor=block.transform.tag;
		var col=blockIndex%X_blocks;
		var row=blockIndex/X_blocks;
		infekt(block,blockIndex);
		yield return new WaitForSeconds(wait);
		// Checks go in this order: left, right, row minus one, row plus one. A neighbour infected
		// meanwhile by another branch no longer matches and is skipped. The repeated infekt(block)
		// calls return at once because the block is already infected.
		if (col!=0&&currColor==getBlockAtIndex(blockIndex-1).tag)
		{
		        yield return new WaitForSeconds(wait);
		        infekt(block,blockIndex);
		        StartCoroutine(floodFill(blockIndex-1));
		}
		if (col<X_blocks-1&&currColor==getBlockAtIndex(blockIndex+1).tag)
		{
		        yield return new WaitForSeconds(wait);
		        infekt(block,blockIndex);
		        StartCoroutine(floodFill(blockIndex+1));
		}
		if (row!=0&&currColor==getBlockAtIndex(blockIndex-X_blocks).tag)
		{
		        yield return new WaitForSeconds(wait);
		        infekt(block,blockIndex);
		        StartCoroutine(floodFill(blockIndex-X_blocks));
		}
		if (row<Y_blocks-1&&currColor==getBlockAtIndex(blockIndex+X_blocks).tag)
		{
		        yield return new WaitForSeconds(wait);
		        infekt(block,blockIndex);
		        StartCoroutine(floodFill(blockIndex+X_blocks));
		}
	}
	/// <summary>
	/// Does nothing for a block that is already infected.
	/// </summary>
	public virtual void infekt(GameObject block,int blockIndex)
	{
		if (block.transform.tag=="infekted")
		{
		        return;
		}
		// Each infection restarts the input-lock window and the combo timer in Points, so a long
		// chain keeps the board locked, the bonus and the result pending.
		blBordTrigger=true;
		// Resetting zeroBitesTimer holds back the end check in Update until the chain goes quiet.
		blBoardTimer=0;
		zeroBitesTimer=0;
		scoreTimer=0;
		scoreCount.Add(block);
		// Each newly infected block is worth 100 points, on top of any combo bonus.
		totalScore+=100;
		// The last matching line wins. A size of 80 or more picks explosion100, 61 to 79 picks
		// explosion70, and 60 or less picks explosion40. For example, 12 columns (66) give
		// explosion70 and 14 columns (57) give explosion40.
		if (blockSize>=80)explosion=explosion100;
		if (blockSize>=60&&blockSize<80)explosion=explosion70;
		if (blockSize<=60)explosion=explosion40;
		// The explosion spawns one unit in front of the block, rotated -90 degrees about x.
		var explosionObject=(Instantiate(explosion,block.transform.position + new Vector3(0,0, -1), Quaternion.AngleAxis(-90,Vector3.right)) as Transform).gameObject;
		explosionsContainer.Add(explosionObject);
		block.transform.tag="infekted";
		// Replaces the block's sprite with sprite cell 1, the infected look, then recounts so the
		// win check sees the new total.
		spm.AddSprite((GameObject)blocks[blockIndex],blockSize,blockSize,setBlock(1),0,128,128,false);
		clipBite.audio.Play();
		countInfekted();
	}
	/// <summary>
	/// Truncates to whole seconds. For example, resuming at Time.time 100 after 12 seconds played
	/// gives 15 at Time.time 103.
	/// </summary>
	public virtual void updateTimer()
	{
		gameTimer=((int)(Time.time-offsetTime+pausedTime));
	}
	public virtual void Update()
	{
		if (bitesAmount==0||totalInfekted.length==totalBlocks)
		{
		        if (!zeroBites)
		        {
		                // The end check runs once, about 41 frames after bites run out or the
		                // board fills and the last infection; zeroBites stops repeats.
		                zeroBitesTimer+=0.05f;
		                if (!(zeroBitesTimer<=2))
		                {
		                        StartCoroutine(checkWinLoseState());
		                        zeroBitesTimer=0;
		                        zeroBites=true;
		                }
		        }
		}
		// The stars fade over 50 frames and are then parked at the top-left until the win menu
		// moves them again.
		if (headStarsFade)
		{
		        headStarAlpha-=0.02f;
		        if (!(headStarAlpha<=0))
		        {
		                headStar1.color=new Vector4(1,1,1,headStarAlpha);
		                headStar2.color=new Vector4(1,1,1,headStarAlpha);
		                headStar3.color=new Vector4(1,1,1,headStarAlpha);
		        }
		        if (!(headStarAlpha>0))
		        {
		                headStarsFade=false;
		                headStar1.positionFromTopLeft(5,0);
		                headStar2.positionFromTopLeft(5,0);
		                headStar3.positionFromTopLeft(5,0);
		        }
		}
		// Releases the intro board lock after about 60 frames.
		if (blockBoardTrigger)
		{
		        blockBoardTimer+=0.1f;
		        if (!(blockBoardTimer<6))
		        {
		                blockBoard=false;
		                blockBoardTimer=0;
		                blockBoardTrigger=false;
		        }
		}
		// After about 30 frames, reloads scene 1, which reads the level that SaveLevel stored.
		if (nextLvlTrigger)
		{
		        nextLvlTimer+=0.1f;
		        if (!(nextLvlTimer<3))
		        {
		                Application.LoadLevel(1);
		                nextLvlTimer=0;
		                nextLvlTrigger=false;
		        }
		}
		// Pressing A wins the round at once through IWinMuahaha.
		if (Input.GetKeyDown(KeyCode.A))IWinMuahaha();
		if (playing)updateTimer();
		// About 41 frames after play starts or resumes, this clears inPause, runs the end check
		// once, and allows menus again.
		if (inPauseTrigger)
		{
		        inPauseTimer+=0.1f;
		        if (!(inPauseTimer<=4))
		        {
		                inPause=false;
		                StartCoroutine(checkWinLoseState());
		                inPauseTimer=0;
		                aMenuIsShown=false;
		                inPauseTrigger=false;
		        }
		}
		// Escape or Space pauses, as the top-right button in OnGUI does. The music fades, and
		// resuming becomes possible only after the resumePaTrigger countdown.
		if (!inPause&&!gameOver)
		{
		        if (Input.GetKeyDown(KeyCode.Escape)||Input.GetKeyDown(KeyCode.Space))
		        {
		                inPause=true;
		                soundTrigger=true;
		                pauseMenu();
		                resumePaTrigger=true;
		        }
		}
		// Arms resuming about 51 frames after a pause.
		if (resumePaTrigger)
		{
		        resumePaTimer+=0.1f;
		        if (!(resumePaTimer<=5))
		        {
		                resumePause=true;
		                resumePaTimer=0;
		                resumePaTrigger=false;
		        }
		}
		// Same resume steps as keepInfektingHandler.
		if (resumePause&&!gameOver)
		{
		        if (Input.GetKeyDown(KeyCode.Escape)||Input.GetKeyDown(KeyCode.Space))
		        {
		                resumePause=false;
		                UIObjectAnimationExtensions.positionTo(pausedImage,0.5f,new Vector3(245,1000,6),Easing.Quintic.easeOut);
		                UIObjectAnimationExtensions.positionTo(keepInfektingBtn,1.5f,new Vector3(-1000,-125,5),Easing.Quintic.easeOut);
		                UIObjectAnimationExtensions.positionTo(restartLevelPausedBtn,1.5f,new Vector3(Screen.width+restartLevelPausedBtn.width,-175,2),Easing.Quintic.easeOut);
		                UIObjectAnimationExtensions.positionTo(quitBtn,0.5f,new Vector3(2000,-275,0),Easing.Quintic.easeIn);
		                aMenuIsShown=false;
		                blockBoard=false;
		                fadefx("fadeout");
		                 audio.Play();
		                inPauseTrigger=true;
		        }
		}
		// A click counts only when the board is unlocked and bites remain. The ray reaches 198
		// units. Untagged hits are ignored, and clicks on infected blocks or on blocks with no
		// infected neighbour play the error sound.
		if (Input.GetButtonDown("Fire1")&&!blockBoard&&bitesAmount>0)
		{
		        var ray=Camera.main.ScreenPointToRay(Input.mousePosition);
		        if (Physics.Raycast(ray,out hit,198.0f))
		        {
		                if (hit.transform.tag!="infekted"&&hit.transform.tag!="Untagged")
		                {
		                        var name=hit.transform.name;
		                        string[] nameSplit = name.Split("_"[0]);
		                        // The index comes from the block name given in drawBoard.
		                        var blockIndex=  UnityScript.Lang.UnityBuiltins.parseInt(nameSplit[1]);
		                        var col=  UnityScript.Lang.UnityBuiltins.parseInt(nameSplit[2]);
		                        var row=  UnityScript.Lang.UnityBuiltins.parseInt(nameSplit[3]);
		                        if (checkInfektable(blockIndex))
		                        {
		                                // Records in PlayerPrefs that the player has clicked a
		                                // block, unless "pointers" is stored as off.
		                                if (PlayerPrefs.GetString("pointers")!="off")PlayerPrefs.SetString("pointers","used");
		                                // Locks the board and starts a fresh combo count before
		                                // the fill begins.
		                                blockBoard=true;
		                                scoreCount.Clear();
		                                StartCoroutine(collectInfektable(hit,blockIndex));
		                        }
		                        else
		                        {
		                                 audio.PlayOneShot(error);
		                        }
		                }
		                else if (hit.transform.tag=="infekted")
		                {
		                         audio.PlayOneShot(error);
		                }
		        }
		}
		// Feeds the bite bar in OnGUI, then runs the combo and lock logic and the music fade every
		// frame.
		currentBites=bitesAmount;
		Points();
		ControlSound();
	}
	/// <summary>
	/// Lowers the music volume by 0.02 per frame, so the fade takes 50 frames. It then pauses the
	/// music and restores full volume for the next Play.
	/// </summary>
	public virtual void ControlSound()
	{
		if (soundTrigger)
		{
		         audio.volume= audio.volume-0.02f;
		        if (!( audio.volume>0))
		        {
		                 audio.Pause();
		                 audio.volume=1;
		                soundTrigger=false;
		        }
		}
	}
	/// <summary>
	/// Maps ppLevel to board settings. The bands do not overlap, so at most one applies. Below 10
	/// (including 0 for no stored level) the board is 8 by 4 with 3 bites and colors 1 to 3. A
	/// negative level matches none and keeps the inspector values.
	/// </summary>
	public virtual void levels()
	{
		if (ppLevel<10)
		{
		        X_blocks=8;
		        Y_blocks=4;
		        maxRand=4;
		        bitesAmount=3;
		        infektStart=20;
		}
		if (ppLevel>=10&&ppLevel<15)
		{
		        X_blocks=10;
		        Y_blocks=5;
		        maxRand=4;
		        bitesAmount=4;
		        infektStart=25;
		}
		if (ppLevel>=15&&ppLevel<20)
		{
		        X_blocks=10;
		        Y_blocks=5;
		        maxRand=4;
		        bitesAmount=4;
		        infektStart=25;
		}
		if (ppLevel>=20&&ppLevel<25)
		{
		        X_blocks=10;
		        Y_blocks=5;
		        maxRand=5;
		        bitesAmount=6;
		        infektStart=25;
		}
		if (ppLevel>=25&&ppLevel<30)
		{
		        X_blocks=10;
		        Y_blocks=5;
		        maxRand=5;
		        bitesAmount=6;
		        infektStart=25;
		}
		if (ppLevel>=30&&ppLevel<35)
		{
		        X_blocks=10;
		        Y_blocks=5;
		        maxRand=5;
		        bitesAmount=6;
		        infektStart=25;
		}
		if (ppLevel>=35&&ppLevel<40)
		{
		        X_blocks=12;
		        Y_blocks=6;
		        maxRand=5;
		        bitesAmount=7;
		        infektStart=42;
		}
		if (ppLevel>=40&&ppLevel<45)
		{
		        X_blocks=12;
		        Y_blocks=6;
		        maxRand=5;
		        bitesAmount=7;
		        infektStart=42;
		}
		if (ppLevel>=45&&ppLevel<50)
		{
		        X_blocks=12;
		        Y_blocks=6;
		        maxRand=5;
		        bitesAmount=7;
		        infektStart=42;
		}
		if (ppLevel>=50&&ppLevel<55)
		{
		        X_blocks=12;
		        Y_blocks=6;
		        maxRand=6;
		        bitesAmount=9;
		        infektStart=42;
		}
		if (ppLevel>=55&&ppLevel<60)
		{
		        X_blocks=12;
		        Y_blocks=6;
		        maxRand=6;
		        bitesAmount=9;
		        infektStart=42;
		}
		if (ppLevel>=60&&ppLevel<65)
		{
		        X_blocks=12;
		        Y_blocks=6;
		        maxRand=6;
		        bitesAmount=9;
		        infektStart=42;
		}
		if (ppLevel>=65&&ppLevel<70)
		{
		        X_blocks=12;
		        Y_blocks=6;
		        maxRand=6;
		        bitesAmount=9;
		        infektStart=42;
		}
		// For example, level 77 gives a 14 by 7 board with colors 1 to 5 and 10 bites. It starts
		// at index 49, which is column 7, row 3.
		if (ppLevel>=70&&ppLevel<75)
		{
		        X_blocks=14;
		        Y_blocks=7;
		        maxRand=6;
		        bitesAmount=10;
		        infektStart=49;
		}
		if (ppLevel>=75&&ppLevel<80)
		{
		        X_blocks=14;
		        Y_blocks=7;
		        maxRand=6;
		        bitesAmount=10;
		        infektStart=49;
		}
		if (ppLevel>=80&&ppLevel<85)
		{
		        X_blocks=14;
		        Y_blocks=7;
		        maxRand=6;
		        bitesAmount=10;
		        infektStart=49;
		}
		if (ppLevel>=85&&ppLevel<90)
		{
		        X_blocks=14;
		        Y_blocks=7;
		        maxRand=6;
		        bitesAmount=10;
		        infektStart=49;
		}
		if (ppLevel>=90&&ppLevel<95)
		{
		        X_blocks=14;
		        Y_blocks=7;
		        maxRand=7;
		        bitesAmount=13;
		        infektStart=49;
		}
		if (ppLevel>=95&&ppLevel<100)
		{
		        X_blocks=14;
		        Y_blocks=7;
		        maxRand=7;
		        bitesAmount=13;
		        infektStart=49;
		}
		if (ppLevel>=100&&ppLevel<105)
		{
		        X_blocks=14;
		        Y_blocks=7;
		        maxRand=7;
		        bitesAmount=13;
		        infektStart=49;
		}
		if (ppLevel>=105&&ppLevel<110)
		{
		        X_blocks=14;
		        Y_blocks=7;
		        maxRand=7;
		        bitesAmount=13;
		        infektStart=49;
		}
		if (ppLevel>=110&&ppLevel<115)
		{
		        X_blocks=14;
		        Y_blocks=7;
		        maxRand=7;
		        bitesAmount=13;
		        infektStart=49;
		}
		if (ppLevel>=115&&ppLevel<120)
		{
		        X_blocks=16;
		        Y_blocks=8;
		        maxRand=7;
		        bitesAmount=14;
		        infektStart=56;
		}
		if (ppLevel>=120&&ppLevel<125)
		{
		        X_blocks=16;
		        Y_blocks=8;
		        maxRand=7;
		        bitesAmount=14;
		        infektStart=56;
		}
		if (ppLevel>=125&&ppLevel<130)
		{
		        X_blocks=16;
		        Y_blocks=8;
		        maxRand=7;
		        bitesAmount=14;
		        infektStart=56;
		}
		if (ppLevel>=130&&ppLevel<135)
		{
		        X_blocks=16;
		        Y_blocks=8;
		        maxRand=7;
		        bitesAmount=14;
		        infektStart=56;
		}
		if (ppLevel>=135&&ppLevel<140)
		{
		        X_blocks=16;
		        Y_blocks=8;
		        maxRand=7;
		        bitesAmount=14;
		        infektStart=56;
		}
		if (ppLevel>=140&&ppLevel<145)
		{
		        X_blocks=16;
		        Y_blocks=8;
		        maxRand=8;
		        bitesAmount=16;
		        infektStart=56;
		}
		if (ppLevel>=145&&ppLevel<150)
		{
		        X_blocks=16;
		        Y_blocks=8;
		        maxRand=8;
		        bitesAmount=16;
		        infektStart=56;
		}
		if (ppLevel>=150&&ppLevel<155)
		{
		        X_blocks=16;
		        Y_blocks=8;
		        maxRand=8;
		        bitesAmount=16;
		        infektStart=56;
		}
		if (ppLevel>=155&&ppLevel<160)
		{
		        X_blocks=16;
		        Y_blocks=8;
		        maxRand=8;
		        bitesAmount=16;
		        infektStart=56;
		}
		if (ppLevel>=160&&ppLevel<165)
		{
		        X_blocks=16;
		        Y_blocks=8;
		        maxRand=8;
		        bitesAmount=16;
		        infektStart=56;
		}
		if (ppLevel>=165&&ppLevel<170)
		{
		        X_blocks=16;
		        Y_blocks=8;
		        maxRand=8;
		        bitesAmount=16;
		        infektStart=56;
		}
		if (ppLevel>=170&&ppLevel<175)
		{
		        X_blocks=18;
		        Y_blocks=9;
		        maxRand=8;
		        bitesAmount=18;
		        infektStart=80;
		}
		if (ppLevel>=175&&ppLevel<180)
		{
		        X_blocks=18;
		        Y_blocks=9;
		        maxRand=8;
		        bitesAmount=18;
		        infektStart=80;
		}
		if (ppLevel>=180&&ppLevel<185)
		{
		        X_blocks=18;
		        Y_blocks=9;
		        maxRand=8;
		        bitesAmount=18;
		        infektStart=80;
		}
		if (ppLevel>=185&&ppLevel<190)
		{
		        X_blocks=18;
		        Y_blocks=9;
		        maxRand=8;
		        bitesAmount=18;
		        infektStart=80;
		}
		if (ppLevel>=190&&ppLevel<195)
		{
		        X_blocks=18;
		        Y_blocks=9;
		        maxRand=8;
		        bitesAmount=18;
		        infektStart=80;
		}
		if (ppLevel>=195&&ppLevel<200)
		{
		        X_blocks=18;
		        Y_blocks=9;
		        maxRand=8;
		        bitesAmount=18;
		        infektStart=80;
		}
		if (ppLevel>=200&&ppLevel<250)
		{
		        X_blocks=20;
		        Y_blocks=10;
		        maxRand=8;
		        bitesAmount=21;
		        infektStart=110;
		}
		// From level 250 on, the board is 30 by 15 with 36 bites, and infection starts at index 0,
		// the lowest row's first cell.
		if (ppLevel>=250)
		{
		        X_blocks=30;
		        Y_blocks=15;
		        maxRand=8;
		        bitesAmount=36;
		        infektStart=0;
		}
	}
	/// <summary>
	/// Runs from OnGUI, so checkScores limits it to one pass. level is the already advanced level,
	/// and playedLevel names the record of the level just played.
	/// </summary>
	public virtual void SaveLevel(int level)
	{
		if (checkScores)
		{
		        // The bonus is added first, so thisLvlPoints already includes it.
		        BonusPointsHandler();
		        thisLvlPoints=totalScore;
		        thisLvlBites=bitesAmount;
		        thisLvlTime=gameTimer;
		        // Keeps the higher bites and points and the lower non-zero time, then writes the
		        // merged record back. For example, a stored "10 1 1500 30" and a round of 2 bites,
		        // 1200 points and 25 seconds become "10 2 1500 25". The condition reads the stored
		        // level from before this save.
		        if (PlayerPrefs.GetInt("level")<=200&&PlayerPrefs.HasKey("level_" + playedLevel))
		        {
		                lvlStat=PlayerPrefs.GetString("level_" + playedLevel);
		                lvlStatSplit=lvlStat.Split(' ');
		                bites=  UnityScript.Lang.UnityBuiltins.parseInt(lvlStatSplit[1]);
		                points=  UnityScript.Lang.UnityBuiltins.parseInt(lvlStatSplit[2]);
		                gTime=  UnityScript.Lang.UnityBuiltins.parseInt(lvlStatSplit[3]);
		                if (bites>bitesAmount)bitesAmount=bites;
		                if (points>totalScore)totalScore=points;
		                if (gTime<gameTimer&&gTime!=0)gameTimer=gTime;
		                PlayerPrefs.SetString("level_" + playedLevel,playedLevel + " " + bitesAmount + " " + totalScore + " " + gameTimer);
		                // Relights the stars from the merged record of the level just won.
		                HeadStarsHandler(playedLevel);
		        }
		        // Stores the advanced level so the next load plays it, and creates a default
		        // record for it if none exists.
		        PlayerPrefs.SetInt("level",level);
		        if (!PlayerPrefs.HasKey("level_" + level))PlayerPrefs.SetString("level_" + level,level + " 0 0 999");
		        checkScores=false;
		}
	}
	public virtual void Main()
	{
	}
	/// <summary>
	/// _screenRatio is 800/width as a float, so buttonScale is width/800. For example, 1024 gives
	/// 1.28 and 480 gives 0.6.
	/// </summary>
	public virtual void setButtonsScale()
	{
		_screenWidth=Screen.width;
		_screenRatio=800/_screenWidth;
		buttonScale=1/_screenRatio;
	}
}
