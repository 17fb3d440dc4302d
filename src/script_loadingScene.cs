/*
 * Shows a loading screen. On start it picks a font by screen width, computes a scale factor
 * against an 800-pixel-wide layout and stores a random tip string. Update counts a timer up to
 * timeToWait and then turns the stats display off. Until then, OnGUI reads the level number from
 * PlayerPrefs, fades the skin's label text out and lays the number out with width-dependent
 * spacing. The statsOn flag is the state that links Update's timer to what OnGUI draws.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class script_loadingScene : MonoBehaviour
{
    public GUISkin loadingSkin;

    public Transform loadingBack;

    public Font smallFont;

    public Font bigFont;

    public Font hugeFont;

    public Texture headStar0;

    public Texture headStar1;

    public Texture headStar2;

    public Texture headStar3;

    private Rect areaPosition;

    private float spaceInLabels = 7f;

    public float timeToWait = 15f;

    private string lvlStat;

    private int nextLvl;

    private float nextLvlTimer;

    private bool nextLvlTrigger = true;

    private int randomTip;

    private string tip;

    private bool statsOn = true;

    private float alpha = 1f;

    private bool alphaTrigger = true;

    private float alphaTimer;

    private float buttonScale;

    private float _screenWidth;

    private float _screenRatio;

    /// <summary>
    /// Scales against an 800-pixel reference width. Because _screenWidth is a float, the division
    /// is floating point: a 1600-wide screen gives a ratio of 0.5 and a buttonScale of 2, and a
    /// 400-wide screen gives a buttonScale of 0.5.
    /// </summary>
    public virtual void setButtonsScale()
    {
        _screenWidth = Screen.width;
        _screenRatio = 800 / _screenWidth;
        buttonScale = 1 / _screenRatio;
    }

    public virtual void Start()
    {
        // Widths from 600 to 750, and widths of exactly 999 or 1000, match no branch and keep the
        // skin's current font.
        if (Screen.width > 750 && Screen.width < 999)
        {
            loadingSkin.font = bigFont;
        }
        else if (Screen.width > 1000)
        {
            loadingSkin.font = hugeFont;
        }
        else if (Screen.width < 600)
        {
            loadingSkin.font = smallFont;
        }
        // buttonScale stays zero until this runs, which would collapse the scaled gaps in OnGUI.
        setButtonsScale();
        areaPosition = new Rect(Screen.width * 0.5f, Screen.height * 0.5f, Screen.width, Screen.height - 100);
        // nextLvl is read once here and selects which "level_" key OnGUI looks up.
        nextLvl = PlayerPrefs.GetInt("level");
        randomTip = UnityEngine.Random.Range(0, 6);
        switch (randomTip)
        {
            case 0:
            {
                tip = "beta version 0.1";
                break;
            }
            case 1:
            {
                tip = "This game expires";
                break;
            }
            case 2:
            {
                tip = "beta version 0.1";
                break;
            }
            case 3:
            {
                tip = "Full Game coming soon";
                break;
            }
            case 4:
            {
                tip = "This game expires";
                break;
            }
            case 5:
            {
                tip = "work in progress";
                break;
            }
            case 6:
            {
                tip = "beta version 0.1";
                break;
            }
        }
    }

    public virtual void Update()
    {
        // The timer advances by a fixed 0.1 per frame rather than by elapsed time, so with
        // timeToWait at 15 the stats hide after about 150 frames at any frame rate.
        if (nextLvlTrigger)
        {
            nextLvlTimer += 0.1f;
            if (!(nextLvlTimer < timeToWait))
            {
                // Clearing nextLvlTrigger stops the countdown for good, and clearing statsOn stops
                // OnGUI from drawing anything after this point.
                nextLvlTimer = 0;
                nextLvlTrigger = false;
                statsOn = false;
            }
        }
    }

    public virtual void OnGUI()
    {
        GUI.skin = loadingSkin;
        int levelNumber;
        // A stored entry is a space-separated string whose first part is the level number. It
        // needs at least four parts, because the parts at indexes 1 to 3 are parsed too.
        if (PlayerPrefs.HasKey("level_" + nextLvl))
        {
            lvlStat = PlayerPrefs.GetString("level_" + nextLvl);
            string[] statParts = lvlStat.Split(new char[1]
            {
                ' '
            });
            levelNumber = UnityBuiltins.parseInt(statParts[0]);
            int bites = UnityBuiltins.parseInt(statParts[1]);
            int points = UnityBuiltins.parseInt(statParts[2]);
            int time = UnityBuiltins.parseInt(statParts[3]);
        }
        else
        {
            // Without a stored entry, the level number falls back to the plain "level" value.
            levelNumber = PlayerPrefs.GetInt("level");
        }
        if (statsOn)
        {
            // Unity can call OnGUI more than once per frame, so these steps count calls rather
            // than frames: 20 calls of 0.1 hold full opacity, then alpha drops by 0.005 per call
            // and takes about 200 calls to reach zero.
            if (alphaTrigger)
            {
                alphaTimer += 0.1f;
                if (!(alphaTimer < 2f))
                {
                    alphaTimer = 0f;
                    alphaTrigger = false;
                }
            }
            // The test runs before the subtraction, so alpha can end one step below zero, at about
            // -0.005, and then stops changing.
            if (!(alpha < 0f) && !alphaTrigger)
            {
                alpha -= 0.005f;
            }
            // Color is a struct, so it is copied, changed and written back. The change lands on
            // loadingSkin itself, not on a copy made for this draw.
            Color textColor = loadingSkin.label.normal.textColor;
            textColor.a = alpha;
            loadingSkin.label.normal.textColor = textColor;
            GUILayout.BeginVertical();
            // Wider screens get a slightly smaller top gap, 20 percent of the height rather than
            // 22.
            if (Screen.width > 750)
            {
                GUILayout.Space(Screen.height * 0.2f);
            }
            else
            {
                GUILayout.Space(Screen.height * 0.22f);
            }
            GUILayout.BeginHorizontal();
            GUILayout.Space(Screen.width * 0.5f);
            GUILayout.Label("" + levelNumber);
            GUILayout.EndHorizontal();
            // With a buttonScale of 2, each of these gaps is 14 pixels.
            GUILayout.Space(spaceInLabels * buttonScale);
            GUILayout.BeginHorizontal();
            // Each of these three rows holds only an indent, 36.5 percent of the width below 800
            // pixels and half the width otherwise. Its Begin and End calls must stay paired.
            if (Screen.width < 800)
            {
                GUILayout.Space(Screen.width * 0.365f);
            }
            else
            {
                GUILayout.Space(Screen.width * 0.5f);
            }
            GUILayout.EndHorizontal();
            GUILayout.Space(spaceInLabels * buttonScale);
            GUILayout.BeginHorizontal();
            if (Screen.width < 800)
            {
                GUILayout.Space(Screen.width * 0.365f);
            }
            else
            {
                GUILayout.Space(Screen.width * 0.5f);
            }
            GUILayout.EndHorizontal();
            GUILayout.Space(spaceInLabels * buttonScale);
            GUILayout.BeginHorizontal();
            if (Screen.width < 800)
            {
                GUILayout.Space(Screen.width * 0.365f);
            }
            else
            {
                GUILayout.Space(Screen.width * 0.5f);
            }
            GUILayout.EndHorizontal();
            GUILayout.Space(Screen.height * 0.2f + 2f * buttonScale);
            GUILayout.BeginHorizontal();
            GUILayout.Space(Screen.width * 0.25f);
            GUILayout.EndHorizontal();
            GUILayout.EndVertical();
        }
    }

    public virtual void Main()
    {
    }
}
