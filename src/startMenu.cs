/*
 * Builds an animated start menu out of sprite buttons, turns clicks into scene loads, a nested
 * menu, a clear-saved-data confirmation and a timed credits display, and seeds default progress in
 * PlayerPrefs. Start sizes the buttons against an 800-pixel-wide reference, wires their touch
 * handlers and tweens them onto the screen. Handlers only set flags and start tweens. Update turns
 * the play and levels flags into a frame-counted audio fade and a scene load, and OnGUI advances
 * the credits and clear-data timers. When onWebPlayer is set, OnGUI draws immediate-mode buttons
 * that repeat the handlers' logic, so a change to one path usually needs the same change in the
 * other.
 */
using System;
using Boo.Lang;
using UnityEngine;

/// <summary>
/// RequireComponent guarantees the AudioSource that Update fades and pauses through the audio
/// property before loading a scene.
/// </summary>
[Serializable]
[RequireComponent(typeof(AudioSource))]
public class startMenu : MonoBehaviour
{
	public Texture betaV01;
	public Texture2D credits01;
	public Texture2D credits02;
	public Texture2D credits03;
	public Texture dataNotif;
	public GameObject fader;
	public GUISkin linkSkin;
	public GUISkin webSkin;
	public float center;
	public UIButton gameLogo;
	public UIButton fingerCursor;
	public UIButton playBtn;
	public UIButton quitBtn;
	public UIToolkit UIButtons;
	public UIButton lvlsButton;
	public UIButton menuButton;
	public UIButton mImMenu;
	public UIButton mimReturn;
	public UIButton mimClearD;
	public UIButton mimCredits;
	public UIButton mimYes;
	public UIButton mimNo;
	public UIButton youSure;
	public AudioClip clipStartLoop;
	/// <summary>
	/// Set by setButtonsScale to screen width divided by 800, for example 1 at 800 pixels and 1.6
	/// at 1280.
	/// </summary>
	private float buttonScale;
	private float _screenWidth;
	private float _screenRatio;
	/// <summary>
	/// Set by the play handlers; while true, Update advances playTimer and finally loads the
	/// tutorial or game scene.
	/// </summary>
	private bool playTrigger;
	/// <summary>
	/// Shared by the play and levels transitions. It grows 0.1 per frame, not per second, so the
	/// delay depends on frame rate.
	/// </summary>
	private float playTimer;
	private bool levelsTrigger;
	private bool menuGUINote;
	/// <summary>
	/// While true, play and levels requests are ignored and OnGUI draws the betaV01 label.
	/// </summary>
	private bool expirationOn;
	private DateTime expirationDate;
	/// <summary>
	/// True while the nested menu is shown; it blocks play, levels and a second menu request.
	/// </summary>
	private bool menuInMenu;
	/// <summary>
	/// Set after a confirmed wipe so that OnGUI runs the notice timer and re-seeds the default
	/// data.
	/// </summary>
	private bool clearData;
	private float clearDataTimer;
	/// <summary>
	/// Starts the credits page cycle in OnGUI; creditsTimer picks the page.
	/// </summary>
	private bool creditsTrigger;
	private float creditsTimer;
	/// <summary>
	/// Page last chosen by the credits cycle; its size sets the rectangle of the label drawn while
	/// menuGUINote is true.
	/// </summary>
	private Texture gameCredits;
	/// <summary>
	/// True while the yes/no confirmation is up; it blocks Return, Credits and another clear
	/// request.
	/// </summary>
	private bool onClearData;
	private bool onWebPlayer;

