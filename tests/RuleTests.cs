// Tests of the rules that the game's features rest on, related cases grouped.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Action = Fighter.TypeAction;

public class RuleTests
{
	/// <summary>
	/// Returns the answer flagged as correct, checking the up answer first, or null when neither is
	/// flagged.
	/// </summary>
	static string Right(QCM.QCMQuestion question)
	{
		return question.UpAnswerCorrect ? question.UpAnswer : question.DownAnswerCorrect ? question.DownAnswer : null;
	}

	[Fact]
	public void QuestionsChooseTheirAnswersByTheKindsAnEntryHolds()
	{
		// Seed 1 makes the draws repeatable, and the loop checks every case 20 times.
		Random.seed = 1;
		string[] none = new string[0];
		QCM.Question choices = new QCM.Question("q", none, none, new[] { "a", "b", "c" });
		// With answers only in the third list, the right answer found here must come back on every
		// later draw, and its two sides must differ.
		string rightChoice = Right(choices.ChooseAnswers(1));
		for (int i = 0; i < 20; i++)
		{
			// Answers only in the first list give no correct side. Adding a second-list answer
			// still gives none, even at 10000. Only second-list answers give "b" as right, with
			// exactly one side flagged.
			Assert.Null(Right(new QCM.Question("q", new[] { "a", "b" }, none, none).ChooseAnswers(1)));
			Assert.Null(Right(new QCM.Question("q", new[] { "a", "b" }, new[] { "c" }, none).ChooseAnswers(10000)));
			QCM.QCMQuestion good = new QCM.Question("q", none, new[] { "a", "b" }, none).ChooseAnswers(1);
			Assert.Equal("b", Right(good));
			Assert.NotEqual(good.UpAnswerCorrect, good.DownAnswerCorrect);
			QCM.QCMQuestion choice = choices.ChooseAnswers(1);
			Assert.Equal(rightChoice, Right(choice));
			Assert.NotEqual(choice.UpAnswer, choice.DownAnswer);
		}
	}

	[Fact]
	public void RecoverCostDoublesOnUseAndDownRecoverKeepsItAtLeastOne()
	{
		GameManager manager = Run.MainScene(2);
		Game game = Run.Find<Game>();
		// win calls GameWin directly with the following level, then reads the recover label one
		// frame later.
		System.Func<string> win = () => { manager.GameWin(game, manager.GetLevelAfter(game.Level.Level)); Run.Frames(1); return Run.Labels()[2]; };
		// At a cost of 1, DownRecover leaves the meter at 0%, so one win makes Recover ready.
		manager.DownRecover();
		Run.Frames(1);
		Assert.Equal("Recover: 0%", Run.Labels()[2]);
		Assert.Equal("Recover readey - Enter to use", win());
		Run.Frames(1, "Recover");
		// Using Recover doubles the cost to 2, so the next win reads 50%. Two wins and another use
		// double it to 4, so one win reads 25%. DownRecover then lowers it to 3, so the label
		// reads 33%.
		Assert.Equal("Recover: 50%", win());
		win();
		Run.Frames(1, "Recover");
		Assert.Equal("Recover: 25%", win());
		manager.DownRecover();
		Run.Frames(1);
		Assert.Equal("Recover: 33%", Run.Labels()[2]);
	}

	[Fact]
	public void SplitsAlternateDirectionAndReunificationGivesTheParentBothAreas()
	{
		Run.Start("Menu");
		HierarchicalCamera parent = new GameObject("parent").AddComponent<HierarchicalCamera>();
		HierarchicalCamera first = new GameObject("first").AddComponent<HierarchicalCamera>();
		HierarchicalCamera second = new GameObject("second").AddComponent<HierarchicalCamera>();
		parent.HasEngendred(first);
		// HasEngendred flips the split direction of both parent and child. The first child leaves
		// both vertical, and the second leaves parent and child horizontal.
		Assert.True(parent.NextSplitVertical && first.NextSplitVertical);
		parent.HasEngendred(second);
		Assert.False(parent.NextSplitVertical || second.NextSplitVertical);
		parent.camera.rect = new Rect(0, 0.5f, 1, 0.5f);
		second.camera.rect = new Rect(0, 0, 1, 0.5f);
		first.Die();
		// Only the last child may be merged back. With just the first child dead, CanReunificate
		// stays false.
		Assert.False(parent.CanReunificate());
		second.Die();
		Assert.Same(second, parent.Reunification());
		// The parent's top half and the second child's bottom half join into the full screen, and
		// the direction flips back. The first child then merges from the left, and no child is
		// left to merge.
		Assert.Equal("(0, 0, 1, 1)", parent.camera.rect.ToString());
		Assert.True(parent.NextSplitVertical);
		parent.camera.rect = new Rect(0.5f, 0, 0.5f, 1);
		first.camera.rect = new Rect(0, 0, 0.5f, 1);
		Assert.Same(first, parent.Reunification());
		Assert.Equal("(0, 0, 1, 1)", parent.camera.rect.ToString());
		Assert.False(parent.CanReunificate());
	}

