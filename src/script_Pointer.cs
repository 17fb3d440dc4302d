/*
 * Shows a hint pointer after a frame delay, bobs it up and down, and removes it once the pointers
 * preference is "used".
 */
using UnityEngine;

[System.Serializable]
public class script_Pointer : MonoBehaviour {
	public bool animateIcon = true;
	private float pointerOnTimer;
	private float pointerOffTimer;
	private float direc;

	private bool displayOn;
	private float displayTimer;

	public void Start () {

	}
	
	public void Update () {
		if(!displayOn){
			// The renderer is switched on after roughly 50 frames.
			displayTimer+= 0.1f;
			if(displayTimer > 5){
				displayOn=true;
				GetComponent<Renderer>().enabled = true;
			}
		}
		if(PlayerPrefs.HasKey("pointers")){
			// Only the value "used" removes the pointer; "off" and any other value leave it.
			if(PlayerPrefs.GetString("pointers") != "off"){
				if(PlayerPrefs.GetString("pointers") == "used"){
					Destroy(gameObject);
				}
			}
		}
		if(animateIcon){
			// Bob cycle: about 30 frames moving up at 60 units per second, then about 30 moving
			// down, then both counters reset.
			pointerOnTimer+= 0.1f;
			if(pointerOnTimer < 3)
				direc = 60;
			if(pointerOnTimer > 3){
				direc = -60;
				pointerOffTimer+= 0.1f;
				if(pointerOffTimer > 3){
					direc = 0.0f;
					pointerOnTimer=0;
					pointerOffTimer =0;
				}
			}
			// Speed uses deltaTime but phase lengths count frames, so the distance travelled
			// varies with frame rate.
			transform.Translate(0,direc*Time.deltaTime,0, Space.World);
		}
	}
}