	public virtual void Start()
	{
		// The system cursor is hidden because the fingerCursor sprite follows the mouse in Update.
		Screen.showCursor = false;
		// Seeding runs first, so level_1 exists before the scan below.
		AddStartData();
		if (DateTime.Now >= expirationDate)
		{
		}
		// Each level_i key found overwrites "level", so the scan ends on the highest saved level
		// and gaps do not stop it. Keys for 1, 2 and 5 give level = 5.
		for (int i = 1; i <= 200; i++)
		{
			if (PlayerPrefs.HasKey("level_" + i))
			{
				PlayerPrefs.SetInt("level", i);
			}
		}
		// Must run before any button is created, because every scale below reads buttonScale.
		setButtonsScale();
		playBtn = UIButton.create(UIButtons, "play_sd_NORMAL.png", "play_sd_CLICK.png", 0, 0, 1);
		playBtn.scale = new Vector3(buttonScale, buttonScale, playBtn.scale.z);
		// Sets the touch edges by a fifth of the button height, so the hit area no longer matches
		// the sprite exactly.
		playBtn.normalTouchOffsets = new UIEdgeOffsets((int)(-playBtn.height * 0.2f));
		playBtn.positionFromTopLeft(5f, 0.16f);
		// Sprite y is 0 at the top and negative downward. With height 600 and a 100-pixel button,
		// y = -300 + 50 = -250, so the button spans 250 to 350 and sits centred.
		playBtn.positionTo(2.1f, new Vector3(Screen.width * 0.5f - playBtn.width * 0.5f, -Screen.height * 0.5f + playBtn.height * 0.5f, 0f), Easing.Quintic.easeOut);
		playBtn.onTouchUpInside += playHandler;
		quitBtn = UIButton.create("quit_sd_NORMAL.png", "quit_sd_CLICK.png", 0, 0);
		quitBtn.positionFromTopLeft(3f, 0f);
		quitBtn.scale = new Vector3(buttonScale / 1.5f, buttonScale / 1.5f, quitBtn.scale.z);
		quitBtn.normalTouchOffsets = new UIEdgeOffsets((int)(-quitBtn.height * 0.2f));
		// y = -(Screen.height - height) puts the button's bottom edge on the bottom of the screen.
		quitBtn.positionTo(2f, new Vector3(0f, -(Screen.height - quitBtn.height), 0f), Easing.Quintic.easeOut);
		quitBtn.onTouchUpInside += quitHandler;
		lvlsButton = UIButton.create("levels_sd_NORMAL.png", "levels_sd_CLICK.png", 0, 0);
		lvlsButton.positionFromTopLeft(3f, 0f);
		lvlsButton.scale = new Vector3(buttonScale / 1.5f, buttonScale / 1.5f, lvlsButton.scale.z);
		lvlsButton.normalTouchOffsets = new UIEdgeOffsets((int)(-lvlsButton.height * 0.2f));
		// Uses 0.85 of the height, so about 15% of the levels button hangs below the screen edge.
		lvlsButton.positionTo(2f, new Vector3(Screen.width * 0.45f, -(Screen.height - lvlsButton.height * 0.85f), 0f), Easing.Quintic.easeOut);
		lvlsButton.onTouchUpInside += levelsHandler;
		menuButton = UIButton.create("menu_sd_NORMAL.png", "menu_sd_CLICK.png", 0, 0);
		menuButton.positionFromTopLeft(3f, 0f);
		menuButton.scale = new Vector3(buttonScale / 1.5f, buttonScale / 1.5f, menuButton.scale.z);
		// Right edge at the screen's right side, bottom edge at its bottom.
		menuButton.positionTo(2f, new Vector3(Screen.width - menuButton.width, -(Screen.height - menuButton.height), 0f), Easing.Quintic.easeOut);
		menuButton.onTouchUpInside += menuHandler;
		// The logo is a button with no touch handler, so it is display only.
		gameLogo = UIButton.create(UIButtons, "infektedLogo_sd.png", "infektedLogo_sd.png", 0, 0, 2);
		gameLogo.normalTouchOffsets = new UIEdgeOffsets(-200);
		gameLogo.scale = new Vector3(buttonScale, buttonScale, gameLogo.scale.z);
		gameLogo.positionFromTopLeft(-3f, 0.035f);
		gameLogo.positionTo(1.5f, new Vector3(Screen.width * 0.5f - gameLogo.width * 0.5f, -Screen.height * 0.01f, 0f), Easing.Quintic.easeOut);
		mImMenu = UIButton.create(UIButtons, "menuInMenu_Menu_01.png", "menuInMenu_Menu_01.png", 0, 0, 2);
		mImMenu.scale = new Vector3(buttonScale, buttonScale, mImMenu.scale.z);
		mImMenu.normalTouchOffsets = new UIEdgeOffsets(-200);
		mImMenu.positionFromTopLeft(-5f, 0.035f);
		// The nested-menu and confirmation buttons stay at these starting offsets until
		// menuHandler or mimClearDHandler tweens them into view.
		mimReturn = UIButton.create("menuInMenu_return_NORMAL_01.png", "menuInMenu_return_CLICK_01.png", 0, 0);
		mimReturn.positionFromTopLeft(3f, 0f);
		mimReturn.scale = new Vector3(buttonScale, buttonScale, mimReturn.scale.z);
		mimReturn.onTouchUpInside += mimReturnHandler;
		mimClearD = UIButton.create("menuInMenu_ClearData_NORMAL_01.png", "menuInMenu_ClearData_CLICK_01.png", 0, 0);
		mimClearD.positionFromTopLeft(3f, 0f);
		mimClearD.scale = new Vector3(buttonScale, buttonScale, mimClearD.scale.z);
		mimClearD.onTouchUpInside += mimClearDHandler;
		mimCredits = UIButton.create("menuInMenu_credits_NORMAL_01.png", "menuInMenu_credits_CLICK_01.png", 0, 0);
		mimCredits.positionFromTopLeft(10f, 0f);
		mimCredits.scale = new Vector3(buttonScale, buttonScale, mimCredits.scale.z);
		mimCredits.onTouchUpInside += mimCreditsHandler;
		mimYes = UIButton.create("menuInMenu_yes_NORMAL.png", "menuInMenu_yes_CLICK.png", 0, 0);
		mimYes.positionFromTopLeft(10f, 0f);
		mimYes.scale = new Vector3(buttonScale, buttonScale, mimYes.scale.z);
		mimYes.onTouchUpInside += mimYesClearData;
		mimNo = UIButton.create("menuInMenu_no_NORMAL.png", "menuInMenu_no_CLICK.png", 0, 0);
		mimNo.positionFromTopLeft(10f, 0f);
		mimNo.scale = new Vector3(buttonScale, buttonScale, mimNo.scale.z);
		mimNo.onTouchUpInside += mimNoClearData;
		youSure = UIButton.create(UIButtons, "menuInMenu_youSure.png", "menuInMenu_youSure.png", 0, 0, 2);
		youSure.scale = new Vector3(buttonScale, buttonScale, youSure.scale.z);
		youSure.normalTouchOffsets = new UIEdgeOffsets(-200);
		youSure.positionFromTopLeft(-5f, 0.035f);
		fingerCursor = UIButton.create(UIButtons, "cursor.png", "cursor.png", 0, 0, 5);
		fingerCursor.normalTouchOffsets = new UIEdgeOffsets(-200);
		// The hover frames are looked up by filename in UI.firstToolkit's atlas, so each name must
		// exist there.
		playBtn.hoveredUVframe = UI.firstToolkit.uvRectForFilename("play_sd_OVER.png");
		quitBtn.hoveredUVframe = UI.firstToolkit.uvRectForFilename("quit_sd_OVER.png");
		lvlsButton.hoveredUVframe = UI.firstToolkit.uvRectForFilename("levels_sd_OVER.png");
		menuButton.hoveredUVframe = UI.firstToolkit.uvRectForFilename("menu_sd_OVER.png");
		mimReturn.hoveredUVframe = UI.firstToolkit.uvRectForFilename("menuInMenu_return_OVER_01.png");
		mimClearD.hoveredUVframe = UI.firstToolkit.uvRectForFilename("menuInMenu_ClearData_OVER_01.png");
		mimCredits.hoveredUVframe = UI.firstToolkit.uvRectForFilename("menuInMenu_credits_OVER_01.png");
		mimYes.hoveredUVframe = UI.firstToolkit.uvRectForFilename("menuInMenu_yes_OVER.png");
		mimNo.hoveredUVframe = UI.firstToolkit.uvRectForFilename("menuInMenu_no_OVER.png");
		// Fades the fader object to transparent and then moves it aside, which reveals the menu.
		fadefx("fadeout");
	}

