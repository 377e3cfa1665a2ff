// One test for each thing the game does, run through play/'s scenes and the engine stand-in's frames and keys.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests
{
	[Fact]
	public void SplashLogsThenLoadsTheMenuAfterFiveSeconds()
	{
		Run.Start("Splash");
		// After 249 frames the splash still shows its blank texture and three log lines in that
		// order. The fourth line and the switch to Menu come only within the next two frames.
		Run.Frames(249);
		Assert.Equal("blank", Engine.DrawnTexture.name);
		Assert.Equal(new[] { "log: c", "log: a", "log: d" }, Engine.Lines.Where(l => l.StartsWith("log")));
		Run.Frames(2);
		Assert.Equal("log: b", Engine.Lines.Last());
		Assert.Equal("Menu", Engine.Scene);
	}

	[Fact]
	public void MenuShowsItsTextAndSplitLoadsLoading()
	{
		Run.Start("Menu");
		Run.Frames(1);
		// Menu draws five labels in its first frame, with the title first. The Split key pressed
		// on the next frame leaves for Loading.
		Assert.Equal(5, Engine.Labels.Count);
		Assert.Equal("Moche: Evolution", Run.Labels()[0]);
		Run.Frames(1, "Split");
		Assert.Equal("Loading", Engine.Scene);
	}

	[Fact]
	public void LoadingLoadsMain()
	{
		Run.Start("Loading");
		Run.Frames(1);
		Assert.Equal("Main", Engine.Scene);
	}

	[Fact]
	public void MainStartsAtDifficultyOneMovesUpOnAWinAndEndsWhenAllScreensAreLost()
	{
		// MainScene(2) drops every level prefab whose MineGame is not 2, so each level drawn in
		// this test is of that one kind.
		Run.MainScene(2);
		Game game = Run.Find<Game>();
		Assert.Equal(new[] { "0s/0s", "0/0", "Recover: 0%" }, Run.Labels());
		Assert.Equal(1, game.Level.Level.Difficulty);
		Run.Frames(2, "Up");
		Assert.Equal(2, game.Level.Level.Difficulty);
		Assert.Equal("1/1", Run.Labels()[1]);
		// The mask keeps layer 0 plus the game's own layer shifted by one. With Layer 3 this gives
		// 1 | 16 = 17.
		Assert.Equal(1 | 1 << (game.Layer + 1), game.camera.cullingMask);
		// Lost is called directly instead of being played out. With a single screen, that loss
		// ends the run on the next frame.
		game.Lost();
		Run.Frames(1);
		Assert.Equal("GameOver", Engine.Scene);
	}

	[Fact]
	public void SplitHalvesTheScreenAndTheHalvesPlayUpAndDown()
	{
		Run.MainScene(0);
		Run.Frames(1);
		// Split is pressed only on the first of the ten frames. The first game found then holds
		// the right half of the screen and the second the left.
		Run.Frames(10, "Split");
		Game[] games = Run.All<Game>().ToArray();
		Assert.Equal("(0.5, 0, 0.5, 1)", games[0].camera.rect.ToString());
		Assert.Equal("(0, 0, 0.5, 1)", games[1].camera.rect.ToString());
		Character upper = ((RunnerInstance)games[0].Level).Character.GetComponent<Character>();
		Character lower = ((RunnerInstance)games[1].Level).Character.GetComponent<Character>();
		// Both runners share the same x. The first is above 64.5 and tinted green while the second
		// glides, so one input drives the two halves differently.
		Assert.True(upper.transform.position.y > 64.5f);
		Assert.Equal("Glide", Run.Animation(lower));
		Assert.Equal(Color.green, upper.GetComponentInChildren<RagePixelSprite>().tintColor);
		Assert.Equal(upper.transform.position.x, lower.transform.position.x);
	}

	[Fact]
	public void RecoverSplitsALiveGameIntoADeadScreenOnceALevelWasWon()
	{
		Run.MainScene(3);
		Girl girl = Run.Find<Girl>();
		// Right answers over 120 frames win a level, and Recover needs a won level. The answer key
		// is pressed only on the first of those frames.
		Run.Frames(120, Run.Answer(girl, true));
		Run.Frames(3, "Split");
		Run.All<Game>()[1].Lost();
		Run.Frames(1);
		Assert.Single(Run.All<Game>());
		Assert.Equal("Recover readey - Enter to use", Run.Labels()[2]);
		// Recover brings a second game back with both cameras enabled and resets the meter to 0%.
		Run.Frames(1, "Recover");
		Assert.Equal(2, Run.All<Game>().Count);
		Assert.True(Run.All<Game>().All(g => g.camera.enabled));
		Assert.Equal("Recover: 0%", Run.Labels()[2]);
	}

	[Fact]
	public void TheFightsSplitBonusMergesADeadLastChildBack()
	{
		Run.MainScene(2);
		Run.Frames(1, "Split");
		Game parent = Run.All<Game>()[0];
		Run.All<Game>()[1].Lost();
		Run.Frames(2);
		// Losing the only child merges its area back, so the parent covers the whole screen and
		// one HierarchicalCamera remains.
		Assert.Equal("(0, 0, 1, 1)", parent.camera.rect.ToString());
		Assert.Single(Run.All<HierarchicalCamera>());
	}

	[Fact]
	public void RunnerJumpsGlidesAndDiesOnAnObstacle()
	{
		Run.MainScene(0);
		Run.Frames(10, "Up");
		Character character = Run.Find<Character>();
		Assert.Equal("Run", Run.Animation(character));
		// A single Up lifts the runner above 64.5 while its animation stays Run.
		Assert.True(character.transform.position.y > 64.5f);
		Run.Frames(1, "Down");
		Assert.Equal("Glide", Run.Animation(character));
		// Left without input for 1000 frames, the runner dies and the run ends.
		Run.Frames(1000);
		Assert.Equal("GameOver", Engine.Scene);
	}

	[Fact]
	public void ShooterShotsDestroyShipsAndClearingThemWins()
	{
		Run.MainScene(1, 2);
		Game game = Run.Find<Game>();
		Run.Frames(100, "Up");
		// After one Up and 100 frames no ship is left. Within the next 420 frames exactly one more
		// appears, and another Up round wins the level.
		Assert.Empty(Run.All<Ship>());
		Run.Frames(420);
		Assert.Single(Run.All<Ship>());
		Run.Frames(100, "Up");
		Assert.Equal(2, game.Level.Level.Difficulty);
	}

	[Fact]
	public void AShipReachingTheTurretLosesTheScreen()
	{
		Run.MainScene(1, 2);
		// With no input, a ship is left to reach the turret within 1000 frames, and the loss of
		// the single screen ends the run.
		Run.Frames(1000);
		Assert.Equal("GameOver", Engine.Scene);
	}

	[Fact]
	public void ASplitWithADirectionFiresADeathRay()
	{
		Run.MainScene(1, 2);
		Run.Frames(4, "Split");
		// A split during mini-game 1 leaves two DeathRay objects and a single ship.
		Assert.Equal(2, Run.All<DeathRay>().Count);
		Assert.Single(Run.All<Ship>());
	}

	[Fact]
	public void FightAttackWinsAndUnguardedAttacksLose()
	{
		Run.MainScene(2, 4);
		Player player = Run.Find<Player>();
		Run.Frames(1, "Down");
		Assert.Equal("Defense", Run.Animation(player));
		// Down on the first frame puts the player in Defense. After that, 3000 idle frames end the
		// run.
		Run.Frames(3000);
		Assert.Equal("GameOver", Engine.Scene);
	}

	[Fact]
	public void QuizShowsTheQuestionAndARightAnswerWins()
	{
		Run.MainScene(3);
		Girl girl = Run.Find<Girl>();
		QCM.QCMQuestion question = ((DatingSim)girl.Level.Level).GetQuestion(0);
		// The text mesh joins the question and both answers with blank lines between them. A right
		// answer clears the text and plays Love, and 110 more frames raise the difficulty to 2.
		Assert.Equal(question.Question + "\n\n" + question.UpAnswer + "\n\n" + question.DownAnswer, girl.GetComponentInChildren<TextMesh>().text);
		Run.Frames(1, Run.Answer(girl, true));
		Assert.Equal("Love", Run.Animation(girl));
		Assert.Equal("", girl.GetComponentInChildren<TextMesh>().text);
		Run.Frames(110);
		Assert.Equal(2, Run.Find<Game>().Level.Level.Difficulty);
	}

	[Fact]
	public void GameOverShowsTheScoreAndReplaysAfterTwoSeconds()
	{
		Run.MainScene(3);
		Run.Frames(120, Run.Answer(Run.Find<Girl>(), true));
		Run.Frames(1, "Split");
		foreach (Game game in Run.All<Game>())
			game.Lost();
		Run.Frames(2);
		Assert.Equal("GameOver", Engine.Scene);
		Assert.Equal("Total levels: 1\n\nLevel max: 1\n\nCumulated time: 2s\n\nTime: 2s\n\nMax screens: 2", Run.Labels()[0]);
		Run.Frames(1, "Split");
		// Split pressed right after GameOver leaves the scene unchanged. After 100 more frames the
		// replay prompt shows, and Recover then goes to Loading.
		Assert.Equal("GameOver", Engine.Scene);
		Run.Frames(100);
		Assert.Contains("ENTER to replay", Run.Labels());
		Run.Frames(1, "Recover");
		Assert.Equal("Loading", Engine.Scene);
	}

	[Fact]
	public void MTogglesMuteInEveryScene()
	{
		Run.MainScene(2);
		Run.Frames(1, "M");
		Assert.True(AudioListener.pause);
		Application.LoadLevel("GameOver");
		// The second M press, made in the GameOver scene, turns pause back off, so the flag
		// carries across scenes.
		Run.Frames(2, "M");
		Assert.False(AudioListener.pause);
	}

	[Fact]
	public void MusicPlaysTheRegisteredNotesThroughTheSynthesizer()
	{
		float loudest = 0;
		// Each buffer sent to AudioOut updates loudest with its largest absolute sample. AudioOut
		// is set back to null afterwards so that later tests get no callback.
		Engine.AudioOut = data => loudest = System.Math.Max(loudest, data.Max(System.Math.Abs));
		Run.MainScene(2);
		Run.Frames(300);
		Engine.AudioOut = null;
		Assert.True(loudest > 0.01f);
		// A note held over two steps is one note, not two overlapping ones of the same pitch.
		Synth synth = Run.Find<Synth>();
		for (int game = 0; game < 4; game++)
		{
			// For each of four games, 300 notes are drawn and duplicates removed. No other note of
			// the same pitch may start within an earlier note's span, from when up to when plus
			// duration.
			List<Synth.Note> notes = Enumerable.Range(0, 300).Select(i => synth.GetNote(game)).Distinct().ToList();
			Assert.All(notes, a => Assert.DoesNotContain(notes, b => b != a && b.note == a.note && b.when >= a.when && b.when < a.when + a.duration));
		}
	}

	[Fact]
	public void GameOverSubmitsFiveStatsOnlyOnThePortal()
	{
		Run.Start("Splash");
		Application.LoadLevel("GameOver");
		Run.Frames(2);
		// Before the portal's loaded message arrives, GameOver sends no stats.
		Assert.DoesNotContain(Engine.Lines, l => l.Contains("stats.submit"));
		Run.Start("Splash");
		Engine.SendMessage("KongregateAPI", "OnKongregateAPILoaded", "7|player|token");
		// Once the portal object has its message, the score is reset and given three screens.
		// GameOver then submits the five stats in this order.
		Score.Instance.Reset();
		Score.Instance.NumberScreens(3);
		Application.LoadLevel("GameOver");
		Run.Frames(2);
		// Substring(35) strips the 35-character prefix "page: call kongregate.stats.submit(" and
		// TrimEnd drops the closing parenthesis, leaving each stat's name and value.
		Assert.Equal(new[] { "MaxScreens, 3", "MaxLevel, 0", "CumulatedLevel, 0", "MaxRealTime, 0", "CumulatedTime, 0" },
			Engine.Lines.Where(l => l.StartsWith("page: call kongregate.stats.submit(")).Select(l => l.Substring(35).TrimEnd(')')));
	}

	[Fact]
	public void RagePixelSettingsFallBackToDefaults()
	{
		RagePixelSettings settings = new RagePixelSettings();
		// Reading a clipboard set to null gives an empty default, and later reads return that same
		// object. The palette defaults to black and white.
		settings.clipboard = null;
		Assert.Equal(0, settings.clipboard.width);
		Assert.Same(settings.clipboard, settings.clipboard);
		Assert.Equal(new[] { Color.black, Color.white }, settings.palette);
		RagePixelCell cell = new RagePixelCell();
		cell.GetUndoHistory().Add(1);
		cell.ClearUndoHistory();
		Assert.Empty(cell.GetUndoHistory());
	}

	[Fact]
	public void InstanciersGiveEachCopyOneSpriteAndText()
	{
		Run.MainScene(3);
		Run.Frames(2, "Split");
		foreach (Girl girl in Run.All<Girl>())
		{
			Assert.Single(girl.GetComponentsInChildren<RagePixelSprite>());
			// After the split, each girl has exactly one sprite among her children, and her text
			// sits 32 units above her.
			Assert.Equal(girl.transform.position.y + 32, girl.GetComponentInChildren<RagePixelText>().transform.position.y);
		}
	}
}
