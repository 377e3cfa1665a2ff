using UnityEngine;

public class Turret : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnTriggerEnter(Collider other) {
		// Anything that reaches the turret is assumed to be a ship; a non-ship collider would
		// throw here.
		other.gameObject.GetComponent<Ship> ().Level.UpwardLost ();
	}
}
