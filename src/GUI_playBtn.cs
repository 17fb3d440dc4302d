/*
 * Loads scene 1 on any frame where exactly one touch is present.
 */
using UnityEngine;

public class GUI_playBtn : MonoBehaviour {
	
	void Start () {
		
	}
	
	void Update () {
        if (Input.touchCount == 1) {
               Application.LoadLevel (1);
        }
	}
}
