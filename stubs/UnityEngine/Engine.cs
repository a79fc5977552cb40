// A stand-in for the Unity engine: the frame loop, coroutines, time, input, settings and levels.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
	// The host's side: it builds scenes, feeds input and runs frames. As in Unity, a script's
	// exception is logged and the frame goes on.
	public static class Engine
	{
		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal static bool building;
		internal static int frame;
		internal static string pending;
		static float fixedTime;
		public static Action<string> Build = name => { };
		public static bool quit;
		public static IDictionary<string, object> Prefs => PlayerPrefs.values;
		public static IEnumerable<GameObject> Objects => scene.ToList();

		static Engine() { CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture; }

		internal static IEnumerable<GameObject> Live() => scene.ToList().Where(g => g.activeInHierarchy);

		internal static void Register(GameObject root)
		{
			foreach (var g in root.Tree()) if (!scene.Contains(g)) scene.Add(g);
			if (!building) Wake(root.Tree());
		}

		static void Wake(IEnumerable<GameObject> objects)
		{
			foreach (var g in objects.ToList())
				if (g.activeInHierarchy) foreach (var b in g.Behaviours()) b.Wake();
		}

		// A prefab: kept for Instantiate, but not part of the scene.
		public static GameObject Asset(GameObject go)
		{
			foreach (var g in go.Tree()) scene.Remove(g);
			return go;
		}

		public static void Clear()
		{
			scene.Clear();
			Physics.touching.Clear();
			pending = null;
			fixedTime = 0;
		}

		public static void Load(string name)
		{
			Clear();
			Application.loadedLevelName = name;
			building = true;
			try { Build(name); }
			finally { building = false; }
			Wake(scene);
		}

		static void Each(string message)
		{
			foreach (var g in Live())
				foreach (var b in g.Behaviours())
					if (b.enabled && b.started && g.activeInHierarchy && !b.gone) b.Call(message);
		}
		static void StartPending()
		{
			foreach (var g in Live())
				foreach (var b in g.Behaviours())
					if (!b.started && b.enabled && g.activeInHierarchy && !b.gone) { b.started = true; b.Call("Start"); }
		}

		public static void Frame(float seconds)
		{
			frame++;
			float dt = seconds * Time.timeScale;
			Time.time += dt;
			StartPending();
			if (Time.timeScale > 0 && Time.fixedDeltaTime > 0)
			{
				fixedTime += Math.Min(dt, 1 / 3f);
				while (fixedTime >= Time.fixedDeltaTime)
				{
					float step = Time.fixedDeltaTime;
					fixedTime -= step;
					Time.deltaTime = step;
					Each("FixedUpdate");
					Physics.Step(step);
					StartPending();
				}
			}
			Time.deltaTime = dt;
			Each("Update");
			foreach (var g in Live())
				foreach (var b in g.Behaviours()) b.StepCoroutines();
			Each("OnGUI");
			Input.EndFrame();
			if (pending != null) Load(pending);
		}
	}

	public class YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		readonly IEnumerator routine;
		internal readonly string name;
		internal bool done;
		int frame;
		float wake;
		internal Coroutine(IEnumerator routine, int frame)
		{
			this.routine = routine;
			this.frame = frame;
			var n = routine.GetType().Name;
			name = n.StartsWith("<") ? n.Substring(1, n.IndexOf('>') - 1) : n;
		}
		internal bool Ready() => frame < Engine.frame && Time.time >= wake;
		internal void Step()
		{
			try { done = !routine.MoveNext(); }
			catch (Exception e) { done = true; Debug.LogError(e); }
			if (done) return;
			frame = Engine.frame;
			// Only WaitForSeconds delays past the next frame here. WaitForFixedUpdate,
			// AsyncOperation and a yielded Coroutine all resume on the following frame, whereas
			// Unity waits for the fixed step, the load or the inner coroutine to finish.
			wake = routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
		}
	}

	public static class Time
	{
		public static float deltaTime, time, timeScale = 1, fixedDeltaTime = 0.02f;
	}

	public static class Screen
	{
		public static int width = 1280, height = 720;
	}

	public enum KeyCode { None, Space, Escape, B, C, E, M, O, Q, S, X, Z, LeftArrow, RightArrow, UpArrow, DownArrow }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static readonly HashSet<string> down = new HashSet<string>(), up = new HashSet<string>();
		static readonly List<Touch> touches = new List<Touch>();
		public static Vector3 mousePosition;

		public static void Press(KeyCode key) => keys.Add(key);
		public static void ButtonDown(string button) => down.Add(button);
		public static void ButtonUp(string button) => up.Add(button);
		public static void AddTouch(TouchPhase phase, Vector2 position) => touches.Add(new Touch { phase = phase, position = position });
		internal static void EndFrame()
		{
			keys.Clear(); down.Clear(); up.Clear(); touches.Clear();
		}

		public static bool GetKey(KeyCode key) => keys.Contains(key);
		/// <summary>
		/// GetKeyDown reads the same set as GetKey, and a Press lasts just one frame because
		/// EndFrame clears it. In Unity, GetKey stays true while a key is held and GetKeyDown is
		/// true only on the frame it goes down.
		/// </summary>
		public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
		public static bool GetButtonDown(string button) => down.Contains(button);
		public static bool GetButtonUp(string button) => up.Contains(button);
		public static int touchCount => touches.Count;
		public static Touch GetTouch(int index) => touches[index];
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Prefs live only in memory in this stub, while Unity saves PlayerPrefs to disk between
		/// runs.
		/// </summary>
		internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public static int GetInt(string key) => values.TryGetValue(key, out var v) && v is int i ? i : 0;
		public static float GetFloat(string key) => values.TryGetValue(key, out var v) && v is float f ? f : 0;
		public static void SetInt(string key, int value) => values[key] = value;
		public static void SetFloat(string key, float value) => values[key] = value;
		public static void DeleteAll() => values.Clear();
	}

	public class AsyncOperation : YieldInstruction { }

	public static class Application
	{
		public static string loadedLevelName;
		public static void LoadLevel(string name) => Engine.pending = name;
		public static AsyncOperation LoadLevelAsync(string name)
		{
			LoadLevel(name);
			return new AsyncOperation();
		}
		public static void Quit() => Engine.quit = true;
	}

	public static class Debug
	{
		public static Action<string> output = Console.WriteLine;
		public static void Log(object message) => output(message?.ToString() ?? "Null");
		/// <summary>
		/// Errors print just as Log does here, with no error level as Unity gives them.
		/// </summary>
		public static void LogError(object message) => Log(message);
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}
}
