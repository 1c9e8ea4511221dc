using UnityEngine;

/// <summary>
/// A rod: slides sideways within its table limits and turns about its own axis. Its pawns are its
/// children and shoot at the other side's goal.
/// </summary>
[RequireComponent(typeof(PhotonView))]
public class Pipe : MonoBehaviour
{
	public FoosballPlayers player;
	// How far the rod may slide either side of its start.
	public float moveLimit = 1f;
	// Above 40 and below 290 degrees, outside the AI's upright range, so the ball passes under.
	public float openPatchAngle = 80f;
	public float kickAngle = -60f;
	public float kickTime = 0.2f;

	private Vector3 startPosition;
	private Quaternion startRotation;
	private float strongShotDuration;
	private float strongShotTimeLeft;
	private bool kicking;

	void Awake ()
	{
		startPosition = transform.localPosition;
		startRotation = transform.localRotation;
	}

	void Update ()
	{
		strongShotTimeLeft -= Time.deltaTime;
	}

	public bool IsStrongShot ()
	{
		return strongShotTimeLeft > 0;
	}

	public void MovePipe (float delta)
	{
		Vector3 position = transform.localPosition;
		position.x = System.Math.Clamp (position.x + delta, startPosition.x - moveLimit, startPosition.x + moveLimit);
		transform.localPosition = position;
	}

	public void RotatePipe (float delta)
	{
		transform.Rotate (delta, 0, 0);
	}

	public void SetPlayerType (FoosballPlayers playerType)
	{
		player = playerType;
	}

	public void SetStrongShotDuration (float duration)
	{
		strongShotDuration = duration;
	}

	public void StartStrongShoot (float duration)
	{
		SetStrongShotDuration (duration);
		strongShotTimeLeft = strongShotDuration;
	}

	public void RotateToStartPosition ()
	{
		transform.localRotation = startRotation;
	}

	public void OpenPatch ()
	{
		transform.localRotation = startRotation * Quaternion.Euler (openPatchAngle, 0, 0);
	}

	public void PlayPhysicKickAnimation ()
	{
		// Swings forward, then back after kickTime; a kick already under way is not restarted.
		if (kicking)
		{
			return;
		}
		kicking = true;
		transform.localRotation = startRotation * Quaternion.Euler (kickAngle, 0, 0);
		Invoke ("EndKick", kickTime);
	}

	void EndKick ()
	{
		kicking = false;
		RotateToStartPosition ();
	}
}
