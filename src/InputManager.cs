/*
 * Base for objects that drive a player's pipes. Start hands each pipe its player and strong-shot
 * duration. Subclasses fill xDelta and yDelta and call the move, rotate and strong-shot helpers,
 * which forward to every pipe.
 */
using Photon;
using UnityEngine;

public class InputManager : MonoBehaviour {

    public Pipe[] Pipes;
    public FoosballPlayers player;

    public float strongShotDuration = 1;
    public float deltaDistanceMultiplier = 1;
    public float deltaRotationMultiplier = 1;

    protected float xDelta = 0;
    protected float yDelta = 0;

    // Use this for initialization
    void Start()
    {
      for (int i = 0; i < Pipes.Length; i++) {
        Pipes[i].SetPlayerType(player);
        Pipes[i].SetStrongShotDuration(strongShotDuration);
      }
  }

  #region RotateMethods
  protected void MovePipes(float moveDelta) {
    for (int i = 0; i < Pipes.Length; i++) {
      Pipes[i].MovePipe(moveDelta);
    }
  }

  protected void RotatePipes(float delta) {
        for (int i = 0; i < Pipes.Length; i++) {
          // Scaling by timeScale stops rotation while the game is paused at a scale of 0.
          Pipes[i].RotatePipe(delta * Time.timeScale);
        }
  }
    #endregion

  protected void StrongShot() {
        if (MatchManager.isGoalAnimationPlaying || !MatchManager.isMatchPlayed) {
            return;
        }

    for (int i = 0; i < Pipes.Length; i++) {
      Pipes[i].StartStrongShoot(strongShotDuration);
    }
  }
}
