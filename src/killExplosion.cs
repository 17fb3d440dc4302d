/*
 * Destroys its game object once the attached particle system has finished playing.
 */
using UnityEngine;

[System.Serializable]
public class killExplosion : MonoBehaviour {
	public void Start(){
		
	}
	
	public void Update(){
		if(!GetComponent<ParticleSystem>().IsAlive())
			Destroy(gameObject);
	}
}
