/*
 * Each frame sets x to 1.5 times elapsed game time at fixed y and z, then calls aniSprite on its
 * animMe component.
 */
using UnityEngine;

[System.Serializable]
public class zombieActions : MonoBehaviour
{
	public zombieActions()
	{
	}
	
	public virtual void Start()
	{
	}
	
	public virtual void Update()
	{
		this.transform.position = new Vector3(Time.time * 1.5f, 5f, -1f);
		animMe animScript = this.gameObject.GetComponent("animMe") as animMe;
		animScript.aniSprite(16, 16, 0, 2, 10, 12);
	}
}
