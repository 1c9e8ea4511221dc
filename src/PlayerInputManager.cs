/*
 * Turns drag input into pipe movement for the local player's side; outside physics mode it also
 * registers up and down swipes that fire a strong shot. Every frame while the match is started, it
 * reads the mouse axes or the first touch's delta. In physics mode the vertical delta also rotates
 * the pipes.
 */
using UnityEngine;
using System.Collections;
using TeamUtility.IO;
using DigitalRubyShared;
using System.Collections.Generic;

public class PlayerInputManager : InputManager 
{

	private SwipeGestureRecognizer swipeGestureUp;
	private SwipeGestureRecognizer swipeGestureDown;

	public bool singlePipeControl;
	public void CreateSwipeGesture()
	{
		// In physics mode no swipe gestures are registered; vertical drags rotate the pipes
		// instead.
		if (MatchManager.instance.PhysicMode)
		{
			return;
		}
		//register gesture for strong ball shot
		swipeGestureUp = new SwipeGestureRecognizer();
		swipeGestureUp.Direction = SwipeGestureRecognizerDirection.Up;
		swipeGestureUp.OnUpdated += SwipeGestureCallback;
		GetComponent<FingersScript>().AddGesture(swipeGestureUp);
		
		swipeGestureDown = new SwipeGestureRecognizer();
		swipeGestureDown.Direction = SwipeGestureRecognizerDirection.Down;
		swipeGestureDown.OnUpdated += SwipeGestureCallback;
		GetComponent<FingersScript>().AddGesture(swipeGestureDown);
	}
	private void SwipeGestureCallback(GestureRecognizer gesture, ICollection<GestureTouch> touches)
	{
		// Only a finished swipe fires, so each swipe gives a single shot.
		if (gesture.State == GestureRecognizerState.Ended)
		{
			this.StrongShot();
		}
	}

	void Update () {
		if (MatchManager.isMatchStarted)
		{
			// singlePipeControl turns off all drag handling below.
			if (this.singlePipeControl)
			{
				return;
			}

			if (MatchManager.instance.PhysicMode)
			{
				if (Input.GetMouseButton(0))
				{
					xDelta = Input.GetAxis ("Mouse X");
					yDelta = Input.GetAxis("Mouse Y");

					if (Input.touchCount > 0)
					{
						// Touch overrides the mouse axis; example: 100 px on a 1000 px wide screen
						// at 0.02 s per frame gives 0.002.
						xDelta = (Input.GetTouch(0).deltaPosition.x/ Screen.width) * Time.deltaTime; 
						// Unlike x, the touch y delta stays in raw pixels.
						yDelta = Input.GetTouch(0).deltaPosition.y;
					}
					
					MovePipes (xDelta*deltaDistanceMultiplier);
					RotatePipes (yDelta*deltaRotationMultiplier);
				}
			}
			else
			{
				if (Input.GetMouseButton(0))
				{
					xDelta = Input.GetAxis ("Mouse X");

					if (Input.touchCount > 0)
					{
						xDelta = (Input.GetTouch(0).deltaPosition.x/ Screen.width) * Time.deltaTime; 
					}


					MovePipes (xDelta*deltaDistanceMultiplier);
				}
			}


		}
	}
}
