/*
 * Toggles a slide-in menu with one button: each click tweens the button and menu area between
 * their rest and active rectangles, and iTween passes every intermediate Rect to MoveButton and
 * MoveMenu, whose stored values OnGUI draws from.
 */
using UnityEngine;

public class GUI_inGameMenu : MonoBehaviour {
		
	public GUISkin mixSkin;
	
	public bool buttonState = false;
	public Rect button = new Rect(75,20,100,55);
	public Rect initialPosition = new Rect(75,20,100,55);
	public Rect activePosition = new Rect(75,130,100,55);
	
	public bool menuState = false;
	public Rect menuArea = new Rect(10,75,780,400);
	public Rect menu_initialPosition = new Rect(800,75,780,400);
	public Rect menu_activePosition = new Rect(10,75,780,400);
    
    
    void Start () {
        // Moves the menu to its rest rectangle at x = 800, to the right of the starting button,
        // before the first OnGUI, overriding the x = 10 field default.
        MoveMenu(menu_initialPosition);
    }
    
    void OnGUI(){
        GUI.skin = mixSkin;
    	if (GUI.Button(button, "Click Me!")){
    		if (menuState == true){
    		    iTween.ValueTo(gameObject, iTween.Hash("from", button, "to", initialPosition, "onupdate", "MoveButton", "easetype", "easeinoutback"));
                iTween.ValueTo(gameObject, iTween.Hash("from", menuArea, "to", menu_initialPosition, "onupdate", "MoveMenu", "easetype", "easeinoutback"));
    		}else{
    			iTween.ValueTo(gameObject, iTween.Hash("from", button, "to", activePosition, "onupdate", "MoveButton", "easetype", "easeinoutback"));
                iTween.ValueTo(gameObject, iTween.Hash("from", menuArea, "to", menu_activePosition, "onupdate", "MoveMenu", "easetype", "easeinoutback"));
    		}
            // Both flags flip on every click, and menuState picks the direction of the next tween.
            buttonState = !buttonState;
            menuState = !menuState;
    	}        
        GUILayout.BeginArea (menuArea);
        		GUILayout.Button ("hello there", GUILayout.Height(200));
        GUILayout.EndArea ();
    }
    
	void MoveButton (Rect newCoordinates) {
		button = newCoordinates;
	}
    
    void MoveMenu(Rect newCoordinates) {
        menuArea = newCoordinates;
    }
}
