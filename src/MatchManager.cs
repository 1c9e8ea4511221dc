/*
 * Runs a match either against the AI or between two clients over Photon: it sets up controls, runs
 * the match clock, reacts to goals and shows win or lose panels with sounds. Match state lives in
 * static flags that other scripts read. PointManager keeps the score and calls EndMatch once a
 * side reaches its goal limit. StartMatch starts the countdown timer, which calls PlayGame. After
 * each goal, the continue button relaunches the ball. In multiplayer the master client decides
 * goals, and the clients exchange RPCs to start the game, relaunch balls and hold rematches.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using TeamUtility.IO;

public class MatchManager : MonoBehaviour
{
	/// <summary>
	/// Set by StartMatch and cleared on match end or disconnect; it gates the clock here and drag
	/// input in PlayerInputManager.
	/// </summary>
	public static bool isMatchStarted;
	/// <summary>
	/// True while the ball is live, from PlayGame or StartGameCount until a goal, match end or
	/// disconnect.
	/// </summary>
	public static bool isMatchPlayed;
	public static bool isGoalAnimationPlaying;
	/// <summary>
	/// The clock only advances while this is true; goals clear it, so time stops between balls.
	/// </summary>
	public static bool isCountdownStarted;
	/// <summary>
	/// Set in Awake; PointManager and PlayerInputManager reach this component through it.
	/// </summary>
	public static MatchManager instance;
	/// <summary>
	/// Chosen by difficulty in SetPhysic; when true, vertical drags rotate pipes and no swipe
	/// gestures are registered.
	/// </summary>
	public bool PhysicMode;
	/// <summary>
	/// When true, goal, continue and restart flows run through cameraGoalAnimator first and
	/// continue in its callback.
	/// </summary>
	public bool CameraAnimation;
	public CameraGoal cameraGoalAnimator;

	public float matchMaxTime = 120f;

	public Text matchTimeText;
	public Text pauseTimeText;

	/// <summary>
	/// Elapsed seconds counted upward; the display shows matchMaxTime minus this value.
	/// </summary>
	private float matchTime;
	private TimeSpan time;
	public CountdownTimer countdownTimer;

	public BallMovement ball;
	public ScoreAnimation scoreAnimation;

	public InputManager player1;
	public InputManager player2;
	public AIInputManager AiPlayer;

	//panele
	public GameObject EnemyDisconnectPanel;
	public GameObject LostConnectionPanel;
	public GameObject rematchQuestionPanel;
	public GameObject LostGoalPanel;
	public GameObject WinGoalPanel;
	public GameObject LostMatchPanel;
	public GameObject WinMatchPanel;
	public GameObject PausePanel;
	public GameObject LostMatchRestartButton;

	public AudioClip WinClip;
	public AudioClip LoseClip;

	private AudioSource MatchAudioSource;

	private bool player2Loaded;
	/// <summary>
	/// Master side only: the master pressed continue before the other client did.
	/// </summary>
	private bool player1ContinueBallPressed;
	/// <summary>
	/// Set on the master when the other client's continue arrives first.
	/// </summary>
	private bool player2ContinueBallPressed;
	

	
	/// <summary>
	/// Runs before Start, so matchMaxTime and PhysicMode are ready before SetSinglePlayerControl
	/// calls CreateSwipeGesture, which reads PhysicMode.
	/// </summary>
	void Awake () {
		instance = this;
		LoadGameData ();

		if (!IsMultiplayer()) {
			MatchManager.instance.SetPhysic();
		}

	}
	
	void Start () {
		MatchAudioSource = this.gameObject.GetComponent<AudioSource> ();
		// Static flags outlive a scene, so each new match scene resets them here.
		MatchManager.isGoalAnimationPlaying = false;
		MatchManager.isMatchPlayed = false;
		MatchManager.isCountdownStarted = false;

		if (this.IsMultiplayer())
		{
			SetMultiplayerControl();
		}
		else
		{
			SetSinglePlayerElements();
		}

	}

	void SetSinglePlayerElements()
	{
		SetSinglePlayerControl();
	}

	/// <summary>
	/// For single player, hard difficulty turns on PhysicMode, and normal difficulty sets player1's
	/// singlePipeControl, which makes PlayerInputManager.Update skip its drag handling. Any other
	/// difficulty uses plain drag control; player2 never gets singlePipeControl.
	/// </summary>
	void SetPhysic()
	{
		GameDataManager gameData = FindObjectOfType<GameDataManager>();
		if (gameData == null)
		{
			Debug.LogError("No game data: using basic settings");
			return;
		}
		
		
		if (!IsMultiplayer())
		{
			if (gameData.difficultyLevel == AILevel.trudny)
			{
				(player1 as PlayerInputManager).singlePipeControl = false;
				this.PhysicMode = true;
			}
			else if (gameData.difficultyLevel == AILevel.normalny)
			{
				(player1 as PlayerInputManager).singlePipeControl = true;
				this.PhysicMode = false;
			}
			else
			{
				(player1 as PlayerInputManager).singlePipeControl = false;
				this.PhysicMode = false;
			}
			(player2 as PlayerInputManager).singlePipeControl = false;
		}
	}

	void Update ()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// PouseGame ignores this in multiplayer or before the match has started.
			this.PouseGame();
		}

		// The texts refresh every frame, even while the clock is stopped.
		UpdateTime ();
		UpdateTexts ();
	}

	void UpdateTime()
	{

		if (isMatchStarted)
		{
			float delta = Time.deltaTime;

			if (isCountdownStarted)
			{
				matchTime += delta;
			}

			// Checked every frame while the match is started, but it can only end the match while
			// the clock runs.
			CheckCountdownTime();
		}
	}

	void CheckCountdownTime()
	{
		if (matchTime >= matchMaxTime && isCountdownStarted)
		{
			isCountdownStarted = false;
			// Pins the clock at exactly zero remaining, and clearing the flag above makes EndMatch
			// run once.
			matchTime = matchMaxTime;
			EndMatch();
		}
	}

	void UpdateTexts()
	{
		time = TimeSpan.FromSeconds(matchMaxTime - matchTime);
		// Example: matchMaxTime 120 and matchTime 45.3 leave 74.7 s, which gives Minutes 1 and
		// Seconds 14 and shows "1:14".
		matchTimeText.text = string.Format("{0:D1}:{1:D2}", time.Minutes, time.Seconds);
		pauseTimeText.text = matchTimeText.text;
	}

	/// <summary>
	/// Returns everything to the pre-kickoff state without starting play; both callers follow it
	/// with StartMatch.
	/// </summary>
	public void RestartMatchStats()
	{
		isGoalAnimationPlaying = false;
		isMatchPlayed = false;
		isCountdownStarted = false;
		matchTime = 0f;

		EnemyDisconnectPanel.SetActive(false);
		LostConnectionPanel.SetActive (false);
		rematchQuestionPanel.SetActive (false);
		LostGoalPanel.SetActive (false);
		WinGoalPanel.SetActive (false);
		LostMatchPanel.SetActive (false);
		WinMatchPanel.SetActive (false);
		PausePanel.SetActive (false);
		
		PointManager.instance.RestartPoints ();
		ball.SetStartingPosition ();
	}

	void LoadGameData()
	{
		GameDataManager gameData = FindObjectOfType<GameDataManager>();
		if (gameData == null)
		{
			return;
		}
		
		if (!IsMultiplayer())
		{
			// Example: maxMinutes 3 gives 180 seconds. Multiplayer keeps the inspector value.
			matchMaxTime = gameData.maxMinutes*60f;
		}
	}


	public void StartMatch ()
	{
		MatchManager.isMatchStarted = true;
		ball.SetStartingPosition ();
		// The ball stays still and the clock does not run until the countdown finishes and calls
		// PlayGame.
		countdownTimer.StartCountdown (PlayGame);
	}

	public void StartNextBall()
	{
		// Invoke finds the method by its name, so StartBallAfterDelay must keep that exact name.
		Invoke ("StartBallAfterDelay", 0.5f);
	}

	void StartBallAfterDelay()
	{
		ball.SetStartingPosition ();
		countdownTimer.StartCountdown (PlayGame);
	}
	
	void PlayGame ()
	{
		// A match end or a disconnect during the countdown clears isMatchStarted, so the ball is
		// not launched afterwards.
		if (!MatchManager.isMatchStarted) {
			return;
		}

			MatchManager.isMatchPlayed = true;
			StartCountdown ();
			ball.StartBall ();
	}

	/// <summary>
	/// Marks play live and starts the clock without launching the ball.
	/// </summary>
	public void StartGameCount()
	{
		MatchManager.isMatchPlayed = true;
		StartCountdown ();
	}

	void StartCountdown ()
	{
		MatchManager.isCountdownStarted = true;
	}

	public void RestartMatchButton ()
	{
		if (!CameraAnimation)
		{
			RestartMatchAction ();
		}
		else
		{
			cameraGoalAnimator.ReturnCamera(RestartMatchAction);
		}
	}

	public void RestartMatchAction ()
	{
		if (this.IsMultiplayer())
		{
			// Only asks the other client, which shows rematchQuestionPanel;
			// RestartMultiplayerMatch then sends the restart to both clients.
			AskRematch();

		}
		else
		{
			
			// Even outside a two-player room, a ready Photon connection blocks the local restart.
			if (PhotonNetwork.connectedAndReady)
			{
				return;
			}
			RestartMatch ();
		}
	}

	public void EndMatch()
	{
		MatchManager.isMatchStarted = false;
		MatchManager.isMatchPlayed = false;

		PointManager.instance.SetMatchScores ();

		if (IsMultiplayer())
		{
			// The master plays Player1 and the other client plays Player2, so each client sees its
			// own result.
			if (PointManager.instance.GetWinningPlayer() == FoosballPlayers.Player1 && PhotonNetwork.isMasterClient
			    || PointManager.instance.GetWinningPlayer() == FoosballPlayers.Player2 && PhotonNetwork.isNonMasterClientInRoom)
			{
				ShowWinMatch();
			}
			else
			{
				ShowLoseMatch();
			}
		}
		else
		{
			// The single player is always Player1; a draw goes to Player2 in GetWinningPlayer, so
			// it shows as a loss.
			if (PointManager.instance.GetWinningPlayer() == FoosballPlayers.Player1)
			{
				ShowWinMatch ();
			} else {
				ShowLoseMatch();
			} 
		}
	}

	public void PlayScoreAnimation(FoosballPlayers player)
	{
		if (!PointManager.IsGameOver ()) {
			scoreAnimation.PlayScoreAnimation(PointManager._player1Points, PointManager._player2Points, player);		
		}
	}

	public void RestartMatch ()
	{
		RestartMatchStats ();
		StartMatch ();
	}

	/// <summary>
	/// playerGate names the side whose goal was hit; PointManager credits the opposite player.
	/// </summary>
	public void Goal (FoosballPlayers playerGate)
	{
		if (IsMultiplayer())
		{
			player1ContinueBallPressed = false;
			player2ContinueBallPressed = false;
			if 	(PhotonNetwork.isMasterClient)
			{
				// Only the master reports goals, and the RPC to all runs CountPoint on every
				// client.
				base.GetComponent<PhotonView>().RPC("CountPoint", PhotonTargets.All, (int)playerGate);
			}
			
		}
		else
		{
			PointManager.CountPoint (playerGate);
			// Nearly stops the ball without freezing it; for example, a velocity of 5 becomes
			// 0.05.
			ball.GetComponent<Rigidbody> ().velocity /= 100f;
			MatchManager.isCountdownStarted = false;
			MatchManager.isMatchPlayed = false;
			if(!CameraAnimation)
			{
				if (!PointManager.IsGameOver ()) {
					// Player1 is the human side, so a ball in Player2's goal is a win.
					if (playerGate == FoosballPlayers.Player2) {
						ShowWinGoal ();
					} else {
						ShowLoseGoal ();
					}
				}
			}
			else
			{
				// ShowGoal makes the same win or lose choice after the zoom finishes.
				cameraGoalAnimator.ZoomIn (ball.GetLastKickPawn().GetCameraPivot(), ball.GetLastKickPawn(), delegate { ShowGoal(playerGate); });
			}
		}
        
		

	}

	void ShowWinGoal()
	{
		WinGoalPanel.SetActive (true);
		if (MatchAudioSource != null)
		{
			MatchAudioSource.PlayOneShot(WinClip);
		}
	}

	void ShowLoseGoal()
	{
		LostGoalPanel.SetActive (true);
		if (MatchAudioSource != null)
		{
			MatchAudioSource.PlayOneShot(LoseClip);
		}


	}

	void ShowWinMatch()
	{
		WinMatchPanel.SetActive (true);
		if (MatchAudioSource != null)
		{
			MatchAudioSource.PlayOneShot(WinClip);
		}
	}

	void ShowLoseMatch()
	{
		LostMatchPanel.SetActive (true);
		if (MatchAudioSource != null)
		{
			MatchAudioSource.PlayOneShot(LoseClip);
		}
	}

	public void PouseGame()
	{
		if (!this.IsMultiplayer() && isMatchStarted)
		{
			this.PausePanel.SetActive (true);
			// With timeScale 0, Time.deltaTime is 0, so the match clock stops as well.
			Time.timeScale = 0;
		}
	}

	public void ContinueGame()
	{
		// Only restores time; the pause panel is not hidden here.
		Time.timeScale = 1;
	}

	public void ContinueButton()
	{
		if (!CameraAnimation)
		{
			ContinueNextBall();
		}
		else
		{
			cameraGoalAnimator.ReturnCamera(ContinueNextBall);
		}
	}

	public void ContinueNextBall ()
	{
		if (!IsMultiplayer())
		{
			StartNextBall();
		}
		else
		{
			ContinueMultiplayerBall();
		}
	}

	public void ReturnToMenu ()
	{
		rematchQuestionPanel.SetActive (false);
		DisconnectFromMatch ();
		// timeScale is global and carries into the next scene, so a paused game is unpaused before
		// leaving.
		if (Time.timeScale == 0) {
			Time.timeScale = 1;
		}

		
		Application.LoadLevel ("MainMenu");
	}

	void ShowGoal(FoosballPlayers playerGate)
	{
		if (!PointManager.IsGameOver())
		{
			if (playerGate == FoosballPlayers.Player2)
			{
				ShowWinGoal();
			}
			else
			{
				ShowLoseGoal();
			}
		}
	}

	void SetSinglePlayerControl()
	{
		Debug.Log ("Singleplayer Match");
		AiPlayer.enabled = true;
		// The AI takes player2's side, and the match starts at once from Start.
		this.player2.enabled = false;
		(this.player1 as PlayerInputManager).CreateSwipeGesture ();
		StartMatch ();
	}

	public bool IsMultiplayer()
	{
		// Any player count other than exactly two counts as single player, even while connected.
		if(PhotonNetwork.connectedAndReady && PhotonNetwork.playerList.Length == 2)
		{
			return true;
		}
		return false;
	}

	void SetMultiplayerControl()
	{
		Debug.Log ("Multiplayer Match");
		LostMatchRestartButton.SetActive (false);
		if (PhotonNetwork.isMasterClient)
		{
			(this.player1 as PlayerInputManager).CreateSwipeGesture();
			(this.player2 as PlayerInputManager).singlePipeControl = false;

			// A closed room lets no further players join.
			PhotonNetwork.room.open = false;
		}
		else
		{
			(this.player2 as PlayerInputManager).CreateSwipeGesture();
			(this.player1 as PlayerInputManager).singlePipeControl = false;
			// Tells the master this client has loaded; LoadedMap then starts the game on both
			// clients.
			base.GetComponent<PhotonView>().RPC("LoadedMap", PhotonTargets.MasterClient);
		}
	}

	/// <summary>
	/// Each client takes Photon ownership of its own side's pipes and disables input for the other
	/// side; the non-master also resets its camera.
	/// </summary>
	void RequestPipes()
	{
		if (PhotonNetwork.isMasterClient)
		{
			foreach (Pipe pipe in player1.Pipes)
			{
				PhotonView view = pipe.GetComponent<PhotonView> ();
				view.RequestOwnership ();
			}
			this.player2.enabled = false;
		}
		else
		{
			foreach (Pipe pipe in player2.Pipes) 
			{
				PhotonView view = pipe.GetComponent<PhotonView> ();
				view.RequestOwnership ();
				
				Debug.Log ("restarting camera");
				Camera.main.transform.rotation = Quaternion.Euler (90, 0, 0);
				cameraGoalAnimator.SetCameraStartPosition();
			}
			this.player1.enabled = false;
		}
	}

	public void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
	{
		Debug.LogError("Player: " + otherPlayer.ID + " Lost connection");
		// Play halts and only the panel is shown; nothing restarts automatically.
		EnemyDisconnectPanel.SetActive(true);
		isMatchStarted = false;
		isMatchPlayed = false;
		ball.StopBall();
	}

	public void OnDisconnectedFromPhoton()
	{
		Debug.LogError("Disconnected from room");
		LostConnectionPanel.SetActive (true);
		isMatchStarted = false;
		isMatchPlayed = false;
		ball.StopBall();
	}

	public void DisconnectFromMatch()
	{
		PhotonNetwork.Disconnect();
	}

	[PunRPC]
	public void StartNetworkGame()
	{
		RequestPipes ();
		StartMatch ();
	}

	void SendMultiplayerRestartMatch()
	{
		// The restart is sent only while both players are still in the room.
		if (PhotonNetwork.playerList.Length == 2)
		{
			base.GetComponent<PhotonView>().RPC("MultiplayerRestartMatch", PhotonTargets.All);
		}
		
	}
	

	[PunRPC]
	public void MultiplayerRestartMatch()
	{
		RestartMatchStats();
		StartMatch();
	}
	
	[PunRPC]
	public void LoadedMap ()
	{
		// Runs on the master after the other client has loaded the map.
		Debug.Log ("OtherPLayerLoadedLevel");
		base.GetComponent<PhotonView> ().RPC ("StartNetworkGame", PhotonTargets.All);
	}

	[PunRPC]
	public void CountPoint(int playerGate)
	{
		Debug.Log ("Point Count");
		PointManager.CountPoint ((FoosballPlayers)playerGate);
		MatchManager.isCountdownStarted = false;
		MatchManager.isMatchPlayed = false;
		if(!CameraAnimation)
		{
			if (!PointManager.IsGameOver ()) {
				// The integers match the enum values Goal sends: gate 1 is a win for the master
				// and gate 0 is a win for the other client.
				if (playerGate == 1 && PhotonNetwork.isMasterClient || playerGate == 0 && PhotonNetwork.isNonMasterClientInRoom) {
					ShowWinGoal ();
				} else {
					ShowLoseGoal ();
				}
			}
		}
		else
		{
			cameraGoalAnimator.ZoomIn (ball.GetLastKickPawn().GetCameraPivot(), ball.GetLastKickPawn(), 
			                           	delegate {
											if (!PointManager.IsGameOver())
											{
												if ((playerGate == 1 && PhotonNetwork.isMasterClient) || (playerGate == 0 && PhotonNetwork.isNonMasterClientInRoom))
												{
													ShowWinGoal();
												}
												else
												{
													ShowLoseGoal();
												}
											}							
										});
		}
	}

	/// <summary>
	/// Runs on the master when the other client presses continue; it starts the next ball if the
	/// master already pressed, otherwise it records the press.
	/// </summary>
	[PunRPC]
	public void PointCounted()
	{
		Debug.Log ("Player counted a point");
		if (PhotonNetwork.isMasterClient && player1ContinueBallPressed)
		{
			base.GetComponent<PhotonView> ().RPC ("MultiStartNextBall", PhotonTargets.All);
		}
		else
		{
			player2ContinueBallPressed = true;
		}
	}

	/// <summary>
	/// The next ball starts only after both clients press continue, in either order; example: the
	/// other client presses first, so PointCounted sets its flag, then the master's press sends
	/// MultiStartNextBall.
	/// </summary>
	void ContinueMultiplayerBall ()
	{
		if (PhotonNetwork.isNonMasterClientInRoom)
		{
			base.GetComponent<PhotonView> ().RPC ("PointCounted", PhotonTargets.MasterClient);
		}
		else if(PhotonNetwork.isMasterClient && player2ContinueBallPressed)
		{
			base.GetComponent<PhotonView> ().RPC ("MultiStartNextBall", PhotonTargets.All);
		}
		else if(PhotonNetwork.isMasterClient && !player2ContinueBallPressed)
		{
			player1ContinueBallPressed = true;
		}
		
	}
	[PunRPC]
	public void MultiStartNextBall ()
	{
		// Clears both flags on every client before the delayed relaunch.
		player1ContinueBallPressed = false;
		player2ContinueBallPressed = false;
		StartNextBall ();
	}

	public void AskRematch () 
	{
		// Sent to Others only, so the asking client does not see the question panel.
		base.GetComponent<PhotonView> ().RPC ("RematchQuestion", PhotonTargets.Others);
	}

	[PunRPC]
	public void RematchQuestion ()
	{
		rematchQuestionPanel.SetActive (true);
	}

	public void RestartMultiplayerMatch()
	{
		rematchQuestionPanel.SetActive (false);
		if (CameraAnimation)
		{
			cameraGoalAnimator.ReturnCamera (SendMultiplayerRestartMatch);
		}
		else
		{
			SendMultiplayerRestartMatch();
		}
		
	}

}
