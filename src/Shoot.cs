/*
 * Shot that lives LifeDuration seconds, moves vertically at Speed on each physics step, and
 * destroys both itself and any ship it touches.
 */
using UnityEngine;

public class Shoot : MonoBehaviour {

	public float Speed;
	public bool Top;
	public float LifeDuration;

	private float startLife;

	// Use this for initialization
	void Start () {
		startLife = Time.time;
		GetComponent<RagePixelSprite>().PlayNamedAnimation("Fire");
	}
	
	// Update is called once per frame
	void Update () {
		if (Time.time > startLife + LifeDuration) {
			Destroy(gameObject);
		}
	}
	
	void FixedUpdate() {
		rigidbody.velocity = new Vector3 (0, Top ? Speed : -Speed, 0);
	}

	/// <summary>
	/// Colliders without a Ship component are ignored, so the shot passes through them.
	/// </summary>
	void OnTriggerEnter(Collider other) {
		if (other.GetComponent<Ship> () != null) {
			Destroy(other.gameObject);
			Destroy(gameObject);
		}
	}
}
