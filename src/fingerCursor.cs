/*
 * Hides the system cursor, then each frame places this object at the mouse position scaled to 0–1
 * of the screen, with z kept from the inspector.
 */
using UnityEngine;

[System.Serializable]
public class fingerCursor : MonoBehaviour {
	public float z;

	public void Start(){
		Screen.showCursor = false;
	}

	public void Update(){
		float x = Input.mousePosition.x/Screen.width;
		float y = Input.mousePosition.y/Screen.height;
		transform.position = new Vector3(x,y,z);
	}
}
