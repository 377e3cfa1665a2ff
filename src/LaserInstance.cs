/*
 * Plays one Laser level on one screen. Each frame it spawns the ships that are due above or below
 * the turret, wins once every scheduled ship has spawned and is gone, and turns Up and Down
 * presses into shots, or into death rays when Split is also just pressed. Ships are kept in
 * per-side lists that RemoveShip trims as they are destroyed. CreateClonedInstance copies the live
 * ships, shots, rays, spawn index and start time into a new instance on another camera.
 */
using UnityEngine;
using System.Collections.Generic;

public class LaserInstance : LevelInstance {
	
	public GameObject deathRayPrefab;

	public GameObject shootPrefab;

	public GameObject shipPrefab;

	/// <summary>
	/// Live ships per side in spawn order; RemoveShip checks the ends of these lists before
	/// searching them.
	/// </summary>
	private LinkedList<Ship> shipsBottom = new LinkedList<Ship>();
	private LinkedList<Ship> shipsTop = new LinkedList<Ship>();
	
	/// <summary>
	/// Index of the next ship in the level's schedule to spawn.
	/// </summary>
	public int idAct = 0;

	public float startTime = 0;

	public override void Start () {
		base.Start ();
	}

	// Update is called once per frame
	public override void Update () {
		base.Update ();
		Vector3 turretPosition = ((Laser) Level).turret.transform.position;
		float turretY = turretPosition.y;
		Laser laser = (Laser) Level;

		// Spawns every ship whose scheduled time has passed since startTime, so one slow frame can
		// spawn several ships. Top ships appear DISTANCE_SPAWN above the turret and the others the
		// same distance below, on this instance's layer.
		while (idAct < laser.ships.Length && laser.ships[idAct].Time < Time.time - startTime) {
			turretPosition.y = turretY + Laser.DISTANCE_SPAWN * (laser.ships[idAct].Top ? 1 : -1);
			
			GameObject t = (GameObject) Instantiate (shipPrefab, turretPosition, Quaternion.identity);
			t.layer = Layer;
			t.transform.parent = gameObject.transform;

			Ship script = t.GetComponent<Ship>();
			script.Top = laser.ships[idAct].Top;
			script.Level = this;

			if (script.Top) {
				shipsTop.AddLast(script);
			} else {
				shipsBottom.AddLast(script);
			}

			idAct++;
		}

		// A win needs the whole schedule spawned and both lists empty; the next level is requested
		// with the high reuse probability.
		if (idAct == laser.ships.Length && shipsBottom.Count == 0 && shipsTop.Count == 0) {
			UpwardWin(Level.GameManager.GetLevelAfter(Level, true));
		}

		// With Split, a death ray stretched 10 times in y appears 16 units above the turret, and
		// its lifetime is divided by the speed multiplier. Otherwise a downward shot appears 5
		// below the turret; its speed is multiplied and its lifetime divided by the multiplier, so
		// its range stays the same.
		if (IsDownJustPressed()) {
			if (IsSplitJustPressed()) {
				Vector3 pos = laser.turret.transform.position;
				pos.y += 16;

				GameObject t = (GameObject) Instantiate (deathRayPrefab, pos, Quaternion.identity);
				t.layer = Layer;
				t.transform.parent = transform;

				t.transform.localScale = new Vector3(1, 10, 1);
				t.GetComponent<DeathRay>().LifeDuration /= SpeedMultiplier;
			} else {
				Vector3 pos = laser.turret.transform.position;
				pos.y -= 5;

				GameObject t = (GameObject) Instantiate (shootPrefab, pos, Quaternion.identity);
				t.layer = Layer;
				t.transform.parent = transform;

				Shoot s = t.GetComponent<Shoot>();
				s.Speed *= SpeedMultiplier;
				s.LifeDuration /= SpeedMultiplier;
				s.Top = false;
			}
		}

		// Mirrors the Down branch, but the plain shot starts 16 above the turret and travels up.
		if (IsUpJustPressed()) {
			if (IsSplitJustPressed()) {
				Vector3 pos = laser.turret.transform.position;
				// The ray is scaled by 10 along y, so it is placed 10 times further below the
				// turret than the Down ray is above it.
				pos.y -= 16 * 10;

				GameObject t = (GameObject) Instantiate (deathRayPrefab, pos, Quaternion.identity);
				t.layer = Layer;
				t.transform.parent = transform;

				t.transform.localScale = new Vector3(1, 10, 1);
				t.GetComponent<DeathRay>().LifeDuration /= SpeedMultiplier;
			} else {
				Vector3 pos = laser.turret.transform.position;
				pos.y += 16;

				GameObject t = (GameObject) Instantiate (shootPrefab, pos, Quaternion.identity);
				t.layer = Layer;
				t.transform.parent = transform;

				Shoot s = t.GetComponent<Shoot>();
				s.Speed *= SpeedMultiplier;
				s.LifeDuration /= SpeedMultiplier;
				s.Top = true;
			}
		}
	}

