using UnityEngine;

public class Obstacle : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Kills the entering Character unless it is currently invincible.
	/// </summary>
	void OnTriggerEnter(Collider collider) 
	{
		collider.gameObject.GetComponent<Character>().Kill();
	}
}
