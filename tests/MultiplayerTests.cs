/*
 * Plays the match as either side of a Photon game through the Play runner. The command photon
 * master or photon client picks the role, and photon rpc delivers a call from the other side. The
 * command photon leave stands for the other player leaving and photon lost for the connection
 * dropping. Calls sent out appear in the output as "rpc to other" lines. The tests follow the
 * handshake: the client reports LoadedMap, the master answers with StartNetworkGame and counts
 * goals with CountPoint, and the next ball or a rematch needs both sides.
 */
using UnityEngine;
using Xunit;
using static Play;

public class MultiplayerTests
{
	const string LoadMatch = "click Instruction.LoadLevel Match";

	/// <summary>
	/// Splitting on the line gives one more piece than there are occurrences, for example two
	/// pieces for a single match.
	/// </summary>
	static int Count(string output, string line) { return output.Split(line).Length - 1; }

	[Fact]
	public void MasterStartsTheMatchForBothOnceTheClientHasLoadedAndCountsGoals()
	{
		// Until the client's LoadedMap arrives, the master does not start the game, yet its room
		// is already closed. The restart button on the lost-match panel is hidden.
		string output = Run("photon master", LoadMatch, "wait 3.5");
		Assert.Contains("log: Multiplayer Match", output);
		Assert.DoesNotContain("StartNetworkGame", output);
		Assert.False(PhotonNetwork.room.open);
		Assert.False(Named("LostMatchRestartButton").activeSelf);

		// Once LoadedMap arrives, the master starts the game for both sides, owns player 1's rods
		// and disables its player2 input.
		output = Then("photon rpc LoadedMap", "wait 3.1");
		Assert.Contains("rpc to other: StartNetworkGame", output);
		Assert.True(Named("Player1Attack").GetComponent<PhotonView>().isMine);
		Assert.False(Find<MatchManager>().player2.enabled);
		Assert.Contains("sound Whistle", output);

		output = Then("wait 1.5", "show");
		// The serve goal is sent to the client exactly once, as CountPoint 0, and it raises player
		// 2's score.
		Assert.Equal(1, Count(output, "rpc to other: CountPoint 0"));
		Assert.True(Shows(output, "panel LostGoalPanel"));
		Assert.True(Shows(output, "text Player2ScoreText = 1"));
	}

	[Fact]
	public void ClientReportsLoadedTakesItsRodsAndSeesGoalsFromItsSide()
	{
		// The client announces LoadedMap right after loading.
		string output = Run("photon client", LoadMatch, "wait 0.1");
		Assert.Contains("rpc to other: LoadedMap", output);
		Assert.False(Named("LostMatchRestartButton").activeSelf);
		output = Then("photon rpc StartNetworkGame", "wait 4.5", "show");
		// The client's camera is turned so that its up vector points along +z.
		Assert.Equal(1, (Camera.main.transform.rotation * Vector3.up).z, 4);
		Assert.True(Named("Player2Attack").GetComponent<PhotonView>().isMine);
		Assert.False(Find<MatchManager>().player1.enabled);
		// Only the master counts goals.
		Assert.DoesNotContain("CountPoint", output);
		Assert.True(Shows(output, "text Player2ScoreText = 0"));

		// CountPoint 0 from the master is a goal for player 2, the client's side. Continue then
		// sends PointCounted back, and CountPoint 1 shows the lost-goal panel.
		output = Then("photon rpc CountPoint 0", "show");
		Assert.True(Shows(output, "panel WinGoalPanel"));
		Assert.True(Shows(output, "text Player2ScoreText = 1"));
		Assert.Contains("rpc to other: PointCounted", Then("click MatchManager.ContinueButton"));
		Assert.True(Shows(Then("photon rpc CountPoint 1", "show"), "panel LostGoalPanel"));
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void NextBallStartsOnlyAfterBothSidesContinue(bool masterFirst)
	{
		// After the first goal, the master's Continue and the client's PointCounted are given in
		// both orders.
		Run("photon master", LoadMatch, "wait 0.1", "photon rpc LoadedMap", "wait 4.5");
		string master = "click MatchManager.ContinueButton", client = "photon rpc PointCounted";
		// One side alone starts nothing. After the second side, MultiStartNextBall is sent exactly
		// once and the serve whistles.
		Assert.DoesNotContain("MultiStartNextBall", Then(masterFirst ? master : client, "wait 1"));
		string output = Then(masterFirst ? client : master, "wait 4");
		Assert.Equal(1, Count(output, "rpc to other: MultiStartNextBall"));
		Assert.Contains("sound Whistle", output);
	}

	[Fact]
	public void RematchAsksTheOtherSideAndItsYesRestartsForBoth()
	{
		Run("photon master", LoadMatch, "wait 0.1", "photon rpc LoadedMap", "wait 4.5");
		// Restart only asks: the question goes to the other side and no panel opens locally, while
		// an incoming question does open the panel. Accepting sends MultiplayerRestartMatch,
		// closes the panel and clears the scores.
		string output = Then("click MatchManager.RestartMatchButton", "show");
		Assert.Contains("rpc to other: RematchQuestion", output);
		Assert.False(Shows(output, "panel RematchQuestionPanel"));
		Assert.True(Shows(Then("photon rpc RematchQuestion", "show"), "panel RematchQuestionPanel"));
		output = Then("click MatchManager.RestartMultiplayerMatch", "wait 0.1", "show");
		Assert.Contains("rpc to other: MultiplayerRestartMatch", output);
		Assert.False(Shows(output, "panel RematchQuestionPanel"));
		Assert.True(Shows(output, "text Player2ScoreText = 0"));
	}

	[Fact]
	public void LeavingOrDroppingStopsTheMatchAndMenuDisconnects()
	{
		// When the client loses its connection, it shows the lost-connection panel and makes the
		// ball kinematic.
		string output = Run("photon client", LoadMatch, "wait 0.1", "photon rpc StartNetworkGame", "wait 3.5", "photon lost", "wait 0.5", "show");
		Assert.True(Shows(output, "panel LostConnectionPanel"));
		Assert.True(Find<BallMovement>().GetComponent<Rigidbody>().isKinematic);

		// When the other side leaves, the master shows the disconnect panel and stops the match.
		// Back in the menu it is disconnected, so loading the match again starts a single-player
		// match.
		output = Run("photon master", LoadMatch, "wait 0.1", "photon rpc LoadedMap", "wait 3.5", "photon leave", "wait 0.5", "show");
		Assert.True(Shows(output, "panel EnemyDisconnectPanel"));
		Assert.False(MatchManager.isMatchStarted);
		Assert.True(Find<BallMovement>().GetComponent<Rigidbody>().isKinematic);
		output = Then("click MatchManager.ReturnToMenu", "wait 0.1", LoadMatch, "wait 0.1");
		Assert.False(PhotonNetwork.connectedAndReady);
		Assert.Contains("log: Singleplayer Match", output);
	}
}
