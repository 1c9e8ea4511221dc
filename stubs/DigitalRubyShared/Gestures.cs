// Stand-in for the Fingers gesture package (not the real one): FingersScript feeds its gestures
// from the pointer each frame, and a swipe is recognised when the pointer is released after
// moving far enough, mostly in the gesture's direction.
using System.Collections.Generic;
using UnityEngine;

namespace TeamUtility.IO { }

namespace DigitalRubyShared
{
	public enum GestureRecognizerState { Possible, Ended }

	public enum SwipeGestureRecognizerDirection { Up, Down }

	public class GestureTouch { }

	public delegate void GestureRecognizerUpdated(GestureRecognizer gesture, ICollection<GestureTouch> touches);

	public abstract class GestureRecognizer
	{
		public GestureRecognizerState State { get; protected set; }
		public event GestureRecognizerUpdated OnUpdated;
		internal abstract void Released(Vector3 moved);
		protected void Raise(GestureRecognizerState state)
		{
			State = state;
			OnUpdated?.Invoke(this, new List<GestureTouch>());
			State = GestureRecognizerState.Possible;
		}
	}

	public class SwipeGestureRecognizer : GestureRecognizer
	{
		public SwipeGestureRecognizerDirection Direction;
		/// <summary>Pixels the pointer must move in the direction.</summary>
		public float MinimumDistance = 100;

		internal override void Released(Vector3 moved)
		{
			float along = Direction == SwipeGestureRecognizerDirection.Up ? moved.y : -moved.y;
			if (along >= MinimumDistance && along > 2 * System.Math.Abs(moved.x)) Raise(GestureRecognizerState.Ended);
		}
	}

	public class FingersScript : MonoBehaviour
	{
		readonly List<GestureRecognizer> gestures = new List<GestureRecognizer>();
		bool pressed;
		Vector3 pressedAt;

		public void AddGesture(GestureRecognizer gesture) { gestures.Add(gesture); }

		void Update()
		{
			if (Input.GetMouseButton(0) && !pressed) pressedAt = Input.mousePosition;
			else if (!Input.GetMouseButton(0) && pressed)
				foreach (GestureRecognizer g in gestures.ToArray()) g.Released(Input.mousePosition - pressedAt);
			pressed = Input.GetMouseButton(0);
		}
	}
}
