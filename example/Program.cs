/*
 * Drives the game from text commands. Main installs a scene-build hook, loads the first scene,
 * then splits each input line and hands it to Command. Every command except show advances the
 * engine by whole 1/60 s frames. Show only prints the live objects and static game values.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

// Plays the game's scenes on the stand-in: reads one command a line from standard input.
public static class Program
{
	const float frame = 1 / 60f;

	public static void Main(string[] args)
	{
		// The hook is set before the first Load, so every load, the first included, is echoed and
		// then built by Scenes.
		Engine.Build = name =>
		{
			Console.WriteLine("load " + name);
			Scenes.Build(name);
		};
		Engine.Load(args.Length > 0 ? args[0] : "Title");
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null)
		{
			var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) continue;
			// A missing argument, an unparsable number, or an unknown key or phase name prints the
			// usage, and the loop goes on.
			try { Command(w); }
			catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException) { Console.WriteLine(usage); }
		}
	}

	const string usage = "commands: wait S, key NAME, button NAME, click X Y, touch PHASE X Y, show";

	// Runs one command; a missing or unreadable argument throws.
	static void Command(string[] w)
	{
		switch (w[0])
		{
			case "wait":
				// Steps frames until the summed time reaches S (wait 0.5 runs about 30 frames) and
				// stops early if the game quits.
				for (float t = 0; t < Number(w[1]) && !Engine.quit; t += frame) Engine.Frame(frame);
				break;
			case "key":
				Input.Press(Enum.Parse<KeyCode>(w[1]));
				Engine.Frame(frame);
				break;
			case "button":
			case "click":
				// click X Y is a Fire1 press at that mouse position. Either form holds the button
				// down for one frame and up for the next, two frames in all.
				var button = w[0] == "click" ? "Fire1" : w[1];
				if (w[0] == "click") Input.mousePosition = new Vector3(Number(w[1]), Number(w[2]), 0);
				Input.ButtonDown(button);
				Engine.Frame(frame);
				Input.ButtonUp(button);
				Engine.Frame(frame);
				break;
			case "touch":
				Input.AddTouch(Enum.Parse<TouchPhase>(w[1]), new Vector2(Number(w[2]), Number(w[3])));
				Engine.Frame(frame);
				break;
			case "show":
				Show();
				break;
			default:
				Console.WriteLine(usage);
				break;
		}
	}

	/// <summary>
	/// Invariant culture, so 0.5 parses the same whatever the locale.
	/// </summary>
	static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	static void Show()
	{
		var live = Engine.Objects.Where(g => g.activeInHierarchy).ToList();
		Console.WriteLine("scene " + Application.loadedLevelName);
		foreach (var g in live)
		{
			var mesh = g.GetComponent<TextMesh>();
			if (mesh != null && !string.IsNullOrEmpty(mesh.text)) Console.WriteLine("text " + g.name + ": " + mesh.text.Replace("\n", " "));
			if (g.guiText != null && g.guiText.enabled && g.guiText.color.a > 0 && !string.IsNullOrEmpty(g.guiText.text)) Console.WriteLine("text " + g.name + ": " + g.guiText.text);
		}
		// Letters come from a live title script, else from the crash screen, else there are none.
		// Title letters project through Camera.main, crash letters through the crash camera.
		var title = live.Select(g => g.GetComponent<TitleScript>()).FirstOrDefault(t => t != null);
		var crashed = live.Select(g => g.GetComponent<Crashed>()).FirstOrDefault(c => c != null);
		var letters = title != null ? title.letters : crashed != null ? crashed.letters : new GameObject[0];
		var camera = title != null ? Camera.main : crashed?.camera;
		foreach (var letter in letters)
		{
			var p = camera.WorldToScreenPoint(letter.transform.position);
			Console.WriteLine($"letter {letter.name} {Name(letter.renderer.materials[0].color)} at {p.x:F0} {p.y:F0}");
		}
		foreach (var name in new[] { "Player", "Motor" })
			if (GameObject.Find(name) is GameObject g) Console.WriteLine($"{name} x {g.transform.position.x:F1}");
		foreach (var g in live.Where(g => g.tag == "Rock" || g.tag == "Enemy"))
			Console.WriteLine($"{g.name} x {g.transform.position.x:F1} z {g.transform.position.z:F1}");
		foreach (var g in live.Where(g => g.name == "Mark"))
			Console.WriteLine($"Mark x {g.transform.position.x:F1}");
		Console.WriteLine($"speed {MotorScript.speed:F0} time {TimerScript.lvlTimer:F2}");
		// Sorted by key so the line is stable from run to run.
		Console.WriteLine("prefs " + string.Join(", ", Engine.Prefs.OrderBy(p => p.Key).Select(p => p.Key + "=" + p.Value)));
	}

	/// <summary>
	/// Gives a name only on an exact match with a listed colour; any other colour prints in its own
	/// text form.
	/// </summary>
	static string Name(Color c)
	{
		var names = new[] { "black", "white", "gray", "green", "cyan", "magenta", "blue", "red", "clear" };
		var colors = new[] { Color.black, Color.white, Color.gray, Color.green, Color.cyan, Color.magenta, Color.blue, Color.red, Color.clear };
		int i = Array.IndexOf(colors, c);
		return i < 0 ? c.ToString() : names[i];
	}
}