	/// <summary>
	/// Only direct children are moved to the new layer; deeper descendants keep theirs.
	/// </summary>
	protected override void UpdateLayer(int layer) {
		// change layer of all childs
		for (int i = 0, length = transform.GetChildCount(); i < length; ++i) {
			transform.GetChild(i).gameObject.layer = layer;
		}
	}

	/// <summary>
	/// Builds a copy of this instance under the same Level at local origin and moves the new camera
	/// to this camera's position. Ships, shots and death rays are duplicated as its children, and
	/// each copied ship points at the new instance and sits on the same side list. The spawn index
	/// and start time are copied, so the schedule continues from the same point.
	/// </summary>
	public override LevelInstance CreateClonedInstance(Camera camera) {
		GameObject t = (GameObject) Instantiate (((Laser) Level).instancePrefab);
		
		LaserInstance script = t.GetComponent<LaserInstance> ();
		
		t.transform.parent = Level.gameObject.transform;
		t.transform.localPosition = Vector3.zero;
		
		script.Level = Level;
		script.Camera = camera;
		script.Camera.transform.position = Camera.transform.position;

		// duplicate childs
		foreach (Ship ship in shipsBottom) {
			GameObject newShip = (GameObject) Instantiate(ship.gameObject);
			Ship sShip = newShip.GetComponent<Ship>();
			script.shipsBottom.AddLast(sShip);
			
			newShip.transform.parent = t.transform;
			sShip.Level = script;
		}

		foreach (Ship ship in shipsTop) {
			GameObject newShip = (GameObject) Instantiate(ship.gameObject);
			Ship sShip = newShip.GetComponent<Ship>();
			script.shipsTop.AddLast(sShip);

			newShip.transform.parent = t.transform;
			sShip.Level = script;
		}

		foreach (Shoot shoot in GetComponentsInChildren<Shoot>()) {
			GameObject newShoot = (GameObject) Instantiate(shoot.gameObject);
			newShoot.transform.parent = t.transform;
		}

		foreach (DeathRay deathRay in GetComponentsInChildren<DeathRay>()) {
			GameObject newDeathRay = (GameObject) Instantiate(deathRay.gameObject);
			newDeathRay.transform.parent = t.transform;
		}

		script.idAct = idAct;
		script.startTime = startTime;
		
		return script;
	}

	/// <summary>
	/// Checks the first and last node of each list before falling back to a linear Remove on both
	/// lists. A ship found in neither list leaves them unchanged.
	/// </summary>
	public void RemoveShip(Ship ship) {
		if (shipsBottom.Count != 0 && shipsBottom.First.Value == ship) {
			shipsBottom.RemoveFirst ();
		} else if (shipsTop.Count != 0 && shipsTop.First.Value == ship) {
			shipsTop.RemoveFirst ();
		} else if (shipsBottom.Count != 0 && shipsBottom.Last.Value == ship) {
			shipsBottom.RemoveLast ();
		} else if (shipsTop.Count != 0 && shipsTop.Last.Value == ship) {
			shipsTop.RemoveLast ();
		} else {
			shipsBottom.Remove (ship);
			shipsTop.Remove (ship);
		}
	}
}
