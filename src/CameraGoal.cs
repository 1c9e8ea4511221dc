/*
 * Moves the main camera for goal scenes. ZoomIn and StartCameraGoalMove parent the camera to a
 * target once the current frame ends, ease it toward cameraOffset over zoomInTime and then run the
 * stored callback; ZoomIn also spins the target afterwards. ReturnCamera stops those coroutines,
 * unparents the camera and brings it back over half of zoomInTime to the pose saved by
 * SetCameraStartPosition or RestartStartValues. Each entry point resets the shared time field and
 * replaces the EndCameraHangle callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraGoal : MonoBehaviour {
	public Vector3 startingCameraOffset;
	private Vector3 cameraOffset;
	private Transform mainCamera;
	private Transform Target;

	private AfterAnim EndCameraHangle;

	private Vector3 startPosition;
	private Quaternion startRotation;
	private float time;

	public float zoomInTime = 1.5f;
	public float rotatePerSecond = 90;
	public float facingToTargetSpeed = 1;
	public float movingToTargetSpeed = 0.5f;

	// Use this for initialization
	void Start () {
		mainCamera = Camera.main.transform;
		SetCameraStartPosition();
		cameraOffset = startingCameraOffset;
  }

	public void SetCameraStartPosition() {
		startPosition = mainCamera.position;
		startRotation = mainCamera.rotation;
	}

	public void ZoomIn(Transform newTarget, Pawn pawn, AfterAnim endZoom) {
		SetZoomInValues(newTarget, pawn, endZoom);
		StartCoroutine(AnimateZoomIn());
  }
  
	IEnumerator AnimateZoomIn() {
		yield return new WaitForEndOfFrame();
		mainCamera.SetParent(Target);

		Quaternion startZoomInRotation = mainCamera.rotation;
		Vector3 startZoomInPosition = mainCamera.localPosition;

		while(time < zoomInTime) {
			time += Time.deltaTime;
			Quaternion targetRotation = Quaternion.LookRotation(Target.transform.position - mainCamera.position);
			// Interpolation uses fixed start values and time / zoomInTime, so the move finishes in
			// exactly zoomInTime seconds.
			mainCamera.rotation = Quaternion.Lerp(startZoomInRotation, targetRotation, time / zoomInTime);
			mainCamera.localPosition = Vector3.Lerp(startZoomInPosition, cameraOffset, time / zoomInTime);
			yield return new WaitForEndOfFrame();
		}

		EndCameraHangle();
		StartRotateCamera();
  }

	void StartRotateCamera() {
		StartCoroutine(RotateCamera());
  }

	IEnumerator RotateCamera() {
		// Spins forever; only StopAllCoroutines in ReturnCamera ends it.
		while(true) {
			Target.Rotate(0, rotatePerSecond * Time.deltaTime, 0);
			yield return new WaitForEndOfFrame();
		}
  }

	private void SetZoomInValues(Transform newTarget, Pawn pawn, AfterAnim endZoomIn) {
		Target = newTarget;
		EndCameraHangle = endZoomIn;
		time = 0;
  }

	public void StartCameraGoalMove(Transform newTarget, FoosballGate Gate, AfterAnim endCamera) {
		// Mirrors the gate-to-target x gap: gate x 2 and target x 0.5 give 1.5, which is negated
		// to -1.5 and then flipped back to 1.5 for Player1's gate. The y offset keeps its previous
		// value.
		cameraOffset.x = -(Gate.transform.position - newTarget.position).x * (Gate.playersGate == FoosballPlayers.Player1 ? -1 : 1);
		cameraOffset.z = startingCameraOffset.z;
		SetStartValues(newTarget, endCamera);
    StartCoroutine(AnimateCamera());
  }

	private void SetStartValues(Transform newTarget, AfterAnim endCamera) {
		MatchManager.isGoalAnimationPlaying = true;
		MatchManager.isCountdownStarted = false;
		MatchManager.isMatchPlayed = false;
		Target = newTarget;
		EndCameraHangle = endCamera;
		time = 0;
  }

	IEnumerator AnimateCamera() {
		yield return new WaitForEndOfFrame();
		mainCamera.SetParent(Target);

		while (time < zoomInTime) {
			time += Time.deltaTime;
			Quaternion targetRotation = Quaternion.LookRotation(Target.transform.position - mainCamera.position);
			// Slerp from the current value by speed times deltaTime eases toward the target with
			// no fixed arrival time; the loop still ends after zoomInTime.
			mainCamera.rotation = Quaternion.Slerp(mainCamera.rotation, targetRotation, facingToTargetSpeed * Time.deltaTime);
			mainCamera.localPosition = Vector3.Slerp(mainCamera.localPosition, cameraOffset, movingToTargetSpeed * Time.deltaTime);
			yield return new WaitForEndOfFrame();
		}
		EndCameraHangle();
  }

	public void ReturnCamera(AfterAnim endZoomOut) {
		StopAllCoroutines();
		ZoomOut(endZoomOut);
		StartCoroutine(ReturnCameraToStartPosition());
  }

  private void SetEndValues() {
		MatchManager.isGoalAnimationPlaying = false;
		mainCamera.SetParent(null);
		// Undoes the spin left on the target by RotateCamera.
		Target.localRotation = Quaternion.identity;
		time = 0;
	}

	public void ZoomOut(AfterAnim endZoomOut) {
		SetEndValues();
		EndCameraHangle = endZoomOut;
  }

	IEnumerator ReturnCameraToStartPosition() {
		Quaternion startZoomInRotation = mainCamera.rotation;
		Vector3 startZoomInPosition = mainCamera.localPosition;

		// With the default zoomInTime of 1.5, the return takes 0.75 seconds.
		while (time < zoomInTime / 2f) {
			time += Time.deltaTime;
			mainCamera.rotation = Quaternion.Lerp(startZoomInRotation, startRotation, time / (zoomInTime / 2));
			mainCamera.position = Vector3.Lerp(startZoomInPosition, startPosition, time / (zoomInTime / 2));
			yield return null;
		}
		EndCameraGoalMove();
	}

	private void EndCameraGoalMove() {
		// Snaps to the exact saved pose after the last interpolated frame.
		mainCamera.rotation = startRotation;
		mainCamera.position = startPosition;

		EndCameraHangle();
  }

	public void RestartStartValues() {
		startPosition = mainCamera.position;
		startRotation = mainCamera.rotation;
	}
}
