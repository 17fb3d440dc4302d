/*
 * Rises a bonus-points object to a fixed height while widening it, then fades it out and destroys
 * it.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class script_BounsPoints : MonoBehaviour {
	float mSpeed = 400.0f; // move speed
	//private variables
	private float alpha = 1.0f;
	/// <summary>
	/// World y where the rise ends; fading starts once within 4 units below it.
	/// </summary>
	private float targetPos = 135.0f;
	private Transform xform;           // cached transform

	public void Awake(){
		xform = transform;
	}

	public void Start () {
	
	}
	
	public void Update () {
		if(xform.position.y < targetPos){
			// Called every frame while below the target, not once.
			iTween.MoveTo(gameObject, new Hashtable{{"y", targetPos}, {"time", 1}});
			if(xform.localScale.x < 25){
				// Grows x and z by 0.5 per frame until x reaches 25.
				xform.localScale += new Vector3(0.5f, 0.0f, 0.5f);
			}
		}

		if(xform.position.y >= targetPos - 4){
			// Alpha drops 0.04 per frame, so about 25 frames from 1 to 0 before the object is
			// destroyed.
			alpha -= 0.04f;
			Color thisColor = GetComponent<Renderer>().material.color;
			thisColor.a = alpha;
			GetComponent<Renderer>().material.color = thisColor;
		}
		if(alpha <= 0){
			Destroy(gameObject);
		}
	}
}