	public virtual void playHandler(UIButton sender)
	{
		// The buttons leave in 0.3 to 0.5 seconds, while Update needs 38 frames of playTimer
		// before it loads the scene.
		if (!expirationOn && !menuInMenu)
		{
			gameLogo.positionTo(0.5f, new Vector3(200f, 2000f + Screen.height, 0f), Easing.Quintic.easeIn);
			playBtn.positionTo(0.5f, new Vector3(130f, -4000f - Screen.height, 0f), Easing.Quintic.easeIn);
			// The play path sends the bottom buttons off to the right; levelsHandler sends them
			// off to the left.
			quitBtn.positionTo(0.3f, new Vector3(4000f + Screen.width, -275f, 0f), Easing.Quintic.easeIn);
			lvlsButton.positionTo(0.4f, new Vector3(4000f + Screen.width, -275f, 0f), Easing.Quintic.easeIn);
			menuButton.positionTo(0.5f, new Vector3(4000f + Screen.width, -275f, 0f), Easing.Quintic.easeIn);
			// Consumed by Update, which fades the audio and loads the scene.
			playTrigger = true;
		}
	}

	public virtual void quitHandler(UIButton sender)
	{
		Application.Quit();
	}

	public virtual void levelsHandler(UIButton sender)
	{
		if (!expirationOn && !menuInMenu)
		{
			gameLogo.positionTo(0.5f, new Vector3(200f, 2000f + Screen.height, 0f), Easing.Quintic.easeIn);
			playBtn.positionTo(0.5f, new Vector3(130f, -4000f - Screen.height, 0f), Easing.Quintic.easeIn);
			// Same exit as playHandler, mirrored to the left, and it raises levelsTrigger instead
			// of playTrigger.
			quitBtn.positionTo(0.3f, new Vector3(-4000f - Screen.width, -275f, 0f), Easing.Quintic.easeIn);
			lvlsButton.positionTo(0.4f, new Vector3(-4000f - Screen.width, -275f, 0f), Easing.Quintic.easeIn);
			menuButton.positionTo(0.5f, new Vector3(-4000f - Screen.width, -275f, 0f), Easing.Quintic.easeIn);
			levelsTrigger = true;
		}
	}

