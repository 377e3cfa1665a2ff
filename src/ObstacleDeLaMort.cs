using UnityEngine;

public class ObstacleDeLaMort : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Kills the entering Character even while it is invincible.
	/// </summary>
	void OnTriggerEnter(Collider other) 
	{
		other.gameObject.GetComponent<Character>().Kill(true);
	}
}