	[Fact]
	public void AScreenRefilledByRecoverIsNotMergedAwayByTheFightsSplitBonus()
	{
		GameManager manager = Run.MainScene(2);
		Run.Frames(3, "Split");
		Game[] games = Run.All<Game>().ToArray();
		games[1].Lost();
		Run.Frames(1);
		manager.GameWin(games[0], manager.GetLevelAfter(games[0].Level.Level));
		Run.Frames(1, "Recover");
		// Split, lose the child, win, then Recover. After three more frames the refilled screen is
		// still there and still holds the left half.
		Run.Frames(3);
		Assert.Equal(2, Run.All<Game>().Count);
		Assert.Equal("(0, 0, 0.5, 1)", Run.All<Game>()[1].camera.rect.ToString());
	}

	[Fact]
	public void AShooterLevelMadeLaterSchedulesItsShipsFromItsOwnStart()
	{
		// 1000 idle frames before Main mean Time.time is well past zero when the level is made.
		// Ship 1 must still wait its own Time, counted from then.
		Run.MainScene(1, 1, 1000);
		float made = Time.time;
		Laser laser = Run.Find<Laser>();
		Run.Frames(1);
		while (Time.time - made < laser.ships[1].Time)
		{
			Assert.Single(Run.All<Ship>());
			Run.Frames(1);
		}
		Run.Frames(2);
		Assert.Equal(2, Run.All<Ship>().Count);
	}

	[Fact]
	public void TheGirlCountsWrongAnswersAndTimeoutsAgainstHerLives()
	{
		Run.MainScene(3);
		Girl girl = Run.Find<Girl>();
		Run.Frames(1, Run.Answer(girl, false));
		Assert.Equal("Angry", Run.Animation(girl));
		// A wrong answer drops lives to 2 and moves to question 1. 1610 idle frames then time out
		// that question the same way.
		Assert.Equal(new[] { 2, 1 }, new[] { girl.Lifes, girl.QuestionAct });
		Run.Frames(1610);
		Assert.Equal("Angry", Run.Animation(girl));
		Assert.Equal(new[] { 1, 2 }, new[] { girl.Lifes, girl.QuestionAct });
		Run.Frames(100);
		Run.Frames(110, Run.Answer(girl, false));
		// After 100 frames, a second wrong answer drops lives to 0 and ends the run, with the
		// question index left at 2.
		Assert.Equal(new[] { 0, 2 }, new[] { girl.Lifes, girl.QuestionAct });
		Assert.Equal("GameOver", Engine.Scene);
	}