	public virtual void menuHandler(UIButton sender)
	{
		if (!menuInMenu)
		{
			// Set before the tweens so that play and levels clicks made during the transition are
			// already refused.
			menuInMenu = true;
			gameLogo.positionTo(0.5f, new Vector3(Screen.width * 0.45f - gameLogo.width * 0.5f, 1000f, 0f), Easing.Quintic.easeIn);
			playBtn.positionTo(0.5f, new Vector3(130f, -2000f, 0f), Easing.Quintic.easeIn);
			quitBtn.positionTo(0.3f, new Vector3(2000f, -275f, 0f), Easing.Quintic.easeIn);
			lvlsButton.positionTo(0.4f, new Vector3(2000f, -275f, 0f), Easing.Quintic.easeIn);
			menuButton.positionTo(0.5f, new Vector3(2000f, -275f, 0f), Easing.Quintic.easeIn);
			// The three nested-menu buttons slide in along the bottom edge: return on the left,
			// clear data in the centre, credits on the right.
			mimReturn.positionTo(2f, new Vector3(Screen.width * 0.05f, -(Screen.height - mimReturn.height), 0f), Easing.Quintic.easeOut);
			mimClearD.positionTo(2f, new Vector3(Screen.width * 0.5f - mimClearD.width * 0.5f, -(Screen.height - mimClearD.height * 1.25f), 0f), Easing.Quintic.easeOut);
			mimCredits.positionTo(1.8f, new Vector3(Screen.width * 0.9f - mimCredits.width, -(Screen.height - mimCredits.height * 0.9f), 0f), Easing.Quintic.easeOut);
		}
	}

	public virtual void mimReturnHandler(UIButton sender)
	{
		// Refused while the yes/no confirmation is open, so the dialog cannot be left stranded on
		// screen.
		if (menuInMenu && !onClearData)
		{
			menuInMenu = false;
			// Clears credits and notice state, so reopening the nested menu starts without
			// leftover pages.
			menuGUINote = false;
			creditsTimer = 0f;
			creditsTrigger = false;
			clearData = false;
			clearDataTimer = 0f;
			mImMenu.positionTo(0.5f, new Vector3(200f, 1000f, 0f), Easing.Quintic.easeIn);
			mimReturn.positionTo(0.3f, new Vector3(200f, -1000f, 0f), Easing.Quintic.easeIn);
			mimClearD.positionTo(0.4f, new Vector3(200f, -1000f, 0f), Easing.Quintic.easeIn);
			mimCredits.positionTo(0.5f, new Vector3(200f, -1000f, 0f), Easing.Quintic.easeIn);
			playBtn.positionTo(2.1f, new Vector3(Screen.width * 0.5f - playBtn.width * 0.5f, -Screen.height * 0.5f + playBtn.height * 0.5f, 0f), Easing.Quintic.easeOut);
			quitBtn.positionTo(2f, new Vector3(0f, -(Screen.height - quitBtn.height), 0f), Easing.Quintic.easeOut);
			lvlsButton.positionTo(2f, new Vector3(Screen.width * 0.45f, -(Screen.height - lvlsButton.height * 0.85f), 0f), Easing.Quintic.easeOut);
			menuButton.positionTo(2f, new Vector3(Screen.width - menuButton.width, -(Screen.height - menuButton.height), 0f), Easing.Quintic.easeOut);
			gameLogo.positionTo(1.5f, new Vector3(Screen.width * 0.5f - gameLogo.width * 0.5f, -Screen.height * 0.01f, 0f), Easing.Quintic.easeOut);
			// Runs the same fade-out as Start, restoring the main menu look.
			fadefx("fadeout");
		}
	}

	public virtual void mimClearDHandler(UIButton sender)
	{
		if (menuInMenu && !onClearData)
		{
			menuGUINote = false;
			creditsTimer = 0f;
			creditsTrigger = false;
			// Raising onClearData blocks Return, Credits and a repeat request until yes or no is
			// pressed.
			onClearData = true;
			mimYes.positionTo(1f, new Vector3(Screen.width * 0.37f, -(Screen.height * 0.7f - mimYes.height), 0f), Easing.Quintic.easeOut);
			// Both buttons use mimYes.height, so yes and no line up on one row.
			mimNo.positionTo(1f, new Vector3(Screen.width * 0.52f, -(Screen.height * 0.7f - mimYes.height), 0f), Easing.Quintic.easeOut);
			youSure.positionTo(0.5f, new Vector3(Screen.width * 0.5f - youSure.width * 0.5f, -(Screen.height * 0.5f - youSure.height * 0.5f), 0f), Easing.Quintic.easeOut);
		}
	}

