/*
 * Bridges to the Kongregate web API in a browser build. Awake keeps the object across scene loads
 * and asks the page to initialise the API, which calls OnKongregateAPILoaded back with the user
 * info. UpdateScore submits the current Score values only after that callback has run.
 */
using UnityEngine;
public class KongregateAPI : MonoBehaviour
{
	private bool isKongregate;
	private int userId;
	private string gameAuthToken = string.Empty;

	private static string username = "Guest";
	
	void OnKongregateAPILoaded(string userInfo)
	{
		isKongregate = true;
		// userInfo holds pipe-separated fields: user id, user name and token. Indexing the string
		// "|" yields the char '|'.
		string[] userInfoParams = userInfo.Split("|"[0]);
		
		userId = int.Parse(userInfoParams[0]);
		
		username = userInfoParams[1];
		gameAuthToken = userInfoParams[2];
	}
	
	void Awake()
	{
		DontDestroyOnLoad(this);
		Application.ExternalEval(
			"if(typeof(kongregateUnitySupport) != 'undefined'){" +
			" kongregateUnitySupport.initAPI('KongregateAPI', 'OnKongregateAPILoaded');" +
			"}");
	}
	
	public void SendStat(string stat, int value)
	{
		Application.ExternalCall("kongregate.stats.submit", stat, value);
	}

	public void UpdateScore() {
		if (!isKongregate) {
			return;
		}

		SendStat ("MaxScreens", Score.Instance.maxScreens);
		SendStat ("MaxLevel", Score.Instance.difficulteMax);
		SendStat ("CumulatedLevel", Score.Instance.totalLevels);
		SendStat ("MaxRealTime", Mathf.FloorToInt (Score.Instance.seconds));
		SendStat ("CumulatedTime", Mathf.FloorToInt (Score.Instance.totalSeconds));
	}
	
	void Start() 
	{
	}
	
	void Update() 
	{
		
	}
}