	[Fact]
	public void TheFighterCyclesAndOnlyUnguardedAttacksCostThePlayersLives()
	{
		Run.MainScene(2, 4);
		Fighter fighter = Run.Find<Fighter>();
		List<Action> seen = new List<Action> { fighter.Action };
		int attacks = 0, since = 0;
		// The loop runs until 20000 frames or until the scene leaves Main. It presses Up during
		// the first five frames of each Defense, Down in Preparation until the first attack frame,
		// and nothing otherwise.
		for (int i = 0; i < 20000 && Engine.Scene == "Main"; i++, since++)
		{
			// Guards the first attack, and attacks as the fighter starts to defend.
			Run.Frames(1, fighter.Action == Action.DEFENSE && since < 5 ? "Up" : fighter.Action == Action.PREPARATION && attacks == 0 ? "Down" : "");
			if (fighter.Action != seen.Last())
			{
				seen.Add(fighter.Action);
				since = 0;
			}
			if (fighter.Action == Action.ATTACK)
				attacks++;
		}
		Action[][] steps = { new[] { Action.NOTHING, Action.PREPARATION }, new[] { Action.NOTHING, Action.DEFENSE }, new[] { Action.DEFENSE, Action.NOTHING },
			new[] { Action.PREPARATION, Action.ATTACK }, new[] { Action.ATTACK, Action.RECUPERATION }, new[] { Action.RECUPERATION, Action.NOTHING } };
		// seen keeps each change of action, and every consecutive pair must be one of the six
		// allowed steps.
		Assert.All(seen.Zip(seen.Skip(1), (a, b) => new[] { a, b }), step => Assert.Contains(step, steps));
		Assert.Contains(Action.DEFENSE, seen);
		Assert.Equal(5, attacks);
		// No level is won, so totalLevels stays 0.
		Assert.Equal(0, Score.Instance.totalLevels);
		Assert.Equal("GameOver", Engine.Scene);
	}

	[Fact]
	public void AFasterFightShortensTheOpponentsWaitsAndThePlayersGuard()
	{
		Run.MainScene(2);
		Run.Frames(1, "Up");
		// Up wins the first fight and makes a fight at difficulty 2, whose SpeedMultiplier is 1.2
		// to three decimals.
		Fight next = Run.All<Fight>().Single(f => f.Difficulty == 2);
		Run.Frames(1, "Down");
		Assert.Equal(1.2f, next.SpeedMultiplier, 3);
		Run.Frames(150);
		Assert.NotEqual(Action.NOTHING, next.Fighter.Action);
		// Within 150 frames that fighter has left NOTHING, while the player, after Down, is back
		// to Idle.
		Assert.Equal("Idle", Run.Animation(Run.Find<Player>()));
	}

	[Fact]
	public void AnEndedInstanceGivesItsLevelBackItsLayerIndex()
	{
		Run.MainScene(2);
		Game game = Run.Find<Game>();
		Level level = game.Level.Level;
		int freed = game.Layer;
		List<int> inUse = new List<int>();
		// All free layer indices are taken. Losing the game returns its own, which is the next one
		// handed out, and together they cover 0 to LayerCount - 1 exactly once.
		while (level.HasLayer())
			inUse.Add(level.RegisterLevelWithLayer());
		game.Lost();
		Run.Frames(1);
		Assert.Equal(freed, level.RegisterLevelWithLayer());
		Assert.False(level.HasLayer());
		Assert.Equal(Enumerable.Range(0, GameManager.LayerCount), inUse.Append(freed).OrderBy(i => i));
	}

	static void Put(Character character, Component target)
	{
		BoxCollider box = target.GetComponent<BoxCollider>();
		// Puts the character at the centre of the target's box, scaled by the target's localScale,
		// minus 8 on x and y.
		character.transform.position = target.transform.position + Vector3.Scale(target.transform.localScale, box.center) - new Vector3(8, 8, 0);
	}

	[Fact]
	public void AnInvincibleRunnerPassesObstaclesNotDeadlyStripsAndADoorLeadsOn()
	{
		Run.MainScene(0);
		Run.Frames(3, "Split");
		Game[] games = Run.All<Game>().ToArray();
		Put(((RunnerInstance)games[0].Level).Character.GetComponent<Character>(), Run.Find<Obstacle>());
		Run.Frames(2);
		// After the split, the first runner placed on an Obstacle keeps both screens. On
		// ObstacleDeLaMort its screen is lost, and the second runner at a Door raises its
		// difficulty to 2.
		Assert.Equal(2, Run.All<Game>().Count);
		Put(((RunnerInstance)games[0].Level).Character.GetComponent<Character>(), Run.Find<ObstacleDeLaMort>());
		Run.Frames(2);
		Assert.Single(Run.All<Game>());
		Put(((RunnerInstance)games[1].Level).Character.GetComponent<Character>(), Run.Find<Door>());
		Run.Frames(2);
		Assert.Equal(2, games[1].Level.Level.Difficulty);
	}
}
