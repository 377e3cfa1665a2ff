using UnityEngine;

public class DeathRay : MonoBehaviour {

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

	/// <summary>
	/// Destroys anything it touches; layer filtering limits this to its own screen.
	/// </summary>
	void OnTriggerEnter(Collider other) {
		Destroy(other.gameObject);
	}
}
