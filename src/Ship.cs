using UnityEngine;

public class Ship : MonoBehaviour {

	public const float SPEED = 7.5f;

	public LaserInstance Level;
	public bool Top;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	void FixedUpdate() {
		// Top ships move down and bottom ships move up, toward the turret.
		rigidbody.velocity = new Vector3 (0, Top ? -SPEED : SPEED, 0) * Level.SpeedMultiplier;
	}

	public void BeKilled() {
		Debug.Log("a");
		// Destroys only this component, which still runs OnDestroy and takes the ship off the
		// list.
		Destroy (this);
	}

	public void OnDestroy() {
		Level.RemoveShip(this);
	}
}
