using UnityEngine;

public class RagePixelSpriteInstancier : MonoBehaviour {
	public GameObject prefab;

	// Use this for initialization
	void Awake ()
	{
		// Any sprite already under this object is destroyed so that only the prefab's copy
		// remains.
		if(gameObject.GetComponentInChildren<RagePixelSprite>() != null)
		{
			Destroy(gameObject.GetComponentInChildren<RagePixelSprite>().gameObject);
		}
		GameObject go = (GameObject)Instantiate(prefab, gameObject.transform.position, gameObject.transform.rotation);
		go.transform.parent = gameObject.transform;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
