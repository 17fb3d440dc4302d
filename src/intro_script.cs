/*
 * Fades a studio logo in from transparent on start, then after a fixed count of frames loads scene
 * index 2.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class intro_script : MonoBehaviour {
	public GameObject studioLogo;
	bool sceneTrigger = true;
	float sceneTimer;

	public void Start(){
		var alpha = 0.0f;
		// Color is a struct, so it is copied, edited and assigned back to the material.
		Color studioColor = studioLogo.GetComponent<Renderer>().material.color;
		studioColor.a = alpha;
		studioLogo.GetComponent<Renderer>().material.color = studioColor;
		iTween.FadeTo (studioLogo ,new Hashtable{{"delay", 0.1f}, {"alpha", 0.99f}, {"time", 0.9f}, {"onComplete", "guiToogle(0)"}, {"oncompletetarget", gameObject}});
	}
	
	public void Update(){
		if(sceneTrigger){
			// Counts frames, not seconds: 0.1 per Update reaches 15 after about 150 frames, so the
			// wait depends on frame rate.
			sceneTimer = sceneTimer + 0.1f;
			if(sceneTimer >= 15){
				sceneTimer = 0.0f;
				sceneTrigger = false;
			}
		}
		if(sceneTrigger == false ){
			Application.LoadLevel(2);
		}

	}
}
