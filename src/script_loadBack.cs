/*
 * Keeps an object fully opaque for a while, fades it over many frames, then makes it transparent
 * and moves it to a fixed x.
 */
using UnityEngine;

[System.Serializable]
public class script_loadBack : MonoBehaviour {
	private float alpha = 1.0f;
	private bool alphaTrigger;
	private bool countTrigger;
	private float alphaTimer;
	private bool hideObject;
	private bool showObject;

	public void Start () {
		if(showObject == false){

		}
	}
	
	public void Update () {
		if(countTrigger == false){
			// Counted per frame: the fade starts near frame 100 (timer 10) and the object is moved
			// near frame 300 (timer 30).
			alphaTimer+= 0.1f;
			if((alphaTimer >= 10)&&(alphaTimer <= 11)){
				alphaTrigger = true;
			}
			if(alphaTimer >= 30){
				alphaTimer = 0;
				hideObject = true;
				countTrigger = true;
				// Forces alpha to exactly zero before the move.
				alpha = 0.0f;
			}
		}
		// Around frame 200 alpha passes zero and stops decreasing, so the object stays invisible
		// until it is moved.
		if(alpha >= 0){
			if(alphaTrigger == true){
				alpha -= 0.01f;
			}
		}
		if(hideObject == true){
			var pos = transform.position;
			pos.x = -1000f;
			transform.position = pos;
			alphaTrigger = false;
			countTrigger = true;
			hideObject = false;
		}

		Color thisColor = GetComponent<Renderer>().material.color;
		thisColor.a = alpha;
		GetComponent<Renderer>().material.color = thisColor;
	}
}
