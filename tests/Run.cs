// Runs the game as play/ joins it: play/'s scenes, the engine stand-in's frames and keys, a fixed seed.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Run
{
	public static void Start(string scene, int seed = 1)
	{
		Scenes.Register();
		Engine.Start(scene, seed);
	}

	/// <summary>Past the splash (its portal and mute objects stay), after some idle frames, into Main with one mini-game's level prefab, started.</summary>
	public static GameManager MainScene(int mineGame, int seed = 1, int idle = 0)
	{
		Start("Splash", seed);
		for (int i = 0; i < idle; i++)
			Engine.Frame();
		Application.LoadLevel("Main");
		Engine.Frame();
		GameManager manager = Find<GameManager>();
		manager.levelsPrefab.RemoveAll(p => p.GetComponent<Level>().MineGame != mineGame);
		Engine.Frame();
		return manager;
	}

	public static void Frames(int count, params string[] keys)
	{
		Engine.Frame(keys);
		for (int i = 1; i < count; i++)
			Engine.Frame();
	}

	public static T Find<T>() where T : Component
	{
		return All<T>().FirstOrDefault();
	}

	public static List<T> All<T>() where T : Component
	{
		return Engine.Objects.Select(g => g.GetComponent<T>()).Where(c => c != null).ToList();
	}

	public static List<string> Labels()
	{
		return Engine.Labels.Select(l => l.Value).ToList();
	}

	public static string Animation(Component c)
	{
		return c.GetComponentInChildren<RagePixelSprite>().animationName;
	}

	/// <summary>The quiz key that answers the current question rightly or wrongly.</summary>
	public static string Answer(Girl girl, bool right)
	{
		QCM.QCMQuestion question = ((DatingSim)girl.Level.Level).GetQuestion(girl.QuestionAct);
		return question.UpAnswerCorrect == right ? "Up" : "Down";
	}
}
