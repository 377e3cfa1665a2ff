/*
 * Draws a static title and instructions screen with immediate-mode GUI on a fixed 800x600 virtual
 * canvas, scaled uniformly and centered with bars to fit any window; pressing the Recover or Split
 * button loads the Loading scene.
 */
using UnityEngine;

public class Menu : MonoBehaviour {
	public GUIStyle titleStyle;
	public GUIStyle ldStyle;
	public GUIStyle bgStyle;
	public GUIStyle commandStyle;
	public GUIStyle playStyle;
	

	void Start () {
	
	}

	void Update () {
		if (Input.GetButtonDown ("Recover") || Input.GetButtonDown ("Split")) {
			Application.LoadLevel("Loading");
		}
	}

	void OnGUI() {
		// True when the window is narrower than 4:3; then width drives the scale and the canvas is
		// centered vertically, e.g. 800x800 gives ratio 1 and a 100-pixel top offset.
		if (Screen.width*3f/(Screen.height*4f) < 1) {
			float size = Screen.width*3/4f;
			float ratio = Screen.width/800f;
			GUI.matrix = Matrix4x4.TRS(new Vector3(0, (Screen.height-size)/2,0), Quaternion.identity, new Vector3(ratio,ratio, 1));
		} else {
			// Wider windows scale by height: 1920x1080 gives size 1440, ratio 1.8 and a 240-pixel
			// left offset.
			float size = Screen.height*4/3f;
			float ratio = Screen.height/600f;
			GUI.matrix = Matrix4x4.TRS(new Vector3((Screen.width-size)/2, 0,0), Quaternion.identity, new Vector3(ratio, ratio, 1));
		}		
		GUI.Label(new Rect(0,0,800,100), "Moche: Evolution", titleStyle);

		GUI.Label(new Rect(10,110,780,40), "A game by Jalbevia for Ludum Dare number 24", ldStyle);
		GUI.Label(new Rect(10,160,780,140), "You need to evoluate - as a struggle for your life, to reproduce, or technologicaly. But many paths you could take have no future - no way to know which ones. You need to explore them all, by repoducing, and mutating.", bgStyle);
		GUI.Label(new Rect(20,320,760,170), "All games are controlled by the up and down arrows.\nSpace bar activate the mutation - you will have a splited screen, one which will have used the up arrow, and the other one the down arrow. You will also be granted a bonus, depending of the level. Number of mutations are limited by level.\nEnter key activate your special power, allowing you to reuse screens parts where you are dead. It has limited uses over time - check the upper right corner.\nUse M to toggle the sound muting.", commandStyle);
		GUI.Label(new Rect(0,520,800,80), "Press SPACE or ENTER to play. Choice is your.", playStyle);
	}

}
