/*
 * Game-over screen. Start submits the final stats through the KongregateAPI object and notes the
 * time; after two seconds, Recover or Split loads the Loading scene. OnGUI draws the score
 * summary, a replay prompt that also waits two seconds, and the controls text.
 */
using UnityEngine;

public class GameOver : MonoBehaviour {

	public GUIStyle scoreStyle;
	public GUIStyle playStyle;
	public GUIStyle controlsStyle;

	public float time;

	// Use this for initialization
	void Start () {
		GameObject.FindGameObjectWithTag ("Kongregate").GetComponent<KongregateAPI> ().UpdateScore ();
		time = Time.time;
	}

	void Update() {
		// Input is ignored for the first two seconds after Start.
		if (Time.time > time + 2) {
			if (Input.GetButtonDown("Recover") || Input.GetButtonDown("Split")) {
				Application.LoadLevel("Loading");
			}
		}
	}

	void OnGUI() {
		// Fits the 800x600 layout into the largest centred 4:3 area. On 1600x900 the screen is
		// wider than 4:3, so zoom is 900/600 = 1.5 and the 1200-wide area is offset by 200 in x.
		if (((float) Screen.width) * 3 / (Screen.height * 4) < 1) {
			float w = Screen.width * 3 / 4f;
			float zoom = Screen.width / 800f;
			GUI.matrix = Matrix4x4.TRS (new Vector3 (0, (Screen.height - w) / 2, 0), Quaternion.identity,
			                           new Vector3 (zoom, zoom, 1));
		} else {
			float h = Screen.height * 4 / 3f;
			float zoom = Screen.height / 600f;
			GUI.matrix = Matrix4x4.TRS (new Vector3 ((Screen.width - h) / 2, 0, 0), Quaternion.identity,
			                           new Vector3 (zoom, zoom, 1));
		}

		GUI.Label(new Rect(0, 0, 800, 350), "Total levels: " + Score.Instance.totalLevels + "\n\n" +
		          "Level max: " + Score.Instance.difficulteMax + "\n\n" +
		          "Cumulated time: " + Mathf.FloorToInt (Score.Instance.totalSeconds) + "s\n\n" +
		          "Time: " + Mathf.FloorToInt (Score.Instance.seconds) + "s\n\n" +
		          "Max screens: " + Score.Instance.maxScreens, scoreStyle);

		if (Time.time > time + 2) {
			GUI.Label (new Rect (0, 350, 800, 100), "ENTER to replay", playStyle);
		}
		GUI.Label (new Rect (0, 400, 800, 200), "Controls : Up and Down. Space to split and bonus (limited by level). Enter to recover lost screen (limited power). M to toggle sound muting.", controlsStyle);
	}
}
