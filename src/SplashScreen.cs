using UnityEngine;
using System.Collections;

public class SplashScreen : MonoBehaviour {
	// Use this for initialization
	public Texture2D texture;
	
	/// <summary>
	/// The log order is c, a, d, then b five seconds later, followed by loading the Menu scene.
	/// </summary>
	void Start () {
		Debug.Log("c");
		StartCoroutine(Do());
		Debug.Log("d");
	}
	
	IEnumerator Do()
	{
		Debug.Log("a");
		yield return new WaitForSeconds(5);
		Debug.Log("b");
		Application.LoadLevel("Menu");
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnGUI()
	{
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), texture, ScaleMode.ScaleToFit);
	}
}
