using UnityEngine;

public class GUI_mainMenu : MonoBehaviour {
    
	public GUISkin mixSkin;
	
	// Place the GUI Controls
	void OnGUI() {
	   
	     GUI.skin = mixSkin;
	
		// Centres the 300 by 300 group: on an 800 by 480 screen it starts at 250, 90.
		GUI.BeginGroup (new Rect (Screen.width / 2 - 150, Screen.height / 2 - 150, 300, 300));
        	
			// Make the background box
			GUI.Box (new Rect (0, 0, 300, 300), "infeKted");
        	
			// Create buttons to transition between levels.
			if (GUI.Button (new Rect (10, 200, 280, 50), "PLAY GAME!!")) {
				// Loads scene index 2 in the build settings.
				Application.LoadLevel (2);
			}       	
        
		GUI.EndGroup ();
	}	
}
