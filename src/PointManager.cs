/*
 * Keeps the match score in static counters, shows it on the HUD and the result panels, and moves
 * one score marker per goal. CountPoint credits the player opposite the goal that was hit and
 * refreshes the texts. It then ends the match through MatchManager once either side reaches
 * maxPoints. Score markers come in through the static setters and go back to their start positions
 * when the score resets.
 */
using UnityEngine;
using UnityEngine.UI;

public class PointManager : MonoBehaviour {

	public Text player1ScoreText;
	public Text player2ScoreText;
	public Text PauseScoreText;

	public Text Player1WinGoalScoreText;
	public Text Player2WinGoalScoreText;

	public Text Player1LoseGoalScoreText;
	public Text Player2LoseGoalScoreText;

	public Text WinMatchPlayer1ScoreText;
	public Text WinMatchPlayer2ScoreText;

	public Text LoseMatchPlayer1ScoreText;
	public Text LoseMatchPlayer2ScoreText;

	private ScoreObject[] player1Points;
	private ScoreObject[] player2Points;

	/// <summary>
	/// Static, so other scripts read the score without a reference; Awake resets both counters for
	/// each scene.
	/// </summary>
	public static int _player1Points = 0;
	public static int _player2Points;

	/// <summary>
	/// The goal limit; in single player, Start replaces it with the stored setting.
	/// </summary>
	public int maxPoints = 5;

	public static PointManager instance;

	void Awake () 
	{
		_player1Points = 0;
		_player2Points = 0;
		instance = this;
	}

	void Start () 
	{
		LoadGameData ();
		UpdateScore ();
	}

	void LoadGameData()
	{
		GameDataManager gameData = FindObjectOfType<GameDataManager>();
		if (gameData == null)
		{
			Debug.LogError("No game data: using basic settings");
			return;
		}
		
		// Start runs after every Awake, so MatchManager.instance is set by now.
		if (!MatchManager.instance.IsMultiplayer())
		{
			maxPoints = gameData.maxGoals;
		}
	}

	public static void CountPoint (FoosballPlayers player)
	{
		// A ball in Player1's goal scores for Player2, and the other way round.
		if (player == FoosballPlayers.Player1)
		{
			instance.AddPlayer2Points();
		}
		else if(player == FoosballPlayers.Player2)
		{
			instance.AddPlayer1Points();
		}
		instance.UpdateScore ();

		// Example with maxPoints 5: the fifth goal makes IsGameOver true, and the match ends at
		// once.
		CheckEndMatch ();
	}

	public static void CheckEndMatch ()
	{
		if (IsGameOver ()) {
			instance.SetMatchScores ();

			MatchManager.instance.EndMatch();
		}
	}

	public void SetMatchScores()
	{
		PauseScoreText.text = _player1Points + ":" + _player2Points;

		
		string tempText = _player1Points.ToString();

		Player1LoseGoalScoreText.text = tempText;
		Player1WinGoalScoreText.text = tempText;
		LoseMatchPlayer1ScoreText.text = tempText;
		
		WinMatchPlayer1ScoreText.text = tempText;

		
		tempText = _player2Points.ToString();
		
		Player2LoseGoalScoreText.text = tempText;
		Player2WinGoalScoreText.text = tempText;
		LoseMatchPlayer2ScoreText.text = tempText;
		
		WinMatchPlayer2ScoreText.text = tempText;
	}

	public static bool IsGameOver ()
	{
		// Reaching the limit alone ends the match; no lead is needed.
		if (_player1Points >= instance.maxPoints || _player2Points >= instance.maxPoints) {
			Debug.Log ("Match Over!");
			return true;
		}
		return false;
	}

	void AddPlayer1Points ()
	{
		_player1Points++;
		
		// Markers are indexed from zero, so the third point moves player1Points[2]; points beyond
		// the array move no marker.
		if (_player1Points-1 < instance.player1Points.Length)
		{
			instance.player1Points [_player1Points-1].StartMovePoint();
		}
	}

	void AddPlayer2Points ()
	{
		_player2Points++;
		
		if (_player2Points-1 < instance.player2Points.Length)
		{
			instance.player2Points [_player2Points-1].StartMovePoint();
		}
	}

	public static int GetMaxPoints ()
	{
		return instance.maxPoints;
	}

	public static void SetPlayer1ScoreObjects (ScoreObject[] scoreObjects)
	{
		instance.player1Points = scoreObjects;
	}

	public static void SetPlayer2ScoreObjects (ScoreObject[] scoreObjects)
	{
		instance.player2Points = scoreObjects;
	}

	public void RestartPoints ()
	{
		_player1Points = 0;
		_player2Points = 0;
		
		UpdateScore ();
		RestartScoreObjects ();
	}

	void RestartScoreObjects()
	{
		// Both marker arrays must be set through the setters before a restart, or this loop fails.
		foreach (ScoreObject point in player1Points)
		{
			point.RestartPosition();
		}
		foreach (ScoreObject point in player2Points)
		{
			point.RestartPosition();
		}
	}

	void UpdateScore ()
	{
		player1ScoreText.text = _player1Points.ToString();
		player2ScoreText.text = _player2Points.ToString ();
		// Also refreshes the pause and result panel scores.
		SetMatchScores ();
	}

	public FoosballPlayers GetWinningPlayer()
	{
		// Player1 wins after reaching maxPoints or with more goals. A draw counts as Player2.
		if (PointManager._player1Points >= instance.maxPoints || PointManager._player1Points > PointManager._player2Points)
		{
			return FoosballPlayers.Player1;
		}
		else
		{
			return FoosballPlayers.Player2;
		}
	}
};