	public virtual void mimYesClearData(UIButton sender)
	{
		if (onClearData)
		{
			clearData = true;
			// Deletes every PlayerPrefs key, including level progress and the tutorial flag, so
			// the next play goes to the tutorial. clearData makes OnGUI re-seed the defaults.
			PlayerPrefs.DeleteAll();
			// The yes and no buttons drop below the screen and youSure moves above it (positive
			// y).
			mimYes.positionTo(1f, new Vector3(Screen.width * 0.37f, -Screen.height * 1.5f, 0f), Easing.Quintic.easeOut);
			mimNo.positionTo(1f, new Vector3(Screen.width * 0.52f, -Screen.height * 1.5f, 0f), Easing.Quintic.easeOut);
			youSure.positionTo(1f, new Vector3(Screen.width * 0.5f - youSure.width * 0.5f, Screen.height * 0.5f, 0f), Easing.Quintic.easeOut);
			onClearData = false;
		}
	}

	public virtual void mimNoClearData(UIButton sender)
	{
		if (onClearData)
		{
			onClearData = false;
			mimYes.positionTo(1f, new Vector3(Screen.width * 0.37f, -Screen.height * 1.5f, 0f), Easing.Quintic.easeOut);
			mimNo.positionTo(1f, new Vector3(Screen.width * 0.52f, -Screen.height * 1.5f, 0f), Easing.Quintic.easeOut);
			youSure.positionTo(1f, new Vector3(Screen.width * 0.5f - youSure.width * 0.5f, Screen.height * 0.5f, 0f), Easing.Quintic.easeOut);
		}
	}

	public virtual void mimCreditsHandler(UIButton sender)
	{
		// Runs only once until Return or Clear Data resets menuGUINote.
		if (menuInMenu && !onClearData && !menuGUINote)
		{
			menuGUINote = true;
			creditsTimer = 0f;
			creditsTrigger = true;
		}
	}

	public virtual void Update()
	{
		Vector3 cursorPosition = fingerCursor.position;
		// Mouse y grows upward from the bottom, while sprite y is 0 at the top and negative below,
		// so Screen.height is subtracted. The -16 and +32 shift the sprite relative to the
		// pointer.
		cursorPosition.x = Input.mousePosition.x - 16f;
		cursorPosition.y = Input.mousePosition.y - Screen.height + 32f;
		fingerCursor.position = cursorPosition;
		if (!expirationOn)
		{
			if (playTrigger)
			{
				// Volume drops 0.05 per frame, so from 1 it reaches the AudioSource minimum of 0
				// after 20 frames. The pause comes at frame 28 and the load at frame 38.
				audio.volume = audio.volume - 0.05f;
				playTimer += 0.1f;
				if (playTimer > 2.7f)
				{
					audio.Pause();
				}
				if (playTimer > 3.7f)
				{
					// A missing "tutorial" key, as after Clear Data, sends the player to the
					// tutorial scene.
					if (!PlayerPrefs.HasKey("tutorial"))
					{
						Application.LoadLevel("tutorial");
					}
					else
					{
						Application.LoadLevel("infekted_v02");
					}
					// Reset, because the levels path reuses the same timer.
					playTimer = 0f;
					playTrigger = false;
				}
			}
			if (levelsTrigger)
			{
				audio.volume = audio.volume - 0.05f;
				playTimer += 0.1f;
				if (playTimer > 2.7f)
				{
					audio.Pause();
				}
				if (playTimer > 3.7f)
				{
					Application.LoadLevel("selectLevel");
					playTimer = 0f;
					levelsTrigger = false;
				}
			}
		}
		// Escape quits in any menu state.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		}
	}

