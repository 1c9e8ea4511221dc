using UnityEngine;

/// <summary>
/// A score marker: moves to its scored place when its point is won and back on restart.
/// </summary>
public class ScoreObject : MonoBehaviour
{
	// Where the marker stands once scored, relative to its start.
	public Vector3 scoredOffset = new Vector3 (0, 0, 0.5f);

	private Vector3 startPosition;

	void Awake ()
	{
		startPosition = transform.localPosition;
	}

	public void StartMovePoint ()
	{
		transform.localPosition = startPosition + scoredOffset;
	}

	public void RestartPosition ()
	{
		transform.localPosition = startPosition;
	}
}
