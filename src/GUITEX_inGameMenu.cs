/*
 * Runs a timed menu intro once on Start: the studio logo fades in and out, then the background
 * fades in and the logo and buttons slide into place one after another.
 */
using UnityEngine;

public class GUITEX_inGameMenu : MonoBehaviour {		
	public GameObject back;
	public GameObject logo;
	public GameObject studioLogo;
	public GameObject play;
	public GameObject quit;
	
    void Start () {
    	iTween.FadeFrom(studioLogo, iTween.Hash("delay", 0.1f, "alpha", 0));
   		iTween.FadeTo(studioLogo, iTween.Hash("delay", 2.5f, "alpha", 0, "time", 0.5f));
   		iTween.FadeFrom(back, iTween.Hash("delay", 3.1f, "alpha", 0, "time", 1.1f));
     	iTween.MoveTo(logo, iTween.Hash("delay", 3.5f, "x", 145, "y", -40));
     	iTween.MoveTo(play, iTween.Hash("delay", 3.8f, "x", 170, "y", -75));
     	iTween.MoveTo(quit, iTween.Hash("delay", 4.1f, "x", 65, "y", -275));
    }
}
