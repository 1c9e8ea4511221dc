/*
 * Quits the application on Escape, but only while the assigned main panel is fully visible.
 */
using UnityEngine;

public class ExitButton : MonoBehaviour {

	public CanvasGroup mainScene;

	void Update ()
	{
		if (Input.GetKeyDown(KeyCode.Escape) && mainScene != null && mainScene.alpha == 1)
		{
			ExitGame();
		}
	}

	public void ExitGame ()
	{
		Debug.Log ("Exiting APP");
		Application.Quit();
	}
}
