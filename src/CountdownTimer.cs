/*
 * Plays the "Countdown" animator state on this object. When EndAnimator is called, it plays a
 * sound and runs the callback given to StartCountdown, which stays stored for later calls.
 */
using UnityEngine;

public class CountdownTimer : MonoBehaviour {

  AfterAnim _countdownEvent;
  Animator animator;

	AudioSource audioSource;

	// Use this for initialization
	void Awake () {
    animator = GetComponent<Animator>();
		audioSource = gameObject.GetComponent<AudioSource>();
  }

  public void StartCountdown(AfterAnim countdownEvent) {
    _countdownEvent = countdownEvent;
    gameObject.SetActive(true);
    animator.Play("Countdown");
  }

  public void EndAnimator() {
    if (_countdownEvent != null) {
			audioSource.Play();
			_countdownEvent();
		}
  }
}
