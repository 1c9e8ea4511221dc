/*
 * Drives one side's rods automatically from the ball position. Each physics step it picks the pawn
 * nearest the ball and slides all pipes by the scaled x gap between that pawn and the ball. In
 * physics mode it then chooses to kick, open the pipes or return them to start, based on distance,
 * angle and which side of the pawn the ball is on. Pipes, movement and the shared xDelta and
 * deltaDistanceMultiplier come from InputManager. Awake must find the object tagged "Ball" and
 * collect the pawns before FixedUpdate runs.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AIInputManager : InputManager {
  Pawn[] _pawns;
  Transform _ball;
  public enum AiState {
      Idle,
      PrepareFront,
      PrepareBack,
      FrontKick,
      BackKick
  }

  private void Awake() {
        _ball = GameObject.FindGameObjectWithTag("Ball").transform;
        SetPawnsFromPipes();
  }

  private void Start() {
    LoadGameData();
  }

  private void LoadGameData() {
    GameDataManager gameData = FindObjectOfType<GameDataManager>();
    if (gameData == null) {
      Debug.LogError("No game data: using basic settings");
      return;
    }

    if (!MatchManager.instance.IsMultiplayer()) {
      // Difficulty raises the tracking gain only in single-player: level 2 adds 0.02, turning a
      // multiplier of 1 into 1.02.
      deltaDistanceMultiplier += (int)gameData.difficultyLevel * 0.01f;
    }
  }

  Pawn closest;
  private void FixedUpdate() {
        // Runs first so that closest is assigned before the checks below read it.
        FallowBall();

        if (MatchManager.instance.PhysicMode) {

            float distance = Vector3.Distance(closest.pawnPoint.transform.position, _ball.position);
            // Measured from the pawn point's reversed forward axis toward the ball; under 40
            // degrees counts as kickable.
            float angle = Vector3.Angle((closest.pawnPoint.transform.forward * -1), _ball.position - closest.pawnPoint.transform.position);

            if (IsInKickRange(distance, angle)) {
                KickBall();
            } else {
                // A ball more than 0.3 away and not ahead in z opens the pipes, but only when the
                // pawn's x tilt is between 290 and 360 or between 0 and 40 degrees. Otherwise, a
                // ball ahead, or one within 0.3 but behind, sends the pipes back to start.
                if (distance > 0.3f && _ball.position.z <= closest.pawnPoint.transform.position.z
                    && (closest.transform.rotation.eulerAngles.x >= 290 || closest.transform.rotation.eulerAngles.x <= 40)) {
                    OpenPatch();
                } else if ((_ball.position.z >= closest.pawnPoint.transform.position.z || (distance <= 0.3f && _ball.position.z <= closest.pawnPoint.transform.position.z))) {
                    ReturnToNormal();
                }
            }
        
        }
    }

    private bool IsInKickRange(float distance, float angle) {
        return distance <= 0.7f && angle < 40 && _ball.position.z >= closest.pawnPoint.transform.position.z;
    }

    private void ReturnToNormal() {
        for (int i = 0; i < Pipes.Length; i++) {
            Pipes[i].RotateToStartPosition();
        }
    }

    private void OpenPatch() {
        for (int i = 0; i < Pipes.Length; i++) {
            Pipes[i].OpenPatch();
        }
    }

    private void KickBall() {
        for(int i = 0; i < Pipes.Length; i++) {
            Pipes[i].PlayPhysicKickAnimation();
        }
    }

    bool CanKickBall() {
      return Vector3.Distance(closest.transform.position, _ball.position) <= 0.5f;
    }

    private void SetPawnsFromPipes() {
    List<Pawn> pawns = new List<Pawn>();
    for (int i = 0; i < Pipes.Length; i++) {
      pawns.AddRange(Pipes[i].gameObject.GetComponentsInChildren<Pawn>().ToList());
    }
    _pawns = pawns.ToArray();
  }

  private void FallowBall() {
    closest = FindClosestPawn();
    CalculateDistance();
    MovePipes(xDelta * deltaDistanceMultiplier);
  }

  private void CalculateDistance() {
    xDelta = _ball.position.x - closest.transform.position.x;
    Debug.DrawLine(closest.pawnPoint.transform.position, _ball.position, Color.yellow);
  }

  private Pawn FindClosestPawn() {
    float distance = Vector3.Distance(_pawns[0].pawnPoint.transform.position, _ball.position);
    Pawn closest = _pawns[0];

    // Ties keep the earlier pawn; an empty _pawns array throws at index 0 above.
    for (int i = 0; i < _pawns.Length; i++) {

      float tempDistance = Vector3.Distance(_pawns[i].pawnPoint.transform.position, _ball.position);

      if (distance > tempDistance) {
        distance = tempDistance;
        closest = _pawns[i];
      }
    }

    return closest;
  }
}
