/*
 * Registers this object as a sprite with the sprite manager found on the scene object named
 * "animSpriteManager". The sprite covers the texture region from pixel (0,0) to (256,256) at a
 * size of 25.6 by 25.6. It then builds a UV animation over that region and plays it by name.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class BackgroundAnimation : MonoBehaviour
{
	private SpriteManager animSM;
	private Sprite player;
	private UVAnimation move;
	public GameObject objectPrefab;
	
	public BackgroundAnimation()
	{
	}
	
	public virtual void Start()
	{
		this.testAnim();
	}
	
	public virtual void testAnim()
	{
		GameObject animManager = GameObject.Find("animSpriteManager");
		// If the named object is missing, Find returns null and this line throws before any sprite
		// is added.
		this.animSM = animManager.GetComponent("LinkedSpriteManager") as SpriteManager;
		this.player = this.animSM.AddSprite(this.gameObject, 25.6f, 25.6f, 0, 0, 256, 256, false);
		this.move = new UVAnimation();
		this.move.BuildUVAnim(this.animSM.PixelCoordToUVCoord(0, 0), this.animSM.PixelCoordToUVCoord(256, 256), 5, 1, 5, 1f);
		this.move.name = "moveit";
		this.move.loopCycles = -1;
		this.player.AddAnimation(this.move);
		this.player.PlayAnim("moveit");
	}
	
	public virtual void testDoAnim(SpriteManager sp, Array frames)
	{
	}
	
	public virtual void Update()
	{
	}
}
