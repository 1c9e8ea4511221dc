/*
 * Plays the match scene through the statically imported Play runner. Run and Then take commands
 * such as wait, click, set, drag, swipe, key and show and return the printed output, which the
 * tests search for panel, text, sound, ball, pipe and camera lines. The difficulty is chosen by
 * stepping MatchSettings.ChangeDifficultyLevel from its start: 0 steps keeps easy, 1 gives medium,
 * and 2 or -1 gives hard. Several tests write PointManager's static point counts directly, to
 * reach a score without playing for it.
 */
using UnityEngine;
using Xunit;
using static Play;

public class MatchTests
{
	/// <summary>
	/// Reads the velocity from the Rigidbody on the same object as the first active BallMovement
	/// found.
	/// </summary>
	static Vector3 BallVelocity { get { return Find<BallMovement>().GetComponent<Rigidbody>().velocity; } }

	static Pipe Rod(string name) { return Named(name).GetComponent<Pipe>(); }

	/// <summary>
	/// Two steps reach hard, which turns on physics mode. One step reaches medium, which locks
	/// dragging to a single rod. Zero stays on easy, with neither.
	/// </summary>
	[Theory]
	[InlineData(2, true, false)]
	[InlineData(1, false, true)]
	[InlineData(0, false, false)]
	public void SinglePlayerMatchAppliesTheDifficultyCountsDownAndServes(int steps, bool physics, bool dragLocked)
	{
		// The countdown after loading lasts about three seconds. At 2.9 s the ball still waits at
		// the origin and the clock still shows the full minute.
		string output = Run("wait 0.1", "click MatchSettings.ChangeDifficultyLevel " + steps, "click Instruction.LoadLevel Match", "wait 2.9", "show");
		MatchManager match = Find<MatchManager>();
		Assert.Equal(physics, match.PhysicMode);
		Assert.Equal(dragLocked, ((PlayerInputManager)match.player1).singlePipeControl);
		Assert.True(match.AiPlayer.enabled);
		Assert.False(match.player2.enabled);
		Assert.True(Shows(output, "ball 0 0 0"));
		Assert.True(Shows(output, "text MatchTimeText = 1:00"));

		// The next 0.3 s crosses the serve. The test expects the clock to read 0:59 at once, so
		// even a fraction of a second of play drops it below 1:00.
		output = Then("wait 0.3", "show");
		Assert.Contains("sound Whistle", output);
		Assert.True(Shows(output, "text MatchTimeText = 0:59"));
		// The speed must be 5 to three decimals. The angle bounds accept a serve turned roughly 6
		// to 15 degrees off Vector3.forward.
		Assert.Equal(5, BallVelocity.magnitude, 3);
		Assert.InRange(Vector3.Angle(Vector3.forward, BallVelocity), 5.9f, 15.1f);
	}

	[Fact]
	public void DragMovesTheRodsTurningThemInPhysicsModeAndSwipeShootsHardOnlyInPlay()
	{
		// A swipe one second after loading, during the countdown, does not arm a strong shot.
		Run("wait 0.1", "click Instruction.LoadLevel Match", "wait 1", "swipe up");
		Assert.False(Rod("Player1Attack").IsStrongShot());
		// In play on easy, the drag moves the attack rod to x=0.2 without turning it, and a swipe
		// down arms the strong shot.
		string output = Then("wait 2.1", "drag 0.02 3 0.2", "swipe down", "show");
		Assert.True(Shows(output, "pipe Player1Attack x=0.2 rot=0"));
		Assert.True(Rod("Player1Attack").IsStrongShot());

		// On hard, the drag moves and turns the goalkeeper rod, and a swipe up during play arms no
		// strong shot.
		output = Run("wait 0.1", "click MatchSettings.ChangeDifficultyLevel -1", "click Instruction.LoadLevel Match", "wait 3.1",
			"drag 0.1 3 0.2", "swipe up", "show");
		Assert.True(Shows(output, "pipe Player1Goalkeeper x=0.6 rot=30"));
		Assert.False(Rod("Player1Attack").IsStrongShot());
	}

