/*
 * Keeps its game object alive when a new scene is loaded.
 */
using UnityEngine;

[System.Serializable]
public class dontKillMe : MonoBehaviour {
	public int level;
	
	public void Awake(){
		DontDestroyOnLoad(transform.gameObject);
	}
}
