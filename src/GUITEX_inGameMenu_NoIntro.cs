/*
 * Plays the same menu entrance without a studio logo step, so every fade and slide starts exactly
 * three seconds sooner than in the intro version.
 */
using UnityEngine;

public class GUITEX_inGameMenu_NoIntro : MonoBehaviour {		
	public GameObject back;
	public GameObject logo;
	public GameObject play;
	public GameObject quit;
	
    void Start () {
     	iTween.FadeFrom(back, iTween.Hash("delay", 0.1f, "alpha", 0, "time", 1.1f));
     	iTween.MoveTo(logo, iTween.Hash("delay", 0.5f, "x", 145, "y", -40));
     	iTween.MoveTo(play, iTween.Hash("delay", 0.8f, "x", 170, "y", -75));
     	iTween.MoveTo(quit, iTween.Hash("delay", 1.1f, "x", 65, "y", -275));
    }
}