	[Fact]
	public void AiFollowsTheBallAndInPhysicsModeKicksOpensAndReturns()
	{
		Run("wait 0.1", "click MatchSettings.ChangeDifficultyLevel -1", "click Instruction.LoadLevel Match", "wait 3.1");
		Assert.Equal(0.07f, Find<AIInputManager>().deltaDistanceMultiplier, 4);
		// The AI's attack rod ends within a few hundredths of x=-0.28, having followed the ball
		// toward negative x.
		Shoot(new Vector3(-1.8f, 0, -2.5f), Vector3.zero, 2, 0);
		Assert.InRange(Rod("Player2Attack").transform.position.x, -0.31f, -0.25f);

		// The shots are placed relative to the foot of the AI's first attack pawn. At +0.5 z the
		// attack rod kicks to rot=300. At -1 z the goalkeeper opens to rot=80, and at +1 z it
		// returns to rot=0.
		Vector3 foot = Named("Player2AttackPawn1").GetComponent<Pawn>().pawnPoint.transform.position;
		Assert.Contains("pipe Player2Attack x=-0.3 rot=300", Shoot(foot + new Vector3(0, 0, 0.5f), Vector3.zero, 0.02f, 0) + Then("show"));
		Assert.Contains("pipe Player2Goalkeeper x=-0.3 rot=80", Shoot(foot - new Vector3(0, 0, 1), Vector3.zero, 0.3f, 0) + Then("show"));
		Assert.Contains("pipe Player2Goalkeeper x=-0.3 rot=0", Shoot(foot + new Vector3(0, 0, 1), Vector3.zero, 0.3f, 0) + Then("show"));
	}

	[Fact]
	public void PawnShootsAtTheOtherGoalHarderDuringAStrongShotAndHitsSoundOnlyInPlay()
	{
		Run("wait 0.1", "click Instruction.LoadLevel Match", "wait 1");
		// During the countdown the pawn does not react, so no hit sound is printed.
		Assert.DoesNotContain("sound Hit", Shoot(new Vector3(-2.5f, 0, -1), new Vector3(-4, 0, -1), 0.5f));
		Then("wait 2.1");
		Pawn pawn = Named("Player1AttackPawn1").GetComponent<Pawn>();
		// In play the pawn sends the ball at speed 6 toward negative z and positive x, that is,
		// toward the other goal. The pawn is then recorded as the last kicker.
		Assert.Contains("sound Hit", Shoot(new Vector3(-1.5f, 0, -1), new Vector3(-1.5f, 0, -3), 0.2f));
		Assert.Equal(6, BallVelocity.magnitude, 3);
		Assert.True(BallVelocity.z < 0 && BallVelocity.x > 0);
		Assert.Same(pawn, Find<BallMovement>().GetLastKickPawn());

		// Arming a strong shot with the swipe makes the same shot twice as fast: 6 becomes 12.
		Then("swipe up");
		Shoot(new Vector3(-1.5f, 0, -1), new Vector3(-1.5f, 0, -3), 0.2f);
		Assert.Equal(12, BallVelocity.magnitude, 3);

		// In physics mode the pawn is solid: the ball bounces off and remembers it.
		Run("wait 0.1", "click MatchSettings.ChangeDifficultyLevel -1", "click Instruction.LoadLevel Match", "wait 3.1");
		Assert.Contains("sound Hit", Shoot(new Vector3(-1.5f, 0, -1), new Vector3(-1.5f, 0, -3), 0.2f));
		// Instead of a kick at speed 6, the ball comes back along positive z at speed 5.
		Assert.Equal(5, BallVelocity.z, 3);
		Assert.Same(Named("Player1AttackPawn1").GetComponent<Pawn>(), Find<BallMovement>().GetLastKickPawn());
	}

