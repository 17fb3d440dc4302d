/*
 * Shows a one-time unlock icon on certain levels, then fades it and moves it aside. Start reads
 * the saved level and per-character flags; CharacterIcons and BlocksIcon swap in a material and
 * set showObject when a flag is "on", clearing that flag so the icon appears only once. If nothing
 * matches, the object is moved aside on the first frame; otherwise Update runs a frame counter
 * that starts the fade and later moves it.
 */
using UnityEngine;

[System.Serializable]
public class script_iconControl : MonoBehaviour {
	public Material moreBlocksMat;
	public Material newChar01;
	public Material newChar02;
	public Material newChar03;
	public Material newChar04;

	/// <summary>
	/// Saved flags read once in Start; "on" means the matching character icon has not yet been
	/// shown.
	/// </summary>
	string statsChar01;
	string statsChar02;
	string statsChar03;
	string statsChar04;

	private float alpha = 1.0f;
	private bool alphaTrigger;
	private bool countTrigger;
	private float alphaTimer;
	private bool hideObject;
	private bool showObject;

	private int currentLvl;
	string newCharStrn = "newChar0";
	private bool newCharOn = true;
	private bool moreBlocksOn;

	private string lvlStat;
	string gameWon;
	string nextLevel;

	public void Start () {
		currentLvl = PlayerPrefs.GetInt("level");

		statsChar01 = PlayerPrefs.GetString("newCharacter01");
		statsChar02 = PlayerPrefs.GetString("newCharacter02");
		statsChar03 = PlayerPrefs.GetString("newCharacter03");
		statsChar04 = PlayerPrefs.GetString("newCharacter04");

		// Order matters: BlocksIcon runs second, so on a level matching both, the blocks material
		// replaces the character one, while both flags are still cleared.
		CharacterIcons();
		BlocksIcon();
		
		// Nothing to show, so the first Update moves the object aside and stops the timer.
		if(showObject == false){
			hideObject = true;
		}
	}
	
	public void Update () {
		if(countTrigger == false){
			// Frame-based: fading starts near frame 20 (timer 2) and the icon is moved near frame
			// 80 (timer 8), by which point alpha has dropped about 0.6.
			alphaTimer+= 0.1f;
			if((alphaTimer >= 2)&&(alphaTimer <= 3)){
				alphaTrigger = true;
			}
			if(alphaTimer >= 8){
				alphaTimer = 0;
				hideObject = true;
				countTrigger = true;
			}
		}
		// The check comes before the decrement, so alpha can end slightly below zero; the current
		// alpha is written to the material every frame.
		if(alpha >= 0){
			if(alphaTrigger == true){
				alpha -= 0.01f;
			}
		}
		// Moves the object to a fixed x rather than destroying it; clearing alphaTrigger freezes
		// the fade and countTrigger stops the timer.
		if(hideObject == true){
			var pos = transform.position;
			pos.x = -548.85f;
			transform.position = pos;
			alphaTrigger = false;
			countTrigger = true;
			hideObject = false;
		}

		Color thisColor = GetComponent<Renderer>().material.color;
		thisColor.a = alpha;
		GetComponent<Renderer>().material.color = thisColor;
	}
	
	/// <summary>
	/// Only levels 20, 50, 90 and 140 can show a character icon, each tied to its own saved flag.
	/// </summary>
	public void CharacterIcons(){
		switch(currentLvl){
			case 20:
				if(statsChar01 =="on"){
					GetComponent<Renderer>().material = newChar01;
					// The flag is cleared as soon as the icon is chosen, so it shows once per
					// unlock.
					PlayerPrefs.SetString("newCharacter01", "off");
					showObject = true;
				}
				break;
			
			case 50:
				if(statsChar02 =="on"){
					GetComponent<Renderer>().material = newChar02;
					PlayerPrefs.SetString("newCharacter02", "off");
					showObject = true;
				}
				break;
			
			case 90:
				if(statsChar03 =="on"){
					GetComponent<Renderer>().material = newChar03;
					PlayerPrefs.SetString("newCharacter03", "off");
					showObject = true;
				}
				break;
			
			case 140:
				if(statsChar04 =="on"){
					GetComponent<Renderer>().material = newChar04;
					PlayerPrefs.SetString("newCharacter04", "off");
					showObject = true;
				}
				break;
		}
	}
	
	public void BlocksIcon(){
		// The key is per level, e.g. level 7 reads moreBlocks_7; only "on" shows the icon, which
		// is then set to "off".
		if(PlayerPrefs.HasKey("moreBlocks_" + currentLvl)){
			var stats = PlayerPrefs.GetString("moreBlocks_" + currentLvl);
			if(stats == "on"){
				moreBlocksOn = true;
				showObject = true;
				GetComponent<Renderer>().material = moreBlocksMat;
				PlayerPrefs.SetString("moreBlocks_" + currentLvl, "off");
			}
		}
	}
}
