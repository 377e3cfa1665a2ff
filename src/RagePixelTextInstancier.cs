/*
 * On Awake, destroys any existing child text object, then instantiates the prefab 32 units above
 * this object and parents it here.
 */
using UnityEngine;

public class RagePixelTextInstancier : MonoBehaviour {
	public GameObject prefab;

	// Use this for initialization
	void Awake ()
	{
		if(gameObject.GetComponentInChildren<RagePixelText>() != null)
		{
			Destroy(gameObject.GetComponentInChildren<RagePixelText>().gameObject);
		}
		GameObject go = (GameObject)Instantiate(prefab, gameObject.transform.position, gameObject.transform.rotation);
		go.transform.position += new Vector3(0, 32, 0);
		go.transform.parent = gameObject.transform;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
