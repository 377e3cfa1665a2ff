/*
 * Runs one view of a fight level. The camera tracks the player at a fixed offset, and cloning
 * copies the player object and the camera position for a new camera.
 */
using UnityEngine;

public class FightInstance : LevelInstance {
	public Player Player;

	public override void Start ()
	{
		base.Start();
	}

	public override void Update ()
	{
		base.Update();

		Vector3 position = Camera.transform.position;
		position.x = Player.transform.position.x + 64f;
		position.y = Player.transform.position.y + 64f;
		Camera.transform.position = position;
	}

	public override LevelInstance CreateClonedInstance (Camera camera)
	{
		GameObject go = (GameObject)GameObject.Instantiate(((Fight)Level).instancePrefab);
		FightInstance inst = go.GetComponent<FightInstance>();

		go.transform.parent = Level.gameObject.transform;

		inst.Level = Level;
		inst.Camera = camera;
		inst.Camera.transform.position = Camera.transform.position;
		// Instantiate without a position keeps the original's transform. The clone then runs its
		// own Start, which recomputes life and badGuyLife from difficulty.
		inst.Player = ((GameObject)GameObject.Instantiate(Player.gameObject)).GetComponent<Player>();
		inst.Player.gameObject.transform.parent = go.transform;
		inst.Player.gameObject.GetComponent<Player>().Level = inst;

		return inst;
	}

	protected override void UpdateLayer (int layer)
	{
		// Only the player's root object changes layer here. Its children keep theirs.
		Player.gameObject.layer = layer;
	}
}
