/*
 * Follows and duplicates one playthrough of a Runner level. Update moves the camera to the
 * character's x and y and keeps the camera's z. CreateClonedInstance builds a new instance under
 * the same Runner, copies the camera position, and instantiates a copy of the character at its
 * current pose, pointing the copy's Level at the clone. UpdateLayer sets the layer on the
 * character and its direct children only.
 */
using UnityEngine;

public class RunnerInstance : LevelInstance {
	public GameObject Character;

	// Use this for initialization
	public override void Start () {
		base.Start ();
	}
	
	// Update is called once per frame
	public override void Update () {
		base.Update();
		Vector3 pos = Camera.transform.position;
		pos.x = Character.transform.position.x;
		pos.y = Character.transform.position.y;
		Camera.transform.position = pos;
	}
	
	// Clone the instance
	public override LevelInstance CreateClonedInstance(Camera camera)
	{
		GameObject GO = (GameObject) Instantiate(((Runner)this.Level).instancePrefab);
		
		RunnerInstance Level = GO.GetComponent<RunnerInstance>();
		
		GO.transform.parent = this.Level.gameObject.transform;
		
		Level.Level = this.Level;
		Level.Camera = camera;
		
		Level.Camera.transform.position = Camera.transform.position;
		
		Level.Character = (GameObject) Instantiate(Character, this.Character.transform.position, this.Character.transform.rotation);
		Level.Character.gameObject.transform.parent = GO.transform;
		Level.Character.GetComponent<Character>().Level = Level;
		
		return Level;
	}
	
	// Subclasses : Update the layer of the Level
	protected override void UpdateLayer(int layer)
	{
		Character.layer = layer;
		for(int i = 0, l = Character.gameObject.transform.GetChildCount(); i < l; i++)
		{
			Character.gameObject.transform.GetChild(i).gameObject.layer = layer;
		}
	}
}
