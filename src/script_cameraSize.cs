/*
 * Sets the main orthographic camera's size to 270 on screens narrower than 800 pixels.
 */
using UnityEngine;

[System.Serializable]
public class script_cameraSize : MonoBehaviour {
	public void Start () {
		if(Screen.width < 800){
			Camera.main.orthographicSize = 270f;
		}
	}
	
	public void Update () {
	
	}
}
