using UnityEngine;

/// <summary>
/// A side's score board: hands its child score markers to PointManager. Runs in Start, after
/// PointManager.Awake has set the instance.
/// </summary>
public class ScoreBoard : MonoBehaviour
{
	public FoosballPlayers player;

	void Start ()
	{
		ScoreObject[] markers = gameObject.GetComponentsInChildren<ScoreObject> ();
		if (player == FoosballPlayers.Player1)
		{
			PointManager.SetPlayer1ScoreObjects (markers);
		}
		else
		{
			PointManager.SetPlayer2ScoreObjects (markers);
		}
	}
}
