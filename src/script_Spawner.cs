/*
 * Sets the pointers preference from whether a level_2 key is saved, and destroys this object
 * whenever pointers is "off".
 */
using UnityEngine;

[System.Serializable]
public class script_Spawner : MonoBehaviour {
	public Transform objToSpawn;
	
	public void Start () {
		// Without a level_2 key pointers are switched on; with one they are off, and this object
		// is destroyed just below.
		if(!PlayerPrefs.HasKey("level_"+2)){
			PlayerPrefs.SetString("pointers", "on");
		}else{
			PlayerPrefs.SetString("pointers", "off");
		}
		if(PlayerPrefs.GetString("pointers") == "off"){
			Destroy(gameObject);
		}
		if(PlayerPrefs.GetInt("level")==1)
		if(PlayerPrefs.GetString("pointers") == "on"){
		}
	}
	
	public void Update () {
		// Checked every frame, so a later change of the key to "off" still removes this object.
		if(PlayerPrefs.HasKey("pointers")){
			if(PlayerPrefs.GetString("pointers") =="off"){
				Destroy(gameObject);
			}
		}
	}
}
