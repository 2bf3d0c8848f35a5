// The host program: the engine player's part. It registers the scene table, loads the first scene, runs the frames
// paced in real time and carries out the commands typed on standard input, one a line (README, "Run"). It stops on
// quit, when the game quits, or at the end of the input.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Text;
using System.Threading;
using UnityEngine;

public static class Program
{
	// A frame never advances the game by more than this, however long the machine took.
	const double MaxFrameSeconds = 0.1;

	// While the application is in the background (pause on), the player runs no frames.
	static bool paused;

	public static int Main()
	{
		SceneTable.Register();
		Application.LoadLevel(SceneTable.FirstScene);

		BlockingCollection<string> lines = new BlockingCollection<string>();
		Thread reader = new Thread(() =>
		{
			string line;
			while ((line = Console.ReadLine()) != null) lines.Add(line);
			lines.CompleteAdding();
		});
		reader.IsBackground = true;
		reader.Start();

		Stopwatch clock = Stopwatch.StartNew();
		double lastFrame = 0, waitUntil = 0;
		while (!Player.QuitRequested)
		{
			double now = clock.Elapsed.TotalSeconds;
			if (!paused) Player.Frame((float)Math.Min(now - lastFrame, MaxFrameSeconds));
			lastFrame = now;

			string command;
			if (now >= waitUntil && lines.TryTake(out command)) waitUntil = now + Run(command.Trim());
			else if (now >= waitUntil && lines.IsCompleted) break;

			double frameLength = 1.0 / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30);
			double rest = lastFrame + frameLength - clock.Elapsed.TotalSeconds;
			if (rest > 0) Thread.Sleep(TimeSpan.FromSeconds(rest));
		}
		return 0;
	}

	/// <summary>Carries out one command; returns the seconds of frames to run before the next one.</summary>
	static double Run(string command)
	{
		string[] words = command.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return 0;
		switch (words[0])
		{
			case "wait":
				double seconds;
				if (words.Length == 2 && double.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) return seconds;
				break;
			case "screen":
				Console.Write(ScreenText());
				return 0;
			case "tree":
				StringBuilder tree = new StringBuilder();
				foreach (GameObject root in Player.RootObjects) Tree(root, "", tree);
				Console.Write(tree);
				return 0;
			case "click":
				if (words.Length == 2) { Click(words[1]); return 0; }
				break;
			case "send":
				if (words.Length == 3 || words.Length == 4) { Send(words[1], words[2], words.Length == 4 ? words[3] : null); return 0; }
				break;
			case "key":
				KeyCode key;
				if (words.Length == 2 && Enum.TryParse(words[1], true, out key))
				{
					if (UICamera.IsBlockingInput()) Console.WriteLine("input is blocked");
					else Player.PressKey(key);
					return 0;
				}
				break;
			case "type":
				if (words.Length >= 3) { TypeText(words[1], string.Join(" ", words, 2, words.Length - 2)); return 0; }
				break;
			case "shake":
				Shake();
				return 0;
			case "swipe":
				int way = words.Length == 2 ? Array.IndexOf(new[] { "left", "right", "up", "down" }, words[1]) : -1;
				if (way >= 0) { Swipe(new[] { -Vector2.right, Vector2.right, Vector2.up, -Vector2.up }[way]); return 0; }
				break;
			case "pause":
				if (words.Length == 2 && (words[1] == "on" || words[1] == "off"))
				{
					paused = words[1] == "on";
					Player.Pause(paused);
					return 0;
				}
				break;
			case "quit":
				Application.Quit();
				return 0;
		}
		Console.WriteLine("commands: wait S | screen | tree | click NAME | send NAME METHOD [ARG] | type NAME TEXT | shake | swipe left|right|up|down | pause on|off | key escape | quit");
		return 0;
	}

	/// <summary>The scenes on screen and the text of every active UILabel: the renderer's stand-in.</summary>
	public static string ScreenText()
	{
		StringBuilder text = new StringBuilder();
		text.Append("scenes:");
		foreach (GameObject root in Player.RootObjects)
			if (root.activeInHierarchy && SceneTable.Scenes.ContainsKey(root.name)) text.Append(' ').Append(root.name);
		text.AppendLine();
		foreach (GameObject root in Player.RootObjects)
			foreach (UILabel label in root.GetComponentsInChildren<UILabel>())
				if (label.enabled) text.Append("  ").Append(label.name).Append(": ").AppendLine(label.text);
		return text.ToString();
	}

	/// <summary>An active object, its scripts and, once it has moved from its parent, where it stands; then its children.</summary>
	static void Tree(GameObject go, string indent, StringBuilder into)
	{
		if (!go.activeInHierarchy) return;
		into.Append(indent).Append(go.name);
		string separator = " [";
		foreach (Component c in go.GetComponents<Component>())
		{
			if (c is Transform) continue;
			into.Append(separator).Append(c.GetType().Name);
			separator = ", ";
		}
		into.Append(separator == ", " ? "]" : "");
		if (go.transform.localPosition != Vector3.zero) into.Append(" at ").Append(go.transform.position);
		into.AppendLine();
		foreach (Transform child in go.transform) Tree(child.gameObject, indent + "  ", into);
	}

	/// <summary>Gives the named object NGUI's press, and a frame later its release and click, as a tap on it would.</summary>
	static void Click(string name)
	{
		GameObject target = Find(name);
		if (target == null) return;
		if (UICamera.IsBlockingInput()) { Console.WriteLine("input is blocked"); return; }
		target.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		Player.Frame(1f / 30f);
		target.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>Sends a message by name to the named object, as a button wired to it would.</summary>
	static void Send(string name, string method, string argument)
	{
		GameObject target = Find(name);
		if (target == null) return;
		if (argument == null) target.SendMessage(method, SendMessageOptions.RequireReceiver);
		else target.SendMessage(method, argument, SendMessageOptions.RequireReceiver);
	}

	/// <summary>Types the text into the named input field, picks it in the named popup list, or sets the named slider
	/// to the number (0 to 1).</summary>
	static void TypeText(string name, string text)
	{
		GameObject target = Find(name);
		if (target == null) return;
		UIInput input = target.GetComponent<UIInput>();
		UIPopupList list = target.GetComponent<UIPopupList>();
		UISlider slider = target.GetComponent<UISlider>();
		float number;
		if (input != null) input.value = text;
		else if (list != null && list.items.Contains(text)) list.value = text;
		else if (slider != null && float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number)) slider.value = number;
		else Console.WriteLine(list != null ? "choices: " + string.Join(", ", list.items) : name + " takes no text");
	}

	/// <summary>Jolts the device for one fixed step (as its accelerometer reports it), then lets it rest as before.</summary>
	static void Shake()
	{
		Vector3 rest = Player.Acceleration;
		Player.Acceleration = rest + new Vector3(3f, 0f, 0f);
		Player.Frame(Time.fixedDeltaTime);
		Player.Acceleration = rest;
	}

	/// <summary>A finger touches the middle of the screen, travels a third of the screen's height that way, a frame a
	/// step, and is lifted: the touches that the engine reports for a swipe.</summary>
	static void Swipe(Vector2 direction)
	{
		Vector2 start = new Vector2(Screen.width, Screen.height) * 0.5f;
		TouchPhase[] phases = { TouchPhase.Began, TouchPhase.Moved, TouchPhase.Ended };
		for (int step = 0; step < phases.Length; step++)
		{
			Player.Touches = new[] { new Touch { phase = phases[step], position = start + direction * (Screen.height / 6f * step) } };
			Player.Frame(1f / 30f);
		}
		Player.Touches = null;
	}

	/// <summary>The active object of that name; of several (popups stacked on each other), the last made, which is on top.</summary>
	static GameObject Find(string name)
	{
		GameObject found = name.Contains("/") ? GameObject.Find(name) : null;
		foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
			if (t.name == name) found = t.gameObject;
		if (found == null) Console.WriteLine("no active object named " + name);
		return found;
	}
}
