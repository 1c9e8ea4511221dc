/*
 * Centers the object while the engine splash screen shows, waits splashTime seconds, then
 * deactivates itself.
 */
using UnityEngine;
using System.Collections;

public class GameSplashScreen : MonoBehaviour 
{
	private bool SplashScreen;
	public float splashTime = 3f;

	IEnumerator Start()
	{
		if (Application.isShowingSplashScreen)
		{
			transform.localPosition = new Vector3 (0, 0, 0);
		}
		
		yield return new WaitForSeconds(splashTime);
		
		gameObject.SetActive(false);
	}
}
