using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the host on typed commands; the scene it leaves stays loaded for inspection.</summary>
static class Play
{
	public const string StartMatch = "wait 0.1\nclick Instruction.LoadLevel Match\nwait 3.1";

	public static string Run(params string[] lines) { return Capture(Host.Run, lines); }

	/// <summary>Goes on from the scene the last run left.</summary>
	public static string Then(params string[] lines) { return Capture(Host.Commands, lines); }

	public static string Capture(Action<TextReader> host, params string[] lines)
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try { host(new StringReader(string.Join("\n", lines))); }
		finally { Console.SetOut(console); }
		return output.ToString();
	}

	public static T Find<T>() where T : Object { return Object.FindObjectOfType<T>(); }

	public static GameObject Named(string name) { return Engine.objects.First(g => g.name == name); }

	public static bool Shows(string output, string line) { return output.Split('\n').Select(l => l.Trim()).Contains(line); }

	/// <summary>Sends the ball from where it is toward a point, as a kick would, and plays on.</summary>
	public static string Shoot(Vector3 from, Vector3 to, float seconds, float speed = 5)
	{
		BallMovement ball = Find<BallMovement>();
		ball.transform.position = from;
		ball.GetComponent<Rigidbody>().isKinematic = false;
		ball.ShootBall(to, speed);
		return Then("wait " + seconds);
	}
}
