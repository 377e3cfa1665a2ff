/*
 * Runs the split-screen session. It hands out levels by difficulty, tracks every live Game and its
 * HierarchicalCamera, and drives the recover mechanic that brings lost screens back. Levels are
 * kept per difficulty and either reused at random or newly instantiated one Z step further back.
 * Games join through RegisterGame; UnregisterGame hides a lost screen and queues its
 * HierarchicalCamera in availableBounds for a later recover. GameWin updates the score and recover
 * progress and swaps in the next level instance, and removing the last game outside shutdown loads
 * the GameOver scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameManager : MonoBehaviour {

	private List<Game> games = new List<Game>();

	private List<HierarchicalCamera> availableBounds = new List<HierarchicalCamera>();

	/// <summary>
	/// In-place Fisher–Yates shuffle: as n walks down from Count-1 to 1, slot n swaps with a random
	/// index in [0, n], since the int form of Random.Range excludes its upper bound. Lists with 0
	/// or 1 element are left unchanged.
	/// </summary>
	static void Shuffle<T>(List<T> list)  
    {  
		int n = list.Count;  
		while (n > 1) {  
			n--;  
			int k = Random.Range (0, n + 1);  
			T value = list[k];  
			list[k] = list[n];  
			list[n] = value;  
		}  
    }

	/// <summary>
	/// Z distance between newly instantiated levels, so each one sits in its own depth slice; the
	/// first is at Z 0, the second at 20 and the third at 40.
	/// </summary>
	private const int STEP_Z = 20;
	/// <summary>
	/// Physics layers 1 to 31 belong to level instances; Awake treats layer 0 separately.
	/// </summary>
	public const int LayerMin = 1;
	public const int LayerCount = 31;

	public GameObject CameraPrefab;

	/// <summary>
	/// Z for the next level to instantiate; GetLevel adds STEP_Z after each instantiation.
	/// </summary>
	private int stepAct;

	/// <summary>
	/// Chance that GetLevel reuses an existing level of the requested difficulty instead of
	/// creating one; the High value applies when the caller passes highProbaSame.
	/// </summary>
	public float ProbabilityExistentLevel = 0.25f;
	public float ProbabilityExistentLevelHigh = 0.9f;


	/// <summary>
	/// Levels grouped by difficulty; RemoveLevel takes a level out of its list once its last
	/// instance has unregistered.
	/// </summary>
	private Dictionary<int, List<Level>> levels = new Dictionary<int, List<Level>>();
	public List<GameObject> levelsPrefab;

	/// <summary>
	/// Lets each layer from LayerMin to LayerCount collide only with itself, so objects of
	/// different level instances pass through one another, and turns off collisions between layer-0
	/// objects.
	/// </summary>
	void Awake() {
		// set up layers so that each only collides with itself
		{
			for (int i = LayerMin; i <= LayerCount; ++i) {
				for (int j = LayerMin; j <= LayerCount; ++j) {
					if (i == j) {
						continue;
					}

					Physics.IgnoreLayerCollision(i, j);
				}
			}

			// ignore collision with basic
			Physics.IgnoreLayerCollision(0, 0);
		}
	}

	/// <summary>
	/// Levels won since the last recover. Recover becomes available once this reaches
	/// recoverNeeded, which doubles after each use (1, 2, 4, ...) and which DownRecover lowers by
	/// one, but never below 1.
	/// </summary>
	int recoverLevelCompleted = 0;
	int recoverNeeded = 1;

	/// <summary>
	/// Set when the application quits, so games that unregister during shutdown do not load the
	/// GameOver scene.
	/// </summary>
	bool isQuitting = false;

	public const int BasicCullingMask = 1;

	// Use this for initialization
	void Start () {
		Score.Instance.Reset ();
		GameObject initialCamera = (GameObject)Instantiate (CameraPrefab);
		initialCamera.GetComponent<Game>().GameManager = this;

		Level firstLevel = GetLevel (1, false);

		Vector3 v = Camera.mainCamera.gameObject.transform.position;
		// The camera sits 5 units in front of the level's Z so that it looks into that level's
		// slice; a level at Z 0 puts the camera at Z -5.
		v.z = firstLevel.Z - 5;
		initialCamera.transform.position = v;

		initialCamera.GetComponent<Game>().Level = firstLevel.CreateInstance(initialCamera.GetComponent<Camera>());
	}

	void Update() {
		Score.Instance.AddManagerTime (Time.deltaTime);

		// Recover resets the progress and doubles the next cost. Dead screens and live games are
		// then shuffled so that their pairing is random.
		if (Input.GetButtonDown ("Recover") && recoverLevelCompleted >= recoverNeeded) {
			recoverLevelCompleted = 0;
			recoverNeeded *= 2;

			Shuffle (availableBounds);
			Shuffle (games);


			Game[] array = games.ToArray();
			int j = 0;
			// The loop stops when either list runs out. j counts only the dead screens actually
			// handed to games whose level still has a free layer, and RemoveRange then drops
			// exactly those from the front of availableBounds.
			for(int i = 0; i < array.Length && j < availableBounds.Count; i++) {
				Game game = games[i];
				if (game.Level.Level.HasLayer()) {
					HierarchicalCamera bounds = availableBounds[j++];
					
					Camera camera = bounds.gameObject.GetComponent<Camera> ();
					camera.enabled = true;
					camera.backgroundColor = new Color32 (182, 166, 200, 0);
					camera.gameObject.AddComponent<Game> ();

					game.Split (game.Level.Camera.rect, camera.rect, Random.value < 0.5f, camera);

					bounds.Revive ();
				}
			}
			availableBounds.RemoveRange (0, j);
		}
	}

	/// <summary>
	/// Shuffles all registered screens and merges the first one whose newest child screen is dead
	/// back into that screen. At most one merge happens per call, and the merged child leaves both
	/// all and availableBounds.
	/// </summary>
	public void Unsplit() {
		Shuffle (all);
		for (int i = 0; i < all.Count; i++) {
			if(all[i].CanReunificate ()) {
				HierarchicalCamera son = all[i].Reunification();
				all.Remove(son);
				availableBounds.Remove(son);
				break;
			}
		}
	}

	public void RemoveLevel(Level level) {
		levels [level.Difficulty].Remove (level);
	}

	/// <summary>
	/// If levels of this difficulty exist, returns a random one with probability
	/// ProbabilityExistentLevel, or ProbabilityExistentLevelHigh when highProbaSame is set.
	/// Otherwise it instantiates a random prefab at Z stepAct, sets its difficulty, manager and Z,
	/// and advances stepAct.
	/// </summary>
	private Level GetLevel(int difficulty, bool highProbaSame) {
		List<Level> levelsThisDifficulty = null;
		if (!levels.TryGetValue (difficulty, out levelsThisDifficulty)) {
			levelsThisDifficulty = new List<Level>();
			levels[difficulty] = levelsThisDifficulty;
		}

		if (levelsThisDifficulty.Count > 0) {
			if (Random.value < (highProbaSame ? ProbabilityExistentLevelHigh : ProbabilityExistentLevel)) {
				return levelsThisDifficulty[Random.Range(0, levelsThisDifficulty.Count)];
			}
		}

		GameObject t = (GameObject)Instantiate (levelsPrefab [Random.Range (0, levelsPrefab.Count)], new Vector3(0, 0, stepAct), Quaternion.identity);
		Level script = t.GetComponent<Level> ();
		script.Difficulty = difficulty;
		script.GameManager = this;
		script.Z = stepAct;

		stepAct += STEP_Z;

		return script;
	}

	/// <summary>
	/// Both overloads ask for the next difficulty; this one uses the low reuse probability.
	/// </summary>
	public Level GetLevelAfter(Level level) {
		return GetLevel (level.Difficulty + 1, false);
	}

	public Level GetLevelAfter(Level level, bool highProbaSame) {
		return GetLevel (level.Difficulty + 1, highProbaSame);
	}

	/// <summary>
	/// Adds the game to the live list and its HierarchicalCamera to all, then reports the new
	/// screen count to Score.
	/// </summary>
	public void RegisterGame(Game game) {
		games.Add (game);
		// A screen refilled by recover is already listed.
		if (!all.Contains (game.gameObject.GetComponent<HierarchicalCamera> ()))
			all.Add (game.gameObject.GetComponent<HierarchicalCamera> ());

		Score.Instance.NumberScreens (games.Count);
	}

	public void OnApplicationQuit() {
		isQuitting = true;
	}

	/// <summary>
	/// Lowers the recover cost by one, for example from 4 to 3; a cost of 1 would drop to 0 and is
	/// put back to 1.
	/// </summary>
	public void DownRecover() {
		recoverNeeded--;
		if (recoverNeeded == 0) {
			recoverNeeded = 1;
		}
	}

	/// <summary>
	/// Every HierarchicalCamera registered so far, live or dead, until Unsplit merges it away.
	/// </summary>
	List<HierarchicalCamera> all = new List<HierarchicalCamera>();

	/// <summary>
	/// Blanks the lost game's screen with a black background, an empty culling mask and a disabled
	/// camera, then marks its HierarchicalCamera dead and queues it for recover.
	/// </summary>
	public void UnregisterGame(Game game) {
		games.Remove (game);

		game.Level.Camera.backgroundColor = Color.black;
		game.Level.Camera.cullingMask = 0;
		game.Level.Camera.enabled = false;

		game.gameObject.GetComponent<HierarchicalCamera> ().Die ();

		availableBounds.Add (game.gameObject.GetComponent<HierarchicalCamera> ());

		if (games.Count == 0 && !isQuitting) {
			Application.LoadLevel("GameOver");
		}
	}

	/// <summary>
	/// next.Difficulty - 1 is the difficulty just completed. If the chosen level has no free layer,
	/// more levels of the same difficulty are drawn until one has a free layer, and the game's
	/// camera is then handed to a new instance of that level.
	/// </summary>
	public void GameWin(Game game, Level next) {
		Score.Instance.LevelCompleted (next.Difficulty - 1);
		recoverLevelCompleted++;

		while (!next.HasLayer ()) {
			next = GetLevel (next.Difficulty, false);
		}

		game.Level = next.CreateInstance (game.Level.Camera);
	}

	/// <summary>
	/// The top left shows the current and cumulated seconds and max difficulty over total levels.
	/// The top right shows either that recover is ready or its progress as an integer percentage,
	/// for example 1 of 2 levels gives 50%.
	/// </summary>
	void OnGUI() {
		GUI.Label (new Rect (0, 0, 100, 50), Mathf.FloorToInt (Score.Instance.seconds) + "s/" + Mathf.FloorToInt (Score.Instance.totalSeconds) + "s");
		GUI.Label (new Rect (0, 50, 100, 50), "" + Score.Instance.difficulteMax + "/" + Score.Instance.totalLevels);

		if (recoverLevelCompleted >= recoverNeeded) {
			GUI.Label (new Rect (Screen.width - 100, 0, 100, 50), "Recover readey - Enter to use");
		} else {
			GUI.Label (new Rect (Screen.width - 100, 0, 100, 50), "Recover: " + 100 * recoverLevelCompleted / recoverNeeded + "%");
		}
	}
}
