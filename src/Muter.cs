/*
 * M toggles global audio pause; this object persists across scene loads.
 */
using UnityEngine;

public class Muter : MonoBehaviour {
	public static bool Muted {get;private set;}
	void Start () {
		DontDestroyOnLoad (this);
	}
	
	void Update () {
		if (Input.GetKeyDown (KeyCode.M)) {
			Muted = !Muted;
			AudioListener.pause = Muted;
		}
	}
}
