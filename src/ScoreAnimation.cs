using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the score and plays the animator state named after the side that scored; the clip's end
/// event hides it again.
/// </summary>
public class ScoreAnimation : MonoBehaviour
{
	public Text player1PointsText;
	public Text player2PointsText;

	public void PlayScoreAnimation (int player1Points, int player2Points, FoosballPlayers player)
	{
		gameObject.SetActive (true);
		player1PointsText.text = player1Points.ToString ();
		player2PointsText.text = player2Points.ToString ();
		GetComponent<Animator> ().Play (player.ToString ());
	}

	public void EndAnimator ()
	{
		gameObject.SetActive (false);
	}
}