	[Fact]
	public void GoalCountsForTheOtherSideMovesItsMarkerAndContinueServesAgain()
	{
		// The serve always runs into Player1's goal: a point for player 2.
		string output = Run(StartMatch, "wait 2", "show");
		Assert.True(Shows(output, "panel LostGoalPanel"));
		Assert.True(Shows(output, "text Player2ScoreText = 1"));
		Assert.True(Shows(output, "text Player2LoseGoalScoreText = 1"));
		Assert.Contains("sound Lose", output);
		// After the serve goal, player 2's first score marker has moved from z=0 to 0.5 and the
		// ball has almost stopped.
		Assert.Equal(0.5f, Named("Player2Score1").transform.localPosition.z, 3);
		Assert.True(BallVelocity.magnitude < 0.1f);

		// Closing the panel and pressing Continue starts another countdown. After 3.4 s the ball
		// waits at the origin, and within 0.2 s more it is served at speed 5 again.
		output = Then("click LostGoalPanel.SetActive false", "click MatchManager.ContinueButton", "wait 3.4", "show");
		Assert.True(Shows(output, "ball 0 0 0"));
		Assert.Contains("sound Whistle", Then("wait 0.2"));
		Assert.Equal(5, BallVelocity.magnitude, 3);

		// A shot toward negative z scores for player 1: the Win sound plays and player 1's first
		// marker moves to 0.5.
		output = Shoot(new Vector3(0, 0, -3.5f), new Vector3(0, 0, -6), 1) + Then("show");
		Assert.True(Shows(output, "panel WinGoalPanel"));
		Assert.True(Shows(output, "text Player1WinGoalScoreText = 1"));
		Assert.Contains("sound Win", output);
		Assert.Equal(0.5f, Named("Player1Score1").transform.localPosition.z, 3);

		// A countdown that the scene keeps hidden until its first start still plays.
		GameObject hidden = new GameObject("HiddenCountdown");
		hidden.SetActive(false);
		// The clip lasts 3 s and sends EndAnimator when it ends. The AudioSource has no clip, so
		// its sound prints under the object's name, HiddenCountdown.
		hidden.AddComponent<Animator>().AddClip("Countdown", 3, "EndAnimator");
		hidden.AddComponent<AudioSource>();
		Find<MatchManager>().countdownTimer = hidden.AddComponent<CountdownTimer>();
		// The restart puts both scores back to 0 and both first markers back to z=0.
		output = Then("click MatchManager.RestartMatchButton", "show");
		Assert.True(Shows(output, "text Player1ScoreText = 0"));
		Assert.Equal(0, Named("Player1Score1").transform.localPosition.z, 3);
		Assert.Equal(0, Named("Player2Score1").transform.localPosition.z, 3);
		Assert.Contains("sound HiddenCountdown", Then("wait 3.1"));
	}

	[Fact]
	public void GoalCameraZoomsToTheKickerOrbitsAndReturnsOnContinue()
	{
		// Turning on CameraAnimation makes a goal move the camera to the scoring pawn.
		Run(StartMatch, "set MatchManager.CameraAnimation true");
		Transform pivot = Named("Player1AttackPawn1").GetComponent<Pawn>().GetCameraPivot();
		// This shot scores for player 1. The camera is then parented to the kicker's pivot, which
		// has turned about y, and Continue puts it back at 0 10 0 with no parent within a second.
		string output = Shoot(new Vector3(-1.5f, 0, -1), new Vector3(-1.5f, 0, -3), 2.5f) + Then("show");
		Assert.True(Shows(output, "panel WinGoalPanel"));
		Assert.Same(pivot, Camera.main.transform.parent);
		Assert.NotEqual(0, pivot.localRotation.eulerAngles.y);
		Assert.True(Shows(Then("click MatchManager.ContinueButton", "wait 1", "show"), "camera 0 10 0 parent -"));
	}

