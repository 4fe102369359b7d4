// Stand-in for the Unity player: the scene the scripts run in, their messages (Awake, Start,
// FixedUpdate, Update), Invoke timers and scene loading. The host (example/) registers each scene's
// content and runs the frames.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Player
	{
		static readonly List<GameObject> scene = new List<GameObject>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static List<KeyValuePair<float, Action>> timers = new List<KeyValuePair<float, Action>>();
		static List<Action> next_frame = new List<Action>();
		static bool building;
		internal static readonly List<AudioSource> Sources = new List<AudioSource>();

		public static string SceneName { get; private set; }

		public static void AddScene(string name, Action build) { scenes[name] = build; }

		public static IEnumerable<GameObject> SceneObjects() { return scene.ToArray(); }

		internal static void Enter(GameObject go) {
			if (go.InScene) { return; }
			go.InScene = true;
			scene.Add(go);
			if (go.activeInHierarchy) { Wake(go); }
		}

		// Awake for each script not yet woken; held back while a scene is being built.
		internal static void Wake(GameObject go) {
			if (building) { return; }
			foreach (Component c in go.Components.ToArray()) {
				if (c is MonoBehaviour mb && !mb.awoken && !mb.destroyed) {
					mb.awoken = true;
					mb.Call("Awake", null);
				}
			}
		}

		internal static void Later(float delay, Action action) {
			timers.Add(new KeyValuePair<float, Action>(Time.time + delay, action));
		}

		// Runs on the main thread at the start of the next frame (backend answers).
		public static void NextFrame(Action action) { next_frame.Add(action); }

		// Destroys the scene's objects (not those kept on load) and builds the named one.
		public static void LoadScene(string name) {
			foreach (GameObject go in scene.ToArray()) {
				if (!go.keep_on_load) { Object.Destroy(go); }
			}
			scene.RemoveAll(go => go.destroyed);
			SceneName = name;
			building = true;
			try { scenes[name](); } finally { building = false; }
			foreach (GameObject go in scene.ToArray()) {
				if (go.activeInHierarchy) { Wake(go); }
			}
		}

		public static void Frame() {
			List<Action> answers = next_frame;
			next_frame = new List<Action>();
			foreach (Action a in answers) { a(); }
			foreach (MonoBehaviour mb in Scripts()) {
				if (!mb.started && mb.awoken) { mb.started = true; mb.Call("Start", null); }
			}
			foreach (MonoBehaviour mb in Scripts()) { if (mb.started) { mb.Call("FixedUpdate", null); } }
			foreach (MonoBehaviour mb in Scripts()) { if (mb.started) { mb.Call("Update", null); } }
			Time.time += Time.deltaTime;
			List<KeyValuePair<float, Action>> due = timers.FindAll(t => t.Key <= Time.time);
			timers.RemoveAll(t => t.Key <= Time.time);
			due.Sort((a, b) => a.Key.CompareTo(b.Key));
			foreach (var t in due) { t.Value(); }
			foreach (AudioSource s in Sources.ToArray()) { s.Advance(Time.deltaTime); }
			Sources.RemoveAll(s => s.destroyed);
			scene.RemoveAll(go => go.destroyed);
			Input.button_down = false;
			Input.button_up = false;
		}

		public static void Wait(float seconds) {
			for (float t = 0; t < seconds; t += Time.deltaTime) { Frame(); }
		}

		public static void Press(Vector3 position) { Input.mousePosition = position; Input.button_down = true; }
		public static void Release() { Input.button_up = true; }

		// Enabled scripts on active objects, in scene order.
		static List<MonoBehaviour> Scripts() {
			var list = new List<MonoBehaviour>();
			foreach (GameObject go in scene.ToArray()) {
				if (!go.activeInHierarchy) { continue; }
				foreach (Component c in go.Components.ToArray()) {
					if (c is MonoBehaviour mb && mb.enabled && !mb.destroyed) { list.Add(mb); }
				}
			}
			return list;
		}

		// Empties the scene, timers and saved settings cache, for a fresh start (tests).
		public static void Reset() {
			foreach (GameObject go in scene.ToArray()) { go.DestroyNow(); }
			scene.Clear();
			timers.Clear();
			next_frame.Clear();
			Sources.Clear();
			SceneName = null;
			Time.time = 0f;
			Application.targetFrameRate = -1;
			PlayerPrefs.Reload();
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		// The scene is swapped at the start of a later frame.
		public static AsyncOperation LoadSceneAsync(string name) {
			AsyncOperation op = new AsyncOperation();
			Player.NextFrame(() => { op.progress = 1f; Player.LoadScene(name); });
			return op;
		}
	}
}

namespace UnityEngine
{
	public class AsyncOperation
	{
		public float progress;
	}
}
