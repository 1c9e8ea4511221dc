using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Plays the engine's part: loads the scenes that Scenes builds, runs frames and turns typed
/// commands (one a line) into input, button presses and inspector values.
/// </summary>
public static class Host
{
	public static void Main()
	{
		Run(Console.In);
	}

	public static void Run(TextReader input)
	{
		Engine.Reset();
		PhotonNetwork.Disconnect();
		Engine.Register("MainMenu", Scenes.MainMenu);
		Engine.Register("Match", Scenes.Match);
		Engine.LoadScene("MainMenu");
		Commands(input);
	}

	/// <summary>Carries out commands on the scene as it stands.</summary>
	public static void Commands(TextReader input)
	{
		string line;
		while (!Application.hasQuit && (line = input.ReadLine()) != null && line.Trim() != "quit")
		{
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			try
			{
				if (words.Length > 0) Command(words);
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + (e.InnerException ?? e).Message);
			}
		}
	}

	static void Command(string[] w)
	{
		string arg = w.Length > 2 ? w[2] : null;
		switch (w[0])
		{
			case "wait": Wait(Number(w[1])); break;
			case "key": Input.keysDown.Add(Enum.Parse<KeyCode>(w[1])); break;
			case "drag":
				Input.mouseButton = true;
				Input.axes["Mouse X"] = Number(w[1]);
				Input.axes["Mouse Y"] = Number(w[2]);
				Wait(Number(w[3]));
				Input.mouseButton = false;
				Input.axes.Clear();
				break;
			case "swipe":
				Input.mouseButton = true;
				Input.mousePosition = new Vector3(Screen.width / 2, Screen.height / 2, 0);
				for (int i = 0; i < 5; i++)
				{
					Engine.Frame();
					Input.mousePosition += new Vector3(0, (w[1] == "up" ? 1 : -1) * Screen.height / 25f, 0);
				}
				Input.mouseButton = false;
				Wait(Engine.frameTime);
				break;
			case "click":
				string[] call = w[1].Split('.');
				object target = FindComponent(call[0]) ?? (object)Object.FindObjectsOfType<Transform>().FirstOrDefault(t => t.name == call[0])?.gameObject;
				if (target == null) throw new ArgumentException("nothing active is named " + call[0]);
				MethodInfo method = target.GetType().GetMethods()
					.First(m => m.Name == call[1] && m.GetParameters().Length == (arg == null ? 0 : 1));
				method.Invoke(method.IsStatic ? null : target, arg == null ? null : new[] { Value(arg, method.GetParameters()[0].ParameterType) });
				break;
			case "set":
				string[] path = w[1].Split('.');
				Component component = FindComponent(path[0]);
				FieldInfo field = component.GetType().GetField(path[1], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				field.SetValue(component, Value(arg, field.FieldType));
				break;
			case "show": Show(); break;
			case "photon": Photon(w); break;
			default: Console.WriteLine("unknown command: " + w[0]); break;
		}
	}

	static void Photon(string[] w)
	{
		switch (w[1])
		{
			case "master": PhotonNetwork.JoinFullRoom(true); break;
			case "client": PhotonNetwork.JoinFullRoom(false); break;
			case "rpc": PhotonNetwork.ReceiveRpc(w[2], w.Skip(3).Select(a => int.TryParse(a, out int i) ? (object)i : a).ToArray()); break;
			case "leave": PhotonNetwork.OtherPlayerLeft(); break;
			case "lost": PhotonNetwork.Disconnect(); break;
			default: Console.WriteLine("unknown command: photon " + w[1]); break;
		}
	}

	static void Wait(float seconds)
	{
		for (int i = (int)Math.Round(seconds / Engine.frameTime); i > 0 && !Application.hasQuit; i--)
		{
			Engine.Frame();
			Input.keysDown.Clear();
		}
	}

	static float Number(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	static Component FindComponent(string typeName)
	{
		return Object.FindObjectsOfType<Component>().FirstOrDefault(c =>
		{
			for (Type t = c.GetType(); t != null; t = t.BaseType) if (t.Name == typeName) return true;
			return false;
		});
	}

	static object Value(string s, Type type)
	{
		if (type == typeof(string)) return s;
		if (type == typeof(bool)) return bool.Parse(s);
		if (type.IsEnum) return Enum.Parse(type, s);
		if (type == typeof(int)) return int.Parse(s);
		if (type == typeof(float)) return Number(s);
		GameObject go = Engine.objects.First(g => g.name == s);
		if (type == typeof(GameObject)) return go;
		return type == typeof(Transform) ? go.transform : go.GetComponent(type);
	}

	static string F(float f)
	{
		return ((float)Math.Round(f, 2) + 0f).ToString("0.##", CultureInfo.InvariantCulture);
	}

	static string F(Vector3 v)
	{
		return F(v.x) + " " + F(v.y) + " " + F(v.z);
	}

	static void Show()
	{
		Console.WriteLine("scene " + Engine.sceneName);
		foreach (GameObject go in Engine.objects.Where(g => g.activeInHierarchy))
		{
			CanvasGroup group = go.GetComponent<CanvasGroup>();
			if (go.name.Contains("Panel") && (group == null || group.alpha != 0)) Console.WriteLine("panel " + go.name);
			Text text = go.GetComponent<Text>();
			if (text != null && text.enabled) Console.WriteLine("text " + go.name + " = " + text.text);
			if (go.tag == "Ball") Console.WriteLine("ball " + F(go.transform.position));
			if (Camera.main != null && go.GetComponent<Camera>() == Camera.main)
				Console.WriteLine("camera " + F(go.transform.position) + " parent " + (go.transform.parent?.name ?? "-"));
			if (go.GetComponent<Pipe>() != null) Console.WriteLine("pipe " + go.name + " x=" + F(go.transform.position.x) + " rot=" + F(go.transform.eulerAngles.x));
		}
		Console.WriteLine("volume " + F(AudioListener.volume));
	}
}