	[Fact]
	public void StartCameraGoalMoveCallsBackOnceWhenTheMoveEnds()
	{
		Run(StartMatch);
		// The closure counts the callbacks. None has run 1.4 s after the call, exactly one has run
		// by 1.7 s, and the camera stays parented to the target.
		int calls = 0;
		Transform target = Named("Player1AttackPawn1").GetComponent<Pawn>().GetCameraPivot();
		Find<CameraGoal>().StartCameraGoalMove(target, Named("Player2Gate").GetComponent<FoosballGate>(), () => calls++);
		Then("wait 1.4");
		Assert.Equal(0, calls);
		Then("wait 0.3");
		Assert.Equal(1, calls);
		Assert.Same(target, Camera.main.transform.parent);
	}

	[Fact]
	public void ReachingTheGoalLimitEndsTheMatchAndRestartPlaysAgain()
	{
		Run(StartMatch);
		// With the default limit of five goals, four points plus the serve goal end the match, so
		// the match panel shows instead of the goal panel.
		PointManager._player2Points = 4;
		string output = Then("wait 2", "show");
		Assert.True(Shows(output, "panel LostMatchPanel"));
		Assert.True(Shows(output, "text LoseMatchPlayer2ScoreText = 5"));
		Assert.False(Shows(output, "panel LostGoalPanel"));

		// The restart clears the panel, the score and the clock. The fifth marker rests at z=2.4,
		// and a new serve whistles within 3 s.
		output = Then("click MatchManager.RestartMatchButton", "wait 0.1", "show");
		Assert.False(Shows(output, "panel LostMatchPanel"));
		Assert.True(Shows(output, "text Player2ScoreText = 0"));
		Assert.True(Shows(output, "text MatchTimeText = 1:00"));
		Assert.Equal(2.4f, Named("Player2Score5").transform.localPosition.z, 3);
		Assert.Contains("sound Whistle", Then("wait 3"));
	}

	[Theory]
	[InlineData(2, 1, "WinMatchPanel")]
	[InlineData(1, 2, "LostMatchPanel")]
	public void WhenTheClockEndsTheSideWithMoreGoalsWins(int player1Points, int player2Points, string panel)
	{
		// The limit is cut near the end of the countdown so the clock runs out during the 0.6 s
		// wait. The side with more points, set directly here, then gets its panel.
		Run("wait 0.1", "click Instruction.LoadLevel Match", "wait 2.9", "set MatchManager.matchMaxTime 0.3");
		PointManager._player1Points = player1Points;
		PointManager._player2Points = player2Points;
		string output = Then("wait 0.6", "show");
		Assert.True(Shows(output, "panel " + panel));
		Assert.True(Shows(output, "text MatchTimeText = 0:00"));
	}

	[Fact]
	public void EscapePausesTheClockAndPlayAndContinueGameResumes()
	{
		// Escape half a second into play opens the pause panel. The clock holds 0:59 through
		// another second and the ball stays put until ContinueGame.
		string output = Run(StartMatch, "wait 0.5", "key Escape", "wait 0.1", "show");
		Assert.True(Shows(output, "panel PausePanel"));
		Vector3 ball = Find<BallMovement>().transform.position;
		Assert.True(Shows(Then("wait 1", "show"), "text MatchTimeText = 0:59"));
		Assert.Equal(ball, Find<BallMovement>().transform.position);
		Then("click MatchManager.ContinueGame", "wait 0.2");
		Assert.NotEqual(ball, Find<BallMovement>().transform.position);
	}

	[Fact]
	public void ScoreAnimationShowsTheScoreWhileTheMatchIsNotOver()
	{
		// After the serve goal the score animation shows 0 and 1, and 2.1 s later both texts are
		// gone. With player 1 on five points, the goal limit, the animation shows nothing at all.
		string output = Run(StartMatch, "wait 2", "click MatchManager.PlayScoreAnimation Player2", "show");
		Assert.True(Shows(output, "text Player1PointsText = 0"));
		Assert.True(Shows(output, "text Player2PointsText = 1"));
		Assert.DoesNotContain("PointsText", Then("wait 2.1", "show"));
		PointManager._player1Points = 5;
		Assert.DoesNotContain("PointsText", Then("click MatchManager.PlayScoreAnimation Player1", "show"));
	}
}
