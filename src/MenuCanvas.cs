/*
 * Keeps one CanvasGroup panel shown at a time in the menu canvas by toggling alpha, interactivity
 * and raycast blocking. The static Instance lets other scripts switch to or show child panels by
 * name. SwitchPanel hides the current panel first, while ShowPanel reveals a panel without
 * changing which panel is current.
 */
using UnityEngine;

public class MenuCanvas : MonoBehaviour 
{

	public CanvasGroup currentCanvas;
	public static Canvas canvas;
	public static MenuCanvas Instance;
	
	void Start ()
	{
		// Set in Start, so static calls made before this runs find no Instance.
		Instance = this;
		canvas = GetComponent<Canvas>();
		if (currentCanvas != null)
		{
			currentCanvas.alpha = 1;
			currentCanvas.interactable = true;
			currentCanvas.blocksRaycasts = true;
		}
	}

	public void SwitchPanel (CanvasGroup newCanvas)
	{
		HideCurrentPanel ();
		currentCanvas = newCanvas;
		currentCanvas.blocksRaycasts = true;
		currentCanvas.interactable = true;
		currentCanvas.alpha = 1;
	}

	public void HideCurrentPanel ()
	{
		if (currentCanvas != null)
		{
			currentCanvas.blocksRaycasts = false;
			currentCanvas.interactable = false;
			currentCanvas.alpha = 0;
			currentCanvas = null;
		}
	}

	public static void SwitchToPanel (string panelName)
	{
		// panelName must name a direct child or a slash path; an unknown name fails on gameObject
		// before the null check is reached.
		CanvasGroup newPanel = Instance.transform.FindChild (panelName).gameObject.GetComponent<CanvasGroup>();
		
		if (newPanel != null)
		{
			Instance.SwitchPanel (newPanel);
		}
	}

	public static void ShowPanel (string panelName)
	{
		CanvasGroup panel = Instance.transform.FindChild (panelName).gameObject.GetComponent<CanvasGroup>();
		
		if (panel == null)
		{
			return;	
		}

		panel.blocksRaycasts = true;
		panel.interactable = true;
		panel.alpha = 1;
	}

	public bool IsAnyPanelOpen()
	{
		// Unity's bool conversion is false for a null or destroyed object, so this is true only
		// while a panel is current.
		return (bool)currentCanvas;
	}
}
