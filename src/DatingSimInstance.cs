/*
 * Runs one view of a dating level. It keeps its camera 64 units right of and above the girl, and
 * it can copy itself with the girl's current state for a new camera. It moves the girl and her
 * direct children onto a given layer.
 */
using UnityEngine;

public class DatingSimInstance : LevelInstance {
	public GameObject Girl;

	public override void Start ()
	{
		base.Start();
	}

	public override void Update ()
	{
		base.Update();

		// Only x and y follow the girl. The camera keeps its own z, which Game sets in front of
		// the level.
		Vector3 position = Camera.transform.position;
		position.x = Girl.transform.position.x + 64f;
		position.y = Girl.transform.position.y + 64f;
		Camera.transform.position = position;
	}

	public override LevelInstance CreateClonedInstance (Camera camera)
	{
		GameObject go = (GameObject)GameObject.Instantiate(((DatingSim)Level).instancePrefab);
		DatingSimInstance inst = go.GetComponent<DatingSimInstance>();

		go.transform.parent = Level.gameObject.transform;
		go.transform.localPosition = new Vector3(0f,0f,0f);
		
		inst.Level = Level;
		inst.Camera = camera;
		inst.Camera.transform.position = Camera.transform.position;
		// Cloning the live girl instead of the prefab carries over her serialized fields, such as
		// Lifes and QuestionAct. This lets the new view continue the same quiz.
		inst.Girl = (GameObject)GameObject.Instantiate(Girl, Girl.transform.position, Girl.transform.rotation);
		inst.Girl.gameObject.transform.parent = go.transform;
		inst.Girl.GetComponent<Girl>().Level = inst;
		
		return inst;
	}

	protected override void UpdateLayer (int layer)
	{
		Girl.layer = layer;
		// Only direct children are moved to the layer. Deeper descendants keep theirs.
		for (int i=0, len=Girl.gameObject.transform.GetChildCount(); i<len; i++)
			Girl.gameObject.transform.GetChild(i).gameObject.layer = layer;
	}
}
