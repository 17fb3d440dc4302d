/*
 * Stretches this object to cover the main camera's view at start.
 */
using UnityEngine;

[System.Serializable]
public class script_Background : MonoBehaviour {
	Vector3 screenSize;
	
	public void Start () {
		// The top-right screen corner in world space gives the half-width and half-height when the
		// camera sits at the origin, so doubling them gives full coverage.
		screenSize = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0.0f));
		// At exactly 480 pixels wide the authored scale is kept.
		if(Screen.width != 480){
			var scale = transform.localScale;
			scale.x = screenSize.x * 2;
			transform.localScale = scale;
			scale = transform.localScale;
			scale.y = screenSize.y * 2;
			transform.localScale = scale;
		}
	}
	
	public void Update () {
	
	}
}
