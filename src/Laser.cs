/*
 * Laser level. Start places a turret and builds a schedule of ships, each with a spawn time and a
 * side, which every LaserInstance replays from its own start time.
 */
using UnityEngine;

public class Laser : Level {

	public const int DISTANCE_SPAWN = 120;

	public class ShipData {
		public readonly float Time;
		public readonly bool Top;
		
		internal ShipData(float time, bool top) {
			Time = time;
			Top = top;
		}
	}

	public GameObject instancePrefab;
	public GameObject turretPrefab;
	public GameObject turret;

	public ShipData[] ships;

	public override void Start() {
		base.Start ();

		turret = (GameObject) Instantiate(turretPrefab, transform.position, transform.rotation);
		turret.transform.parent = transform;

		// Ship count runs from 1+Difficulty to 2*Difficulty+1 inclusive, since the int Range
		// excludes its upper bound; difficulty 2 gives 3 to 5 ships.
		ships = new ShipData[Random.Range(1 + Difficulty, 2 + 2 * Difficulty)];

		float relativeSpeed = Mathf.Sqrt (Difficulty);

		float timeMin = 48 / relativeSpeed;

		float shortTime = 48 - Mathf.Sqrt(Difficulty);
		if (shortTime < 24) {
			shortTime = 32;
		}

		float t = 0;

		for (int i = 0, slength = ships.Length; i < slength; ++i) {
			float r1 = Random.value;
			float r2 = Random.value;
			// Keeps whichever of two random values lies nearer 0.5. For difficulty 1 (multiplier
			// 1.0, timeMin 48, shortTime 47) with best 0.5, the gap is (23.5 + 48) / 7.5 ≈ 9.53 s.
			float best = Mathf.Abs(r1 - 0.5f) < Mathf.Abs(r2 - 0.5f) ? r1 : r2;
			ships[i] = new ShipData(t, Random.value < 0.5f);

			t += (best * shortTime + timeMin) / (Ship.SPEED * SpeedMultiplier);
		}
	}

	// Update is called once per frame
	public override void Update () {
		base.Update ();
	}

	/// <summary>
	/// Each new instance becomes a child of this level and records Time.time, so the ship times
	/// count from its creation.
	/// </summary>
	public override LevelInstance CreateInstance(Camera camera) {
		GameObject t = (GameObject) Instantiate (instancePrefab);
		
		LaserInstance script = t.GetComponent<LaserInstance> ();

		t.transform.parent = gameObject.transform;

		script.Level = this;
		script.Camera = camera;
		script.startTime = Time.time;

		return script;
	}
}
