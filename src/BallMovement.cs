/*
 * Owns the ball's rigidbody. It records the scene pose in Awake, resets to it and launches the
 * ball with a random yaw at each start or restart, applies kicks as direct velocity changes and
 * remembers which pawn kicked last. Hits on walls or pawns play a randomly pitched sound only
 * while a match is being played.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(Rigidbody))]
public class BallMovement : MonoBehaviour {

    private Rigidbody ballRigidbody;

    [SerializeField] private Vector3 StartingPosition;
    [SerializeField] private Quaternion StartingRotation;

    Pawn lastKickPawn;

    AudioSource audioSource;

    private void Awake() {
        audioSource = gameObject.GetComponent<AudioSource>();

        ballRigidbody = GetComponent<Rigidbody>();
        ballRigidbody.maxAngularVelocity = 110;
        StartingRotation = transform.rotation;
        StartingPosition = transform.position;
    }

    public void StartBall() {
        SetStartingPosition();
        // Rotation comes after the reset so the launch, aimed one unit along forward, follows the
        // random yaw.
        RotateStartingBall();
        ballRigidbody.isKinematic = false;
        ShootBall(transform.position + transform.forward, 5);
    }
    #region SetStartingBallSettings
    public void SetStartingPosition() {
        transform.position = StartingPosition;
        transform.rotation = StartingRotation;
        ballRigidbody.velocity = Vector3.zero;
        ballRigidbody.angularVelocity = Vector3.zero;
        ballRigidbody.isKinematic = true;
    }
    private void RotateStartingBall() {
        // The integer overload excludes 15, so values run from -15 to 14, and the loop rejects -5
        // to 5, leaving a yaw of -15 to -6 or 6 to 14 degrees.
        float value = Random.Range(-15, 15);
        while (value >= -5 && value <= 5) { value = Random.Range(-15, 15); }
        transform.Rotate(0, value, 0);
    }
    #endregion

    public void ShootBall(Vector3 targetPosition, float force, Pawn lastPawn=null) {
        // Clearing velocity first makes the new velocity exactly force along the normalized
        // direction, independent of mass; spin is kept.
        ballRigidbody.velocity = Vector3.zero;
        ballRigidbody.AddForce((targetPosition - transform.position).normalized * force, ForceMode.VelocityChange);
        lastKickPawn = lastPawn;
    }

    public void RestartBall() {
        StartBall();
    }

    public void StartRestartingBall() {
        RestartBall();
    }

    public Pawn GetLastKickPawn() {
        return lastKickPawn;
    }

    public void StartRestartingBallWithDelay(float delayTime) {
        // Invoke looks the method up by name, so renaming StartRestartingBall silently breaks
        // delayed restarts.
        Invoke("StartRestartingBall", delayTime);
    }

    public void StopBall() {
        ballRigidbody.isKinematic = true;
        ballRigidbody.velocity = Vector3.zero;
        ballRigidbody.angularVelocity = Vector3.zero;
    }

    private void OnCollisionEnter(Collision collision) {
        if (collision.gameObject.tag == "Wall" || collision.gameObject.tag == "Pawn") {
            if (MatchManager.isMatchPlayed) {
                audioSource.pitch = Random.Range(0.8f, 1.2f);
                audioSource.Play();
            }
        }
    }

    private void OnTriggerEnter(Collider other) {
        if (other.gameObject.tag == "Pawn") {
            if (MatchManager.isMatchPlayed) {
                audioSource.pitch = Random.Range(0.8f, 1.2f);
                audioSource.Play();
            }
        }
    }

    public void SetLastKickPawn(Pawn pawn) {
        lastKickPawn = pawn;
    }
}
