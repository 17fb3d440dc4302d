/*
 * Builds the revenge button from UIToolkit images when the scene starts and slides it into place.
 */
using System;
using UnityEngine;

[Serializable]
public class inGameMenuManager : MonoBehaviour
{
	public UIToolkit UIButtons;
	private string YOULOST = " ---------------------- ";
	private UIButton youLostImage;
	private UIButton revengeBtn;
	private UIButton quitBtn;
	private string YOUWIN = " ---------------------- ";
	private UIButton youWinImage;
	private UIButton restartLevelBtn;
	private UIButton nextLevelBtn;

	public virtual void Start()
	{
		revengeBtn = UIButton.create("revenge_NORMAL.png", "revenge_CLICK.png", 0, 0);
		revengeBtn.normalTouchOffsets = new UIEdgeOffsets(-100);
		revengeBtn.positionFromTopLeft(0.01f, 0.16f);
		// Places the button 1% from the top and 16% from the left, then animates it in from a far
		// offscreen point over 2.1 s with quintic ease-out.
		revengeBtn.positionFrom(2.1f, new Vector3(200, -2000, -10), Easing.Quintic.easeOut);
		// Releasing a touch inside the button calls revengeHandler.
		revengeBtn.onTouchUpInside += this.revengeHandler;
	}
	public virtual void revengeHandler(UIButton sender)
	{
	}
	public virtual void Update()
	{
	}
	public virtual void Main() {}
}
