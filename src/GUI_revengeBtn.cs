/*
 * On Start, looks up gameContainer by name and stores its _MainGame component.
 */
using UnityEngine;

public class GUI_revengeBtn : MonoBehaviour {
	private _MainGame MainGame;
	
	void Start () {
		GameObject gameContainerController = GameObject.Find("gameContainer");
		MainGame = gameContainerController.GetComponent("_MainGame") as _MainGame;
	}
}
