using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the example's scenes on the stand-in, one frame of 1/60 s at a time.
public static class Play
{
	/// <summary>
	/// A count of 2 in loads means one scene was built after the first.
	/// </summary>
	public static readonly List<string> loads = new List<string>(), logs = new List<string>();

	// Loads a scene as on a fresh start of the game, with these PlayerPrefs saved.
	public static void Load(string scene, int level = 0, params (string key, object value)[] prefs)
	{
		// Prefs are cleared, then written straight into the engine's store. No pref from an
		// earlier test survives.
		PlayerPrefs.DeleteAll();
		foreach (var (key, value) in prefs) Engine.Prefs[key] = value;
		// A fixed seed makes spawns repeat from run to run.
		UnityEngine.Random.seed = 7;
		Time.time = 0;
		Time.timeScale = 1;
		Time.fixedDeltaTime = 0.02f;
		TitleScript.levelIndex = level;
		TimerScript.lvlTimer = 0;
		CarScript.dead = false;
		loads.Clear();
		logs.Clear();
		Engine.quit = false;
		// Every later build, including one started by a script, is recorded in loads.
		Engine.Build = name => { loads.Add(name); Scenes.Build(name); };
		Debug.output = logs.Add;
		Engine.Load(scene);
	}

	public static void Wait(float seconds)
	{
		// Runs whole frames until the time is reached. Wait(0.01f) runs exactly one frame.
		for (float t = 0; t < seconds; t += 1 / 60f) Engine.Frame(1 / 60f);
	}

	public static bool Until(System.Func<bool> done, float seconds)
	{
		for (float t = 0; t < seconds; t += 1 / 60f)
		{
			// The check comes before each frame and once after the last. A condition already true
			// costs no frame.
			if (done()) return true;
			Engine.Frame(1 / 60f);
		}
		return done();
	}

	public static void Key(KeyCode key)
	{
		// The key is down during this one frame only.
		Input.Press(key);
		Engine.Frame(1 / 60f);
	}

	public static void Button(string button)
	{
		// The button is held for one frame and released in the next, so each call runs two frames.
		Input.ButtonDown(button);
		Engine.Frame(1 / 60f);
		Input.ButtonUp(button);
		Engine.Frame(1 / 60f);
	}

	public static void Click(Camera camera, Vector3 world)
	{
		var screen = camera.WorldToScreenPoint(world);
		// The mouse position takes only screen x and y.
		Input.mousePosition = new Vector3(screen.x, screen.y, 0);
		Button("Fire1");
	}

	public static void Touch(TouchPhase phase, float x)
	{
		Input.AddTouch(phase, new Vector2(x, Screen.height / 2));
		Engine.Frame(1 / 60f);
	}

	/// <summary>
	/// First throws when no such component exists.
	/// </summary>
	public static T Get<T>() where T : Component => All<T>().First();

	public static IEnumerable<T> All<T>() where T : Component =>
		Engine.Objects.Select(g => g.GetComponent<T>()).Where(c => c != null);

	// The stand-in logs a script's exception, as Unity does; no test passes with one.
	public static void NoErrors() => Assert.DoesNotContain(logs, line => line.Contains("Exception:"));

	public static Color Face(GameObject letter) => letter.renderer.materials[0].color;
}
