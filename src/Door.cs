/*
 * When the character enters the trigger, the door asks the game manager for the level after the
 * character's current one and registers it. While that level reports no layer, it unregisters it
 * and fetches and registers another. It then hands the level to the character. The level held at
 * destruction is unregistered.
 */
using UnityEngine;

public class Door : MonoBehaviour 
{
	Level nextLevel;

	// Use this for initialization
	void Start()
	{
	
	}
	
	// Update is called once per frame
	void Update()
 	{
	
	}

	void OnTriggerEnter(Collider other) 
	{
		// The chosen level is cached, so later entries reuse it without registering again.
		if(nextLevel == null)
		{
			LevelInstance levelInstance = other.gameObject.GetComponent<Character>().Level;
			nextLevel = levelInstance.Game.GameManager.GetLevelAfter(levelInstance.Level);
			nextLevel.RegisterLevel();
		}

		while(!nextLevel.HasLayer())
		{
			nextLevel.UnregisterLevel ();

			LevelInstance levelInstance = other.gameObject.GetComponent<Character>().Level;
			nextLevel = levelInstance.Game.GameManager.GetLevelAfter(levelInstance.Level);
			nextLevel.RegisterLevel();
		}

		other.gameObject.GetComponent<Character>().PassThroughTheDoor(nextLevel);
	}

	void OnDestroy()
	{
		if(nextLevel != null)
		{
			nextLevel.UnregisterLevel();
		}
	}
}