	public virtual void OnGUI()
	{
		if (onWebPlayer)
		{
			GUI.skin = webSkin;
			if (!menuInMenu)
			{
				// GUI.Button is evaluated before !expirationOn, so the button is still drawn when
				// expired; only its action is suppressed. GUI rectangles use y from the top, as
				// positive values.
				if (GUI.Button(new Rect(Screen.width * 0.5f - playBtn.width * 0.4f, Screen.height * 0.5f - playBtn.height * 0.2f, playBtn.width * 0.8f, playBtn.height * 0.5f), "Play") && !expirationOn)
				{
					gameLogo.positionTo(0.5f, new Vector3(200f, 1000f, 0f), Easing.Quintic.easeIn);
					playBtn.positionTo(0.5f, new Vector3(130f, -2000f, 0f), Easing.Quintic.easeIn);
					quitBtn.positionTo(0.3f, new Vector3(2000f, -275f, 0f), Easing.Quintic.easeIn);
					lvlsButton.positionTo(0.4f, new Vector3(2000f, -275f, 0f), Easing.Quintic.easeIn);
					menuButton.positionTo(0.5f, new Vector3(2000f, -275f, 0f), Easing.Quintic.easeIn);
					playTrigger = true;
				}
				if (GUI.Button(new Rect(Screen.width * 0.48f, Screen.height - lvlsButton.height * 0.5f, lvlsButton.width * 0.6f, lvlsButton.height * 0.45f), "Levels") && !expirationOn)
				{
					gameLogo.positionTo(0.5f, new Vector3(200f, 1000f, 0f), Easing.Quintic.easeIn);
					playBtn.positionTo(0.5f, new Vector3(130f, -2000f, 0f), Easing.Quintic.easeIn);
					quitBtn.positionTo(0.3f, new Vector3(-2000f, -275f, 0f), Easing.Quintic.easeIn);
					lvlsButton.positionTo(0.4f, new Vector3(-2000f, -275f, 0f), Easing.Quintic.easeIn);
					menuButton.positionTo(0.5f, new Vector3(-2000f, -275f, 0f), Easing.Quintic.easeIn);
					levelsTrigger = true;
				}
				if (GUI.Button(new Rect(quitBtn.width * 0.25f, Screen.height - quitBtn.height * 0.75f, quitBtn.width * 0.6f, quitBtn.height * 0.75f), "Quit?"))
				{
					Application.Quit();
				}
				if (GUI.Button(new Rect(Screen.width - menuButton.width * 0.9f, Screen.height - menuButton.height * 0.75f, menuButton.width * 0.8f, menuButton.height * 0.75f), "Menu") && !menuInMenu)
				{
					menuInMenu = true;
					gameLogo.positionTo(0.5f, new Vector3(Screen.width * 0.45f - gameLogo.width * 0.5f, 1000f, 0f), Easing.Quintic.easeIn);
					playBtn.positionTo(0.5f, new Vector3(130f, -2000f, 0f), Easing.Quintic.easeIn);
					quitBtn.positionTo(0.3f, new Vector3(2000f, -275f, 0f), Easing.Quintic.easeIn);
					lvlsButton.positionTo(0.4f, new Vector3(2000f, -275f, 0f), Easing.Quintic.easeIn);
					menuButton.positionTo(0.5f, new Vector3(2000f, -275f, 0f), Easing.Quintic.easeIn);
					mimReturn.positionTo(2f, new Vector3(Screen.width * 0.05f, -(Screen.height - mimReturn.height), 0f), Easing.Quintic.easeOut);
					mimClearD.positionTo(2f, new Vector3(Screen.width * 0.5f - mimClearD.width * 0.5f, -(Screen.height - mimClearD.height * 1.25f), 0f), Easing.Quintic.easeOut);
					mimCredits.positionTo(1.8f, new Vector3(Screen.width * 0.9f - mimCredits.width, -(Screen.height - mimCredits.height * 0.9f), 0f), Easing.Quintic.easeOut);
					// Waits 0.5 seconds, fades the fader to 0.9 alpha and snaps it to x 0, which
					// dims the screen behind the nested menu.
					fadefx("fadein");
				}
			}
			// A separate if rather than an else, so a Menu click that sets menuInMenu draws the
			// nested buttons in the same pass.
			if (menuInMenu)
			{
				if (GUI.Button(new Rect(Screen.width * 0.5f - mimClearD.width * 0.5f, Screen.height - mimClearD.height * 1.05f, mimClearD.width, mimClearD.height * 0.6f), "Clear Data") && !onClearData)
				{
					menuGUINote = false;
					creditsTimer = 0f;
					creditsTrigger = false;
					onClearData = true;
					mimYes.positionTo(1f, new Vector3(Screen.width * 0.37f, -(Screen.height * 0.7f - mimYes.height), 0f), Easing.Quintic.easeOut);
					mimNo.positionTo(1f, new Vector3(Screen.width * 0.52f, -(Screen.height * 0.7f - mimYes.height), 0f), Easing.Quintic.easeOut);
					youSure.positionTo(0.5f, new Vector3(Screen.width * 0.5f - youSure.width * 0.5f, -(Screen.height * 0.5f - youSure.height * 0.5f), 0f), Easing.Quintic.easeOut);
				}
				if (onClearData)
				{
					// The GUI yes and no buttons sit at 0.72 of the height, close to where the
					// sprite versions are tweened.
					if (GUI.Button(new Rect(Screen.width * 0.37f, Screen.height * 0.72f - mimYes.height, mimYes.width, mimYes.height * 0.8f), "yes") && onClearData)
					{
						clearData = true;
						PlayerPrefs.DeleteAll();
						mimYes.positionTo(1f, new Vector3(Screen.width * 0.37f, -Screen.height * 1.5f, 0f), Easing.Quintic.easeOut);
						mimNo.positionTo(1f, new Vector3(Screen.width * 0.52f, -Screen.height * 1.5f, 0f), Easing.Quintic.easeOut);
						youSure.positionTo(1f, new Vector3(Screen.width * 0.5f - youSure.width * 0.5f, Screen.height * 0.5f, 0f), Easing.Quintic.easeOut);
						onClearData = false;
					}
					if (GUI.Button(new Rect(Screen.width * 0.52f, Screen.height * 0.72f - mimNo.height, mimNo.width, mimNo.height * 0.8f), "no") && onClearData)
					{
						onClearData = false;
						mimYes.positionTo(1f, new Vector3(Screen.width * 0.37f, -Screen.height * 1.5f, 0f), Easing.Quintic.easeOut);
						mimNo.positionTo(1f, new Vector3(Screen.width * 0.52f, -Screen.height * 1.5f, 0f), Easing.Quintic.easeOut);
						youSure.positionTo(1f, new Vector3(Screen.width * 0.5f - youSure.width * 0.5f, Screen.height * 0.5f, 0f), Easing.Quintic.easeOut);
					}
				}
				// Mirrors mimReturnHandler, including its state resets and the fade-out.
				if (GUI.Button(new Rect(mimReturn.width * 0.5f, Screen.height - mimReturn.height * 0.77f, mimReturn.width * 0.55f, mimReturn.height * 0.7f), "Return") && !onClearData)
				{
					menuInMenu = false;
					menuGUINote = false;
					creditsTimer = 0f;
					creditsTrigger = false;
					clearData = false;
					clearDataTimer = 0f;
					mImMenu.positionTo(0.5f, new Vector3(200f, 1000f, 0f), Easing.Quintic.easeIn);
					mimReturn.positionTo(0.3f, new Vector3(200f, -1000f, 0f), Easing.Quintic.easeIn);
					mimClearD.positionTo(0.4f, new Vector3(200f, -1000f, 0f), Easing.Quintic.easeIn);
					mimCredits.positionTo(0.5f, new Vector3(200f, -1000f, 0f), Easing.Quintic.easeIn);
					playBtn.positionTo(2.1f, new Vector3(Screen.width * 0.5f - playBtn.width * 0.5f, -Screen.height * 0.5f + playBtn.height * 0.5f, 0f), Easing.Quintic.easeOut);
					quitBtn.positionTo(2f, new Vector3(0f, -(Screen.height - quitBtn.height), 0f), Easing.Quintic.easeOut);
					lvlsButton.positionTo(2f, new Vector3(Screen.width * 0.45f, -(Screen.height - lvlsButton.height * 0.85f), 0f), Easing.Quintic.easeOut);
					menuButton.positionTo(2f, new Vector3(Screen.width - menuButton.width, -(Screen.height - menuButton.height), 0f), Easing.Quintic.easeOut);
					gameLogo.positionTo(1.5f, new Vector3(Screen.width * 0.5f - gameLogo.width * 0.5f, -Screen.height * 0.01f, 0f), Easing.Quintic.easeOut);
					fadefx("fadeout");
				}
				if (GUI.Button(new Rect(Screen.width - mimCredits.width * 1.42f, Screen.height - mimCredits.height * 0.75f, mimCredits.width * 0.8f, mimCredits.height * 0.75f), "Credits") && !onClearData && !menuGUINote)
				{
					menuGUINote = true;
					creditsTimer = 0f;
					creditsTrigger = true;
				}
			}
		}
		if (expirationOn && !menuInMenu)
		{
			// The label uses the betaV01 texture, vertically centred around 35% of the screen
			// height.
			GUI.Label(new Rect(10f, Screen.height * 0.35f - betaV01.height * 0.5f, 500f, 100f), betaV01);
		}
		if (creditsTrigger)
		{
			GUI.skin = linkSkin;
			// OnGUI can run more than once per frame, so this timer advances per GUI event rather
			// than per frame.
			creditsTimer += 0.05f;
			// Below 20 the first page shows, between 20 and 60 the second page and its two link
			// buttons, and above 60 the timer resets to 0, so the pages cycle. At exactly 20
			// neither branch runs and the previous page stays.
			if (creditsTimer < 20f)
			{
				gameCredits = credits02;
				// The page is shown as the linkSkin label background, which the empty-text label
				// below draws.
				linkSkin.label.normal.background = credits02;
			}
			if (creditsTimer > 20f && creditsTimer < 60f)
			{
				gameCredits = credits03;
				linkSkin.label.normal.background = credits03;
				// The link buttons have empty text and are placed relative to the credits03 size,
				// so they act as hotspots over the page image.
				if (GUI.Button(new Rect(Screen.width * 0.5f + credits03.width * 0.42f, Screen.height * 0.5f - credits03.height * 0.12f, 50f, 50f), string.Empty))
				{
					Application.OpenURL("http://www.fasticon.com/");
				}
				if (GUI.Button(new Rect(Screen.width * 0.5f + credits03.width * 0.5f, Screen.height * 0.5f + credits03.height * 0.16f, 50f, 50f), string.Empty))
				{
					Application.OpenURL("http://www.music-credits.example/");
				}
			}
			if (creditsTimer > 60f)
			{
				creditsTimer = 0f;
			}
		}
		if (menuGUINote)
		{
			// The empty string leaves only the skin background visible, which is the page chosen
			// above.
			GUI.Label(new Rect(Screen.width * 0.5f - gameCredits.width * 0.5f, Screen.height * 0.5f - gameCredits.height * 0.5f, gameCredits.width, gameCredits.height), string.Empty);
		}
		if (clearData)
		{
			clearDataTimer += 0.1f;
			// Between 2 and 20 the notice is drawn, and AddStartData runs on every pass in that
			// window. The repeated calls write the same values, because each write depends only on
			// keys it does not create.
			if (clearDataTimer > 2f && clearDataTimer < 20f)
			{
				GUI.Label(new Rect(Screen.width * 0.5f - dataNotif.width * 0.5f, Screen.height * 0.5f, dataNotif.width, dataNotif.height), dataNotif);
				AddStartData();
			}
			// After 20 the notice ends and the timer resets for the next clear.
			if (clearDataTimer > 20f)
			{
				clearData = false;
				clearDataTimer = 0f;
			}
		}
	}

