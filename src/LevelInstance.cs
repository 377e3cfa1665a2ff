/*
 * Base for one screen's run of a level. It stores the level, camera and Game, forwards input
 * queries to the Game and reports wins and losses upward. Start takes a note from the manager's
 * Synth for the level's MineGame index; OnDestroy releases that note and returns the layer index
 * to the level.
 */
using UnityEngine;

public abstract class LevelInstance : MonoBehaviour {
	private int _layer;
	public int Layer {
		get {
			return _layer;
		}

		// Stores the index plus 1, so setting 0 uses physics layer 1, and the getter then returns
		// 1.
		set {
			_layer = value + 1;
			gameObject.layer = value + 1;

			UpdateLayer(1 + value);
		}
	}

	public Level Level;

	public Camera Camera;
	public Game Game;
	
	private Synth.Note note;

	public float SpeedMultiplier {
		get {
			return Level.SpeedMultiplier;
		}
	}
	
	public abstract LevelInstance CreateClonedInstance(Camera camera);

	protected abstract void UpdateLayer(int layer);
	
	public bool IsUpJustPressed() {
		return Game.IsUpJustPressed();
	}
	
	public bool IsDownJustPressed() {
		return Game.IsDownJustPressed();
	}
	
	public bool IsUpPressed() {
		return Game.IsUpPressed();
	}
	
	public bool IsDownPressed() {
		return Game.IsDownPressed();
	}
	
	public bool IsSplitJustPressed() {
		return Game.IsSplitJustPressed();
	}
	
	public bool IsSplitPressed() {
		return Game.IsSplitPressed();
	}

	// Use this for initialization
	public virtual void Start () {
		note = Level.GameManager.gameObject.GetComponent<Synth>().GetNote(Level.MineGame);
		note.Register ();
	}
	
	// Update is called once per frame
	public virtual void Update () {
	}
	
	public void UpwardLost() {
		Game.Lost ();
	}
	
	public void UpwardWin(Level next) {
		Game.Win(next);
	}
	
	public virtual void End() {
		Destroy (gameObject);
	}
	
	public void OnDestroy() {
		if (note != null) {
			note.Unregister();
			note = null;
		}
		// Returns the layer index (the physics layer less 1) to the level's free pool.
		Level.UnregisterLevel (Layer - 1);
	}
}
