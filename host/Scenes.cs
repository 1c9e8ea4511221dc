using System.Linq;
using System.Reflection;
using DigitalRubyShared;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the two scenes in code, as the editor's scene files would: objects named as the fields
/// that hold them, inspector values set. The table runs along z: Player1's goal at +z, Player2's
/// at -z; the ball plays at y 0 and the rods hang their pawns from y 1.
/// </summary>
public static class Scenes
{
	static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, string tag = null)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent?.transform);
		go.transform.localPosition = new Vector3(x, y, z);
		if (tag != null) go.tag = tag;
		return go;
	}

	static Text MakeText(string name, GameObject parent)
	{
		return Make(name, parent).AddComponent<Text>();
	}

	static Collider Box(GameObject go, float x, float y, float z, bool trigger = false)
	{
		Collider box = go.AddComponent<Collider>();
		box.size = new Vector3(x, y, z);
		box.isTrigger = trigger;
		return box;
	}

	public static void MainMenu()
	{
		Make("SplashPanel").AddComponent<GameSplashScreen>();
		GameObject canvas = Make("MenuCanvas");
		canvas.AddComponent<Canvas>();
		MenuCanvas menu = canvas.AddComponent<MenuCanvas>();
		CanvasGroup[] panels = new[] { "MainPanel", "SettingsPanel", "InstructionPanelEasy", "InstructionPanelMedium", "InstructionPanelHard" }
			.Select(name => { GameObject panel = Make(name, canvas); panel.AddComponent<MenuPanel>(); return panel.AddComponent<CanvasGroup>(); }).ToArray();
		menu.currentCanvas = panels[0];

		GameDataManager data = Make("GameDataManager", tag: "GameData").AddComponent<GameDataManager>();
		data.maxGoals = 5;
		data.maxMinutes = 1;

		MatchSettings settings = Make("MatchSettings", panels[1].gameObject).AddComponent<MatchSettings>();
		settings.difficultyLevelText = MakeText("DifficultyLevelText", panels[1].gameObject);
		settings.maxGoalsText = MakeText("MaxGoalsText", panels[1].gameObject);
		settings.maxMinutesText = MakeText("MaxMinutesText", panels[1].gameObject);

		Instruction instruction = Make("Instruction", canvas).AddComponent<Instruction>();
		instruction.menuCanvas = menu;
		instruction.instructionPanelEasy = panels[2];
		instruction.instructionPanelMedium = panels[3];
		instruction.instructionPanelHard = panels[4];

		GameObject sound = Make("SoundToggle", panels[0].gameObject);
		sound.AddComponent<Toggle>();
		sound.AddComponent<AudioSource>();
		sound.AddComponent<SoundToggle>();
		Make("ExitButton", panels[0].gameObject).AddComponent<ExitButton>().mainScene = panels[0];
	}

	public static void Match()
	{
		GameObject canvas = Make("MatchCanvas");
		CountdownTimer countdown = Make("CountdownTimer", canvas).AddComponent<CountdownTimer>();
		countdown.gameObject.AddComponent<Animator>().AddClip("Countdown", 3, "EndAnimator");
		countdown.gameObject.AddComponent<AudioSource>().clip = new AudioClip { name = "Whistle" };

		GameObject managerObject = Make("MatchManager");
		managerObject.AddComponent<AudioSource>();
		managerObject.AddComponent<PhotonView>();
		MatchManager manager = managerObject.AddComponent<MatchManager>();
		manager.countdownTimer = countdown;
		manager.WinClip = new AudioClip { name = "Win" };
		manager.LoseClip = new AudioClip { name = "Lose" };
		foreach (FieldInfo field in typeof(MatchManager).GetFields().Where(f => f.FieldType == typeof(GameObject)))
		{
			GameObject panel = Make(char.ToUpper(field.Name[0]) + field.Name.Substring(1), canvas);
			panel.SetActive(false);
			field.SetValue(manager, panel);
		}
		manager.LostMatchRestartButton.SetActive(true);
		manager.LostMatchRestartButton.transform.SetParent(manager.LostMatchPanel.transform);
		manager.matchTimeText = MakeText("MatchTimeText", canvas);
		manager.pauseTimeText = MakeText("PauseTimeText", manager.PausePanel);

		// Each score text stands on the panel its name speaks of.
		PointManager points = Make("PointManager").AddComponent<PointManager>();
		foreach (FieldInfo field in typeof(PointManager).GetFields().Where(f => f.FieldType == typeof(Text)))
		{
			string name = char.ToUpper(field.Name[0]) + field.Name.Substring(1);
			GameObject panel = name.Contains("WinGoal") ? manager.WinGoalPanel : name.Contains("LoseGoal") ? manager.LostGoalPanel
				: name.Contains("WinMatch") ? manager.WinMatchPanel : name.Contains("LoseMatch") ? manager.LostMatchPanel
				: name.Contains("Pause") ? manager.PausePanel : canvas;
			field.SetValue(points, MakeText(name, panel));
		}
		foreach (FoosballPlayers side in new[] { FoosballPlayers.Player1, FoosballPlayers.Player2 })
		{
			GameObject board = Make(side + "ScoreBoard", null, side == FoosballPlayers.Player1 ? -4 : 4);
			board.AddComponent<ScoreBoard>().player = side;
			for (int i = 0; i < 5; i++) Make(side + "Score" + (i + 1), board, 0, 0, i * 0.6f).AddComponent<ScoreObject>();
		}

		GameObject ball = Make("Ball", tag: "Ball");
		ball.AddComponent<Rigidbody>();
		Box(ball, 0.3f, 0.3f, 0.3f);
		ball.AddComponent<AudioSource>().clip = new AudioClip { name = "Hit" };
		manager.ball = ball.AddComponent<BallMovement>();
		Box(Make("Player1Gate", null, 0, 0, 5.1f), 3, 2, 0.4f, true).gameObject.AddComponent<FoosballGate>().playersGate = FoosballPlayers.Player1;
		Box(Make("Player2Gate", null, 0, 0, -5.1f), 3, 2, 0.4f, true).gameObject.AddComponent<FoosballGate>().playersGate = FoosballPlayers.Player2;
		Box(Make("LeftWall", null, -3.25f, 0, 0, "Wall"), 0.5f, 2, 12);
		Box(Make("RightWall", null, 3.25f, 0, 0, "Wall"), 0.5f, 2, 12);
		Box(Make("Player1EndWall", null, 0, 0, 5.5f, "Wall"), 7, 2, 0.5f);
		Box(Make("Player2EndWall", null, 0, 0, -5.5f, "Wall"), 7, 2, 0.5f);

		GameObject camera = Make("MainCamera", null, 0, 10, 0, "MainCamera");
		camera.transform.rotation = Quaternion.Euler(90, 180, 0);
		camera.AddComponent<Camera>();
		manager.cameraGoalAnimator = camera.AddComponent<CameraGoal>();
		manager.cameraGoalAnimator.startingCameraOffset = new Vector3(0, 1, -1.5f);

		GameObject scoreAnimation = Make("ScoreAnimation", canvas);
		scoreAnimation.SetActive(false);
		scoreAnimation.AddComponent<Animator>().AddClip("Player1", 2, "EndAnimator");
		scoreAnimation.GetComponent<Animator>().AddClip("Player2", 2, "EndAnimator");
		manager.scoreAnimation = scoreAnimation.AddComponent<ScoreAnimation>();
		manager.scoreAnimation.player1PointsText = MakeText("Player1PointsText", scoreAnimation);
		manager.scoreAnimation.player2PointsText = MakeText("Player2PointsText", scoreAnimation);

		manager.player1 = Player("Player1", FoosballPlayers.Player1, 4, -2);
		manager.player2 = Player("Player2", FoosballPlayers.Player2, -4, 2);
		manager.AiPlayer = Make("AiPlayer").AddComponent<AIInputManager>();
		manager.AiPlayer.Pipes = manager.player2.Pipes;
		manager.AiPlayer.player = FoosballPlayers.Player2;
		manager.AiPlayer.deltaDistanceMultiplier = 0.05f;
		manager.AiPlayer.enabled = false;
	}

	static PlayerInputManager Player(string name, FoosballPlayers side, float goalkeeperZ, float attackZ)
	{
		GameObject player = Make(name);
		player.AddComponent<FingersScript>();
		PlayerInputManager input = player.AddComponent<PlayerInputManager>();
		input.player = side;
		input.Pipes = new[] { ("Goalkeeper", goalkeeperZ), ("Attack", attackZ) }.Select(rod =>
		{
			GameObject pipe = Make(name + rod.Item1, null, 0, 1, rod.Item2);
			pipe.AddComponent<PhotonView>();
			Pipe rodPipe = pipe.AddComponent<Pipe>();
			rodPipe.moveLimit = 0.6f;
			rodPipe.player = side;
			for (int i = 0; i < 2; i++)
			{
				GameObject pawn = Make(name + rod.Item1 + "Pawn" + (i + 1), pipe, i == 0 ? -1.5f : 1.5f, -1, 0, "Pawn");
				Box(pawn, 0.3f, 1, 0.3f);
				Pawn figure = pawn.AddComponent<Pawn>();
				// The foot, at the ball's height, faces its own goal; it kicks toward the side behind it.
				figure.pawnPoint = Make("PawnPoint", pawn, 0, 0);
				figure.pawnPoint.transform.localRotation = Quaternion.Euler(0, side == FoosballPlayers.Player1 ? 0 : 180, 0);
				figure.cameraPivot = Make("CameraPivot", pawn).transform;
			}
			return rodPipe;
		}).ToArray();
		return input;
	}
}