	public virtual void IconCharacterHandler(int lvl, string character)
	{
		// The unlock flag is written only while the level has no saved entry; once level_N exists,
		// the flag is left as it is.
		if (!PlayerPrefs.HasKey("level_" + lvl))
		{
			PlayerPrefs.SetString(character, "on");
		}
	}

	public virtual void IconBlocksHandler(int lvl)
	{
		if (!PlayerPrefs.HasKey("level_" + lvl))
		{
			// The key is "moreBlocks_" followed by the level number, set to "on" under the same
			// condition as the character flags.
			PlayerPrefs.SetString("moreBlocks_" + lvl, "on");
		}
	}

	public virtual void AddStartData()
	{
		// Writes the default first level and its fixed four-field string only when level_1 is
		// absent, so existing progress survives.
		if (!PlayerPrefs.HasKey("level_1"))
		{
			PlayerPrefs.SetInt("level", 1);
			PlayerPrefs.SetString("level_1", "1 0 0 999");
		}
		// Blocks flags are seeded for six levels and character flags for four, each only while
		// that level is unsaved.
		IconBlocksHandler(10);
		IconBlocksHandler(35);
		IconBlocksHandler(70);
		IconBlocksHandler(115);
		IconBlocksHandler(170);
		IconBlocksHandler(200);
		IconCharacterHandler(20, "newCharacter01");
		IconCharacterHandler(50, "newCharacter02");
		IconCharacterHandler(90, "newCharacter03");
		IconCharacterHandler(140, "newCharacter04");
	}

