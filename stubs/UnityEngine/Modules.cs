// Stand-in for the engine's modules that the game uses (not the real engine): time, input set by
// the host, screen, application, logs, printed sounds, animator clips, rigidbodies, box colliders,
// cameras and canvas groups.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime { get { return Engine.frameTime * timeScale; } }
	}

	public enum KeyCode { None, Escape }

	public struct Touch
	{
		public Vector2 deltaPosition;
	}

	public static class Input
	{
		public static bool mouseButton;
		public static Vector3 mousePosition;
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		/// <summary>
		/// Always 0 in this stub, and GetTouch throws for any index; Unity counts the touches
		/// currently on the screen.
		/// </summary>
		public static int touchCount { get { return 0; } }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static bool GetMouseButton(int button) { return button == 0 && mouseButton; }
		public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0; }
		public static Touch GetTouch(int index) { throw new ArgumentOutOfRangeException(nameof(index)); }
		internal static void Clear() { mouseButton = false; mousePosition = Vector3.zero; axes.Clear(); keysDown.Clear(); }
	}

	public static class Screen
	{
		/// <summary>
		/// The stub fixes the size at 1920 by 1080, while Unity reports the real screen or window
		/// size.
		/// </summary>
		public static int width { get { return 1920; } }
		public static int height { get { return 1080; } }
	}

	public static class Application
	{
		public static bool hasQuit;
		public static bool isShowingSplashScreen { get { return false; } }
		public static void Quit() { Console.WriteLine("quit"); hasQuit = true; }
		public static void LoadLevel(string name) { Engine.LoadScene(name); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine("log: " + message); }
		public static void LogError(object message) { Console.WriteLine("error: " + message); }
		/// <summary>
		/// The stub draws nothing here, while Unity draws the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public RequireComponent(Type type) { }
	}

	public class AudioClip : Object { }

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1;
		public void Play() { PlayOneShot(clip); }
		/// <summary>
		/// The stub plays no audio and only prints a line. That line holds the clip's name, or the
		/// source's own name when the clip is missing or destroyed.
		/// </summary>
		public void PlayOneShot(AudioClip sound) { Console.WriteLine("sound " + (sound ? sound.name : name)); }
	}

	public class Animator : Behaviour
	{
		readonly List<(string name, float length, string endEvent)> clips = new List<(string, float, string)>();
		(string name, float length, string endEvent) playing;
		float time;

		/// <summary>What a scene gives the animator: a clip and the message sent at its end.</summary>
		public void AddClip(string clipName, float length, string endEvent) { clips.Add((clipName, length, endEvent)); }

		public void Play(string stateName)
		{
			playing = clips.FirstOrDefault(c => c.name == stateName);
			time = 0;
		}

		internal void Advance(float delta)
		{
			if (playing.name == null || !enabled || (time += delta) < playing.length) return;
			string endEvent = playing.endEvent;
			playing = default;
			if (endEvent != null) Engine.SendMessage(gameObject, endEvent);
		}
	}

	public enum ForceMode { VelocityChange }

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public float maxAngularVelocity = 7;
		public bool isKinematic;
		public void AddForce(Vector3 force, ForceMode mode) { velocity += force; }
	}

	/// <summary>An axis-aligned box of the given size at its object's world position.</summary>
	public class Collider : Component
	{
		public Vector3 size = new Vector3(1, 1, 1);
		public bool isTrigger;
	}

	public class Collision
	{
		public GameObject gameObject;
	}

	public class Camera : Behaviour
	{
		public static Camera main
		{
			get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera"); }
		}
	}

	public class Canvas : Behaviour { }

	public class CanvasGroup : Component
	{
		public float alpha = 1;
		public bool interactable = true, blocksRaycasts = true;
	}
}
