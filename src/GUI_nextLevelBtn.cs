/*
 * Finds the object named gameContainer on Start and keeps its _MainGame component.
 */
using UnityEngine;

public class GUI_nextLevelBtn : MonoBehaviour {	
	private _MainGame MainGame;
	
	void Start () {
		GameObject gameContainerController = GameObject.Find("gameContainer");
		MainGame = gameContainerController.GetComponent("_MainGame") as _MainGame;
	}
}
