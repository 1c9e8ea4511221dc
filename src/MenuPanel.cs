/*
 * Centers each menu panel and hides it in Awake, so it stays invisible until MenuCanvas shows it.
 */
using UnityEngine;

public class MenuPanel : MonoBehaviour {

	void Awake ()
	{
		transform.localPosition = new Vector3 (0, 0, 0);
		
		CanvasGroup _canvas = GetComponent<CanvasGroup> ();
		if (_canvas != null)
		{
			_canvas.alpha = 0;
			_canvas.interactable = false;
			_canvas.blocksRaycasts = false;
		}
	}
}
