/*
 * Draws a paged level-select screen with Unity's immediate-mode GUI: twenty level buttons per page
 * in a four-by-five grid, back, next and menu buttons, page indicators and a drawn cursor. Start
 * sizes the skins from the screen width and picks a bonus-time limit from the saved "level" key.
 * Update turns horizontal drags into page changes. OnGUI reads each level's saved record from
 * PlayerPrefs and has CheckButtonStat set the star texture before drawing its button. Choosing an
 * unlocked level goes through CheckLvl, which saves it and loads the game scene.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
[RequireComponent(typeof(AudioSource))]
public class script_selectLevel : MonoBehaviour
{
	public Texture2D lvlStatLock;
	public Texture2D lvlStatsEmpty;
	public Texture2D lvlStatStar0;
	public Texture2D lvlStatStar1;
	public Texture2D lvlStatStar2;
	public Texture2D lvlStatStar3;
	public Texture2D pageIndiNormal;
	public Texture2D pageIndiActive;
	public GUISkin lvlSkinBackB;
	public GUISkin lvlSkinNextB;
	public GUISkin lockedSkin;
	public GUISkin infektSkin;
	public GUISkin returMenuSkin;
	public Font smallFont;
	public Font bigFont;
	public float buttonWidth;
	public float buttonHeight;
	public float areaWidht;
	public float areaHeight;
	public float sideSpace;
	public float topSpace;
	public float spaceInRows;
	public float backNextHSpac;
	public float backNextVSpac;
	/// <summary>
	/// Total level count; Start divides it by 20 levels per page, so the default 200 gives 10
	/// pages.
	/// </summary>
	private int numLevels;
	private int selecStat;
	private int numPages;
	private int currentPage;
	/// <summary>
	/// Number of the level just before the current page's first button; every page change keeps it
	/// at (currentPage - 1) * 20, so page 3 shows levels 41 to 60.
	/// </summary>
	private int currentLvl;
	private int thislevel;
	/// <summary>
	/// Largest saved time that still earns the time star in CheckButtonStat; it stays 15 unless
	/// Start raises it from the saved level.
	/// </summary>
	private int timeForBonus;
	private Texture2D textChanges;
	private Texture2D pageTexture;
	private string lvlStat;
	public Vector3 startPoint;
	public float dragTimer;
	public float dragLeft;
	public float dragRight;
	public float dragDistance;
	public bool getDirections;
	public bool canDrag;
	public bool swipeRight;
	public bool swipeLeft;
	public bool movileOn;
	private float buttonScale;
	private float _screenWidth;
	private float _screenRatio;
	public AudioClip clipStartLoop;
	private bool soundTrigger;
	private float soundTimer;
	public Texture aTexture;
	
	public script_selectLevel()
	{
		this.buttonWidth = 100f;
		this.buttonHeight = 100f;
		this.areaWidht = 520f;
		this.areaHeight = 420f;
		this.sideSpace = 145f;
		this.topSpace = 10f;
		this.spaceInRows = 2f;
		this.backNextHSpac = 100f;
		this.backNextVSpac = 100f;
		this.numLevels = 200;
		this.currentPage = 1;
		this.timeForBonus = 15;
		this.dragDistance = 50f;
		this.canDrag = true;
	}
	
	/// <summary>
	/// Scales layout against an 800-pixel-wide reference: a 1600-pixel screen gives ratio 0.5 and
	/// scale 2, and a 400-pixel screen gives scale 0.5.
	/// </summary>
	public virtual void setButtonsScale()
	{
		this._screenWidth = Screen.width;
		this._screenRatio = 800f / this._screenWidth;
		this.buttonScale = 1f / this._screenRatio;
	}
	
	public virtual void Start()
	{
		Screen.showCursor = false;
		if (Screen.width > 800)
		{
			this.lockedSkin.font = this.bigFont;
			this.infektSkin.font = this.bigFont;
		}
		else
		{
			this.lockedSkin.font = this.smallFont;
			this.infektSkin.font = this.smallFont;
		}
		this.setButtonsScale();
		// Buttons are sized at 78 percent of their texture, scaled to the screen; the lock texture
		// sets the size of the locked, menu, back and next buttons.
		this.infektSkin.button.fixedWidth = this.lvlStatStar0.width * 0.78f * this.buttonScale;
		this.infektSkin.button.fixedHeight = this.lvlStatStar0.height * 0.78f * this.buttonScale;
		this.lockedSkin.button.fixedWidth = this.lvlStatLock.width * 0.78f * this.buttonScale;
		this.lockedSkin.button.fixedHeight = this.lvlStatLock.height * 0.78f * this.buttonScale;
		this.returMenuSkin.button.fixedWidth = this.lvlStatLock.width * 0.78f * this.buttonScale;
		this.returMenuSkin.button.fixedHeight = this.lvlStatLock.height * 0.78f * this.buttonScale;
		this.lvlSkinBackB.button.fixedWidth = this.lvlStatLock.width * 0.78f * this.buttonScale;
		this.lvlSkinBackB.button.fixedHeight = this.lvlStatLock.height * 0.78f * this.buttonScale;
		this.lvlSkinNextB.button.fixedWidth = this.lvlStatLock.width * 0.78f * this.buttonScale;
		this.lvlSkinNextB.button.fixedHeight = this.lvlStatLock.height * 0.78f * this.buttonScale;
		this.numPages = this.numLevels / 20;
		this.pageTexture = this.pageIndiNormal;
		this.thislevel = PlayerPrefs.GetInt("level");
		// Tiers by the last level saved by CheckLvl; below 50 the default of 15 stays, and level
		// 95, for example, falls in the 90 to 139 tier and gets 30.
		if (this.thislevel >= 50 && this.thislevel < 70)
		{
			this.timeForBonus = 20;
		}
		if (this.thislevel >= 70 && this.thislevel < 90)
		{
			this.timeForBonus = 25;
		}
		if (this.thislevel >= 90 && this.thislevel < 140)
		{
			this.timeForBonus = 30;
		}
		if (this.thislevel >= 140 && this.thislevel < 170)
		{
			this.timeForBonus = 50;
		}
		if (this.thislevel >= 170 && this.thislevel < 200)
		{
			this.timeForBonus = 60;
		}
		if (this.thislevel >= 200)
		{
			this.timeForBonus = 80;
		}
		// Set once here; CheckButtonStat overwrites the hover background only when movileOn is
		// set.
		this.infektSkin.button.hover.background = this.lvlStatsEmpty;
		this.infektSkin.button.hover.textColor = new Vector4(0.5f, 0.1f, 0.6f, 1f);
	}
	
	public virtual void Update()
	{
		if (Input.GetMouseButton(0))
		{
			// startPoint is overwritten every frame the button is held, so it holds the current
			// pointer position, while the thresholds below are fixed from its position on the
			// first frame of the press.
			this.startPoint = Input.mousePosition;
			if (!this.getDirections)
			{
				this.dragRight = this.startPoint.x + this.dragDistance;
				this.dragLeft = this.startPoint.x - this.dragDistance;
				this.getDirections = true;
			}
			// Only drags with the pointer in the middle 60 percent of the screen width count; with
			// dragDistance 50 and a press at x = 400, reaching x >= 450 is a right swipe and x <=
			// 350 a left swipe. canDrag stays false until release, so one drag turns at most one
			// page.
			if (!(this.startPoint.x < Screen.width * 0.2f) && !(this.startPoint.x > Screen.width * 0.8f) && this.canDrag)
			{
				if (!(this.startPoint.x < this.dragRight))
				{
					this.swipeRight = true;
					this.canDrag = false;
				}
				if (!(this.startPoint.x > this.dragLeft))
				{
					this.swipeLeft = true;
					this.canDrag = false;
				}
			}
		}
		else
		{
			this.getDirections = false;
			this.swipeRight = false;
			this.swipeLeft = false;
			this.canDrag = true;
		}
		// A right swipe goes to the previous page and a left swipe to the next; both stop at the
		// first and last page and move currentLvl in step.
		if (this.swipeRight)
		{
			if (this.currentPage > 1)
			{
				this.currentPage--;
				this.currentLvl = this.currentLvl - 20;
			}
			this.swipeRight = false;
		}
		if (this.swipeLeft)
		{
			if (this.currentPage < this.numPages)
			{
				this.currentPage++;
				this.currentLvl = this.currentLvl + 20;
			}
			this.swipeLeft = false;
		}
		// Lowers the audio source by 0.1 volume per frame and pauses it once the timer reaches 1,
		// after about ten frames.
		if (this.soundTrigger)
		{
			this.soundTimer += 0.1f;
			this.audio.volume = this.audio.volume - 0.1f;
			if (!(this.soundTimer < 1f))
			{
				this.audio.volume = 0f;
				this.audio.Pause();
			}
		}
	}
	
	public virtual void OnGUI()
	{
		GUI.skin = this.infektSkin;
		// levelNumber is incremented before each button, so the grid shows currentLvl + 1 to
		// currentLvl + 20.
		int levelNumber = this.currentLvl;
		GUILayout.BeginArea(new Rect(this.sideSpace * this.buttonScale, this.topSpace * this.buttonScale, this.areaWidht * this.buttonScale, this.areaHeight * this.buttonScale));
		GUILayout.BeginVertical(new GUILayoutOption[0]);
		{
			int row = 0;
			while (row < 4)
			{
				GUILayout.Space(this.spaceInRows * this.buttonScale);
				GUILayout.BeginHorizontal(new GUILayoutOption[0]);
				{
					int column = 0;
					while (column < 5)
					{
						levelNumber++;
						// Level 1 is always playable, read as an empty record until one is saved;
						// other levels unlock only once a "level_N" key is saved.
						if (PlayerPrefs.HasKey("level_" + levelNumber) || levelNumber == 1)
						{
							// A record is four space-separated integers: level, bites, points and
							// time. The default for level 1, "1 0 0 999", earns no star because
							// 999 exceeds every bonus limit.
							this.lvlStat = PlayerPrefs.GetString("level_" + levelNumber, levelNumber + " 0 0 999");
							string[] statParts = this.lvlStat.Split(new char[]{" "[0]});
							int statLevel = UnityBuiltins.parseInt(statParts[0]);
							int bites = UnityBuiltins.parseInt(statParts[1]);
							int points = UnityBuiltins.parseInt(statParts[2]);
							int time = UnityBuiltins.parseInt(statParts[3]);
							// The star texture is written into the shared skin just before this
							// button is drawn, so each button takes the texture set from its own
							// record.
							this.CheckButtonStat(statLevel, bites, points, time);
							if (GUILayout.Button(levelNumber.ToString(), new GUILayoutOption[]{GUILayout.Width(this.buttonWidth * this.buttonScale), GUILayout.Height(this.buttonHeight * this.buttonScale)}))
							{
								MonoBehaviour.print("stats: " + levelNumber + " bites: " + bites + " points: " + points + " time: " + time);
								this.CheckLvl(levelNumber);
							}
						}
						else
						{
							GUI.skin = this.lockedSkin;
							this.lockedSkin.button.normal.background = this.lvlStatLock;
							GUILayout.Button(levelNumber.ToString(), new GUILayoutOption[]{GUILayout.Width(this.buttonWidth * this.buttonScale), GUILayout.Height(this.buttonHeight * this.buttonScale)});
						}
						GUILayout.Space(this.spaceInRows * this.buttonScale);
						column++;
					}
				}
				GUILayout.EndHorizontal();
				row++;
			}
		}
		GUILayout.EndVertical();
		GUILayout.EndArea();
		GUI.skin = this.lvlSkinBackB;
		GUILayout.BeginVertical(new GUILayoutOption[0]);
		GUILayout.Space(this.backNextVSpac * this.buttonScale);
		GUILayout.BeginHorizontal(new GUILayoutOption[0]);
		GUILayout.Space(5f);
		// The page changes only when the button reports a click and the limit allows it, with the
		// same bounds as the swipe handling.
		if (GUILayout.Button(string.Empty, new GUILayoutOption[]{GUILayout.Width(this.buttonWidth * this.buttonScale), GUILayout.Height(this.buttonHeight * this.buttonScale)}) && this.currentPage > 1)
		{
			this.currentPage--;
			this.currentLvl = this.currentLvl - 20;
		}
		GUILayout.Space(this.backNextHSpac * this.buttonScale);
		GUI.skin = this.lvlSkinNextB;
		if (GUILayout.Button(string.Empty, new GUILayoutOption[]{GUILayout.Width(this.buttonWidth * this.buttonScale), GUILayout.Height(this.buttonHeight * this.buttonScale)}) && this.currentPage < this.numPages)
		{
			this.currentPage++;
			this.currentLvl = this.currentLvl + 20;
		}
		GUILayout.EndHorizontal();
		GUILayout.Space(this.backNextVSpac * 0.5f * this.buttonScale);
		GUILayout.BeginHorizontal(new GUILayoutOption[0]);
		GUILayout.Space(20f);
		GUI.skin = this.returMenuSkin;
		if (GUILayout.Button(string.Empty, new GUILayoutOption[]{GUILayout.Width(this.buttonWidth * this.buttonScale), GUILayout.Height(this.buttonHeight * this.buttonScale)}))
		{
			Application.LoadLevel("startMenu");
		}
		GUILayout.EndHorizontal();
		GUILayout.EndVertical();
		GUI.skin = this.infektSkin;
		// The indicator area is centred at the bottom of the screen, one indicator width per page.
		// Each box is 1.45 widths wide and is followed by a space of -0.65 widths, so the boxes
		// advance 0.8 widths each.
		GUILayout.BeginArea(new Rect(Screen.width * 0.5f - this.pageIndiNormal.width * this.numPages * 0.5f, Screen.height - this.pageIndiNormal.height * 1.3f, this.pageIndiNormal.width * this.numPages, this.pageIndiNormal.height * 1.2f));
		GUILayout.BeginHorizontal(new GUILayoutOption[0]);
		{
			int page = 1;
			while (page <= this.numPages)
			{
				if (page == this.currentPage)
				{
					this.pageTexture = this.pageIndiActive;
				}
				else
				{
					this.pageTexture = this.pageIndiNormal;
				}
				GUILayout.Box(this.pageTexture, new GUILayoutOption[]{GUILayout.Width(this.pageIndiNormal.width * 1.45f)});
				GUILayout.Space(-this.pageIndiNormal.width * 0.65f);
				page++;
			}
		}
		GUILayout.EndHorizontal();
		GUILayout.EndArea();
		// Drawn last so it sits above the other controls; Input.mousePosition counts y from the
		// bottom and GUI counts from the top, hence the flip. Start hides the system cursor.
		GUI.DrawTexture(new Rect(Input.mousePosition.x - 16, Input.mousePosition.y * -1 + Screen.height - 32, 64f, 64f), this.aTexture);
	}
	
	/// <summary>
	/// Awards one star each for points above 1000, time at or below timeForBonus, and at least one
	/// bite. For example, bites 2, points 1500 and time 40 with a limit of 15 give two stars and
	/// lvlStatStar2.
	/// </summary>
	public virtual void CheckButtonStat(int lvl, int bites, int points, int time)
	{
		int pointsStar = 0;
		int bitesStar = 0;
		int timeStar = 0;
		int stars = 0;
		if (points > 1000)
		{
			pointsStar = 1;
		}
		if (time <= this.timeForBonus)
		{
			timeStar = 1;
		}
		if (bites >= 1)
		{
			bitesStar = 1;
		}
		stars = (pointsStar + timeStar) + bitesStar;
		if (stars == 0)
		{
			this.infektSkin.button.normal.background = this.lvlStatStar0;
			// With movileOn the hover background is set to match, so the hover state shows the
			// same stars.
			if (this.movileOn)
			{
				this.infektSkin.button.hover.background = this.lvlStatStar0;
			}
		}
		else if (stars == 1)
		{
			this.infektSkin.button.normal.background = this.lvlStatStar1;
			if (this.movileOn)
			{
				this.infektSkin.button.hover.background = this.lvlStatStar1;
			}
		}
		else if (stars == 2)
		{
			this.infektSkin.button.normal.background = this.lvlStatStar2;
			if (this.movileOn)
			{
				this.infektSkin.button.hover.background = this.lvlStatStar2;
			}
		}
		else if (stars == 3)
		{
			this.infektSkin.button.normal.background = this.lvlStatStar3;
			if (this.movileOn)
			{
				this.infektSkin.button.hover.background = this.lvlStatStar3;
			}
		}
	}
	
	/// <summary>
	/// The loop leaves level equal to lvl for any lvl of 0 or more, so the check passes for every
	/// button number; a negative lvl leaves level at 0 and loads nothing. Start reads the saved
	/// "level" back to pick timeForBonus.
	/// </summary>
	public virtual void CheckLvl(int lvl)
	{
		int level = 0;
		for (; level < lvl; level++)
		{
		}
		if (lvl == level)
		{
			PlayerPrefs.SetInt("level", level);
			Application.LoadLevel("infekted_v02");
		}
	}
}
