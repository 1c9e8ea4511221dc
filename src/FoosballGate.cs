/*
 * Reports a goal against this gate's player when the ball enters its trigger during play.
 */
using UnityEngine;

public class FoosballGate : MonoBehaviour {
	public FoosballPlayers playersGate;

	private void OnTriggerEnter(Collider other) {
		if(other.tag == "Ball") {
			if (MatchManager.isMatchPlayed) {
				MatchManager.instance.Goal(playersGate);
			}
		}
	}
}
