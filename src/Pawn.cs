using UnityEngine;

/// <summary>
/// A player figure on a rod. Without physics mode it is a trigger that shoots the ball at the other
/// side's goal; in physics mode it is solid and only marks itself as the last pawn to touch the ball.
/// </summary>
public class Pawn : MonoBehaviour
{
	public GameObject pawnPoint;
	public Transform cameraPivot;
	public float shotForce = 6f;
	public float strongShotForce = 12f;

	private Pipe pipe;

	void Start ()
	{
		pipe = transform.parent.GetComponent<Pipe> ();
		GetComponent<Collider> ().isTrigger = !MatchManager.instance.PhysicMode;
	}

	public Transform GetCameraPivot ()
	{
		return cameraPivot;
	}

	private void OnTriggerEnter (Collider other)
	{
		if (other.tag == "Ball")
		{
			// The goal aimed at is the one that does not belong to this pawn's side.
			foreach (FoosballGate gate in FindObjectsOfType<FoosballGate> ())
			{
				if (gate.playersGate != pipe.player)
				{
					other.GetComponent<BallMovement> ().ShootBall (gate.transform.position, pipe.IsStrongShot () ? strongShotForce : shotForce, this);
				}
			}
		}
	}

	private void OnCollisionEnter (Collision collision)
	{
		if (collision.gameObject.tag == "Ball")
		{
			collision.gameObject.GetComponent<BallMovement> ().SetLastKickPawn (this);
		}
	}
}
