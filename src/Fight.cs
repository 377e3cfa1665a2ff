/*
 * Sets up a fight level. On start it spawns one enemy Fighter held by the level itself. Each
 * instance it creates gets its own Player, placed at this level's Z.
 */
using UnityEngine;

public class Fight : Level {
	public GameObject prefabPlayer;
	public GameObject prefabFighter;
	public Fighter Fighter;
	
	public GameObject instancePrefab;

	public override void Start ()
	{
		base.Start();

		// The fighter belongs to the level, not to an instance, so every split view fights the
		// same enemy and reads the same Action.
		GameObject go = (GameObject)GameObject.Instantiate(prefabFighter, transform.position, transform.rotation);
		go.transform.parent = transform;
		Fighter = go.GetComponent<Fighter>();
		Fighter.Fight = this;
	}

	public override void Update ()
	{
		base.Update();
	}

	public override LevelInstance CreateInstance (Camera camera)
	{
		GameObject go = (GameObject)GameObject.Instantiate(instancePrefab);
		FightInstance inst = go.GetComponent<FightInstance>();

		go.transform.parent = gameObject.transform;

		inst.Level = this;
		inst.Camera = camera;
		// The player starts at x 0, y 0, whatever the level's own position is.
		inst.Player = ((GameObject)GameObject.Instantiate(prefabPlayer, new Vector3(0f,0f,Z), Quaternion.identity)).GetComponent<Player>();
		inst.Player.gameObject.transform.parent = go.transform;
		inst.Player.Level = inst;

		return inst;
	}
}
