/*
 * On start, iTween fades this object to fully transparent over one second after a 0.1 second
 * delay.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class fadeInBoard : MonoBehaviour {
	public void Start(){
		iTween.FadeTo( gameObject, new Hashtable{{"delay", 0.1f}, {"alpha", 0}, {"time", 1}});
		
	}
	
	public void Update(){
			
	}
	
	
}