	public virtual void fadefx(string effect)
	{
		// Only "fadein" and "fadeout" are handled; any other string does nothing.
		if (effect == "fadein")
		{
			Hash fadeArgs = new Hash();
			fadeArgs.Add("delay", 0.5f);
			fadeArgs.Add("alpha", 0.9f);
			fadeArgs.Add("time", 0.5f);
			fadeArgs.Add("onComplete", "guiToogle(0)");
			// iTween invokes the named completion message on this component's GameObject.
			fadeArgs.Add("oncompletetarget", gameObject);
			iTween.FadeTo(fader, fadeArgs);
			Hash moveArgs = new Hash();
			moveArgs.Add("delay", 0);
			moveArgs.Add("x", 0);
			// A time of 0 places the fader at x 0 immediately once its delay ends.
			moveArgs.Add("time", 0);
			iTween.MoveTo(fader, moveArgs);
		}
		else if (effect == "fadeout")
		{
			Hash fadeArgs = new Hash();
			fadeArgs.Add("delay", 0.1f);
			fadeArgs.Add("alpha", 0);
			fadeArgs.Add("time", 0.5f);
			fadeArgs.Add("onComplete", "startTimer");
			fadeArgs.Add("oncompletetarget", gameObject);
			iTween.FadeTo(fader, fadeArgs);
			Hash moveArgs = new Hash();
			// The move starts at 0.8 seconds, after the fade has finished at 0.1 + 0.5 = 0.6
			// seconds, so the overlay leaves only once it is transparent.
			moveArgs.Add("delay", 0.8f);
			moveArgs.Add("x", 1000);
			moveArgs.Add("time", 0);
			iTween.MoveTo(fader, moveArgs);
		}
	}

	public virtual void setButtonsScale()
	{
		_screenWidth = Screen.width;
		// The integer 800 is divided by a float, giving float division. With width 1024, the ratio
		// is 0.78125 and buttonScale is 1.28.
		_screenRatio = 800 / _screenWidth;
		buttonScale = 1 / _screenRatio;
	}

	public startMenu()
	{
		// A fixed cut-off that Start compares against DateTime.Now.
		expirationDate = new DateTime(2013, 2, 28);
	}
}
