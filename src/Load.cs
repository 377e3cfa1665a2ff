using UnityEngine;

public class Load : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Reloads the main scene so a replay starts from a fresh state.
		Application.LoadLevel ("Main");
	}
	
	// Update is called once per frame
	void Update () {
	}
}
