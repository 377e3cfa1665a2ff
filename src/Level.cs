/*
 * Base for a level that several screen instances share. It hands each instance one of 31 free
 * layer indices and counts registrations; when the count drops to zero it leaves the GameManager's
 * lists and destroys itself.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class Level : MonoBehaviour {

	public int Z;
	public int Difficulty = 1;
	public float SpeedMultiplier = 1;

	private LinkedList<int> layers;

	private int registredLevels = 0;

	public int MineGame = 0;
	public GameManager GameManager;

	public void RegisterLevel() {
		registredLevels++;
	}

	public bool HasLayer() {
		return layers.Count != 0;
	}

	/// <summary>
	/// On an empty pool First is null, so HasLayer must be true before this is called.
	/// </summary>
	public int RegisterLevelWithLayer() {
		RegisterLevel ();
		int layer = layers.First.Value;
		layers.RemoveFirst ();
		return layer;
	}

	public void UnregisterLevel() {
		if (-- registredLevels == 0) {
			GameManager.RemoveLevel(this);
			Destroy (gameObject);
		}
	}

	public void UnregisterLevel(int layer) {
		layers.AddLast (layer);
		UnregisterLevel ();
	}

	// Use this for initialization
	public virtual void Awake () {
		layers = new LinkedList<int>();
		// Fills the pool with indices 0 to 30; LevelInstance adds 1 to get physics layers 1 to 31.
		for (int j = 0; j < GameManager.LayerCount; ++j) {
			layers.AddLast(j);
		}
	}

	public virtual void Start () {
		// Below 16 the multiplier grows by 0.2 per difficulty, so difficulty 5 gives 1.8. At 16
		// both formulas give 4.
		SpeedMultiplier = (Difficulty < 16) ? .8f + Difficulty / 5f : Mathf.Sqrt(Difficulty);
	}

	public abstract LevelInstance CreateInstance(Camera camera);
	// Update is called once per frame
	public virtual void Update () {
	}
}
