// The start's scenes and prefabs: what Unity would load from the game's scene and prefab files, built in code.
// Art is a blank placeholder: each thing a player sees is a RagePixelSprite with no image.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Scenes
{
	public const string SoundFont = "/usr/share/sounds/sf2/TimGM6mb.sf2";

	/// <summary>
	/// The keys are the scene names that loading goes by; the Loading scene's object is named Load,
	/// not Loading.
	/// </summary>
	public static void Register()
	{
		Engine.Scenes["Splash"] = Splash;
		Engine.Scenes["Menu"] = () => Make("Menu", typeof(Menu));
		Engine.Scenes["Loading"] = () => Make("Load", typeof(Load));
		Engine.Scenes["Main"] = MainScene;
		Engine.Scenes["GameOver"] = () => Make("GameOver", typeof(GameOver));
	}

	static void Splash()
	{
		Make("SplashScreen", typeof(SplashScreen)).GetComponent<SplashScreen>().texture = new Texture2D(1, 1) { name = "blank" };
		Make("KongregateAPI", typeof(KongregateAPI)).tag = "Kongregate";
		Make("Muter", typeof(Muter));
	}

	static void MainScene()
	{
		GameObject camera = Make("Main Camera", typeof(Camera));
		camera.tag = "MainCamera";
		// A culling mask of 0 renders no layer, so this camera draws nothing itself.
		camera.GetComponent<Camera>().cullingMask = 0;
		camera.transform.position = new Vector3(0, 0, -10);

		GameObject manager = Make("GameManager", typeof(GameManager), typeof(Synth), typeof(AudioListener));
		manager.GetComponent<Synth>().bankFilePath = SoundFont;
		GameManager game = manager.GetComponent<GameManager>();
		game.CameraPrefab = Engine.Prefab(Make("Camera", typeof(Camera), typeof(Game), typeof(HierarchicalCamera)));
		// The list order matches each level's MineGame, 0 to 3; keep the two in step.
		game.levelsPrefab = new List<GameObject> { Runner(), Laser(), Fight(), DatingSim() };
	}

	static GameObject Runner()
	{
		GameObject character = Make("Character", typeof(Rigidbody), typeof(Character), typeof(RagePixelSpriteInstancier));
		// A center of half the size puts the box's corner on the object's origin: center 8, size
		// 16 spans 0 to 16.
		Box(character, 8, 8, 16, 16, false);
		character.GetComponent<RagePixelSpriteInstancier>().prefab = Engine.Prefab(Make("Runner sprite", typeof(RagePixelSprite)));
		Character script = character.GetComponent<Character>();
		script.RunCollider = Box(Child(character, "RunCollider"), 8, 8, 16, 16, false);
		// Center y 2 with height 4 spans 0 to 4, so gliding keeps only the bottom quarter of the
		// 16-high running box.
		script.GlideCollider = Box(Child(character, "GlideCollider"), 8, 2, 16, 4, false);

		Runner runner = Make("Runner", typeof(Runner)).GetComponent<Runner>();
		runner.MineGame = 0;
		runner.characterPrefab = Engine.Prefab(character);
		// Center 4.5, height 9: the ground's box spans y 0 to 9 and, not being a trigger, is
		// solid.
		runner.groundPrefab = Engine.Prefab(Box(Make("Ground", typeof(RagePixelSprite)), 8, 4.5f, 16, 9, false).gameObject);
		// Obstacles, doors and deadly strips are triggers, which report contact without blocking;
		// center 8.5, size 11 spans 3 to 14.
		runner.obstaclePrefab = Engine.Prefab(Box(Make("Obstacle", typeof(Obstacle), typeof(RagePixelSprite)), 8.5f, 8.5f, 11, 11, true).gameObject);
		runner.doorPrefab = Engine.Prefab(Box(Make("Door", typeof(Door), typeof(RagePixelSprite)), 8.5f, 8, 11, 16, true).gameObject);
		runner.obstacleDeLaMortPrefab = Engine.Prefab(Box(Make("Deadly strip", typeof(ObstacleDeLaMort), typeof(RagePixelSprite)), 8.5f, 8.5f, 11, 11, true).gameObject);
		runner.instancePrefab = Engine.Prefab(Make("RunnerInstance", typeof(RunnerInstance)));
		return Engine.Prefab(runner.gameObject);
	}

	// The turret's box ends where a shot or a death ray fired beside it begins.
	static GameObject Laser()
	{
		LaserInstance instance = Make("LaserInstance", typeof(LaserInstance)).GetComponent<LaserInstance>();
		instance.shipPrefab = Engine.Prefab(Box(Make("Ship", typeof(Ship), typeof(Rigidbody), typeof(RagePixelSprite)), 8, 8, 16, 16, true).gameObject);
		Shoot shot = Box(Make("Shot", typeof(Shoot), typeof(Rigidbody), typeof(RagePixelSprite)), 8, 2, 4, 4, true).GetComponent<Shoot>();
		shot.Speed = 60;
		shot.LifeDuration = 3;
		instance.shootPrefab = Engine.Prefab(shot.gameObject);
		DeathRay ray = Box(Make("Death ray", typeof(DeathRay), typeof(RagePixelSprite)), 8, 8, 4, 16, true).GetComponent<DeathRay>();
		ray.LifeDuration = 1;
		instance.deathRayPrefab = Engine.Prefab(ray.gameObject);

		Laser laser = Make("Laser", typeof(Laser)).GetComponent<Laser>();
		laser.MineGame = 1;
		laser.instancePrefab = Engine.Prefab(instance.gameObject);
		laser.turretPrefab = Engine.Prefab(Box(Make("Turret", typeof(Turret), typeof(RagePixelSprite)), 8, 8, 16, 16, true).gameObject);
		return Engine.Prefab(laser.gameObject);
	}

	static GameObject Fight()
	{
		GameObject player = Make("Player", typeof(RagePixelSprite), typeof(Player));
		Child(player, "Particles", typeof(ParticleSystem));

		Fight fight = Make("Fight", typeof(Fight)).GetComponent<Fight>();
		fight.MineGame = 2;
		fight.prefabPlayer = Engine.Prefab(player);
		fight.prefabFighter = Engine.Prefab(Make("Fighter", typeof(RagePixelSprite), typeof(Fighter)));
		fight.instancePrefab = Engine.Prefab(Make("FightInstance", typeof(FightInstance)));
		return Engine.Prefab(fight.gameObject);
	}

	static GameObject DatingSim()
	{
		GameObject girl = Make("Girl", typeof(Girl), typeof(RagePixelSpriteInstancier), typeof(RagePixelTextInstancier));
		girl.GetComponent<RagePixelSpriteInstancier>().prefab = Engine.Prefab(Make("Blonde", typeof(RagePixelSprite)));
		girl.GetComponent<RagePixelTextInstancier>().prefab = Engine.Prefab(Make("Text", typeof(RagePixelText), typeof(TextMesh)));
		Child(girl, "Particles", typeof(ParticleSystem));

		DatingSim sim = Make("DatingSim", typeof(DatingSim)).GetComponent<DatingSim>();
		sim.MineGame = 3;
		sim.blondePrefab = Engine.Prefab(girl);
		sim.instancePrefab = Engine.Prefab(Make("DatingSimInstance", typeof(DatingSimInstance)));
		return Engine.Prefab(sim.gameObject);
	}

	/// <summary>
	/// Components are added in the order listed, each after any RequireComponent types it lacks.
	/// </summary>
	static GameObject Make(string name, params Type[] components)
	{
		GameObject go = new GameObject(name);
		foreach (Type type in components)
			go.AddComponent(type);
		return go;
	}

	/// <summary>
	/// Setting transform.parent keeps the child's world position, here the origin, so it lines up
	/// with the parent only while that is at the origin.
	/// </summary>
	static GameObject Child(GameObject parent, string name, params Type[] components)
	{
		GameObject child = Make(name, components);
		child.transform.parent = parent.transform;
		return child;
	}

	static BoxCollider Box(GameObject go, float x, float y, float width, float height, bool trigger)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.center = new Vector3(x, y, 0);
		box.size = new Vector3(width, height, 1);
		box.isTrigger = trigger;
		return box;
	}
}
