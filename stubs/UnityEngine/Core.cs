// Stand-in for the Unity engine (UnityEngine): values, maths, time, input, screen, logging, sound,
// saved settings (PlayerPrefs in a JSON file) and data assets (Resources.Load of JSON sheets).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) {
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}
		public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static implicit operator Color(Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }
	}

	public struct Color32
	{
		public byte r, g, b, a;
		public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public static class Mathf
	{
		public static int RoundToInt(float f) { return (int)Math.Round(f, MidpointRounding.ToEven); }
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
		public static float Floor(float f) { return (float)Math.Floor(f); }
		public static int Clamp(int value, int min, int max) { return value < min ? min : value > max ? max : value; }
	}

	public static class Random
	{
		static System.Random generator = new System.Random();
		public static void InitState(int seed) { generator = new System.Random(seed); }
		// The upper bound is excluded for ints and included for floats.
		public static int Range(int min, int max) { return max <= min ? min : generator.Next(min, max); }
		public static float Range(float min, float max) { return min + (float)generator.NextDouble() * (max - min); }
	}

	public static class Time
	{
		/// <summary>
		/// This is a plain field that Player's frame loop advances, where Unity's Time.time is
		/// read-only.
		/// </summary>
		public static float time;
		// One frame at the target frame rate.
		public static float deltaTime { get { return 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60); } }
	}

	public static class Input
	{
		public static Vector3 mousePosition;
		internal static bool button_down, button_up;
		public static bool GetMouseButtonDown(int button) { return button == 0 && button_down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && button_up; }
	}

	public static class Screen
	{
		/// <summary>
		/// The size is fixed at 1080 by 1920 here, where Unity reports the real screen.
		/// </summary>
		public static int width = 1080;
		public static int height = 1920;
		public static bool fullScreen = true;
	}

	public static class Application
	{
		public static int targetFrameRate = -1;
		/// <summary>
		/// This only prints the address; no browser opens.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("open: " + url); }
	}

	public static class SystemInfo
	{
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
		public static string deviceModel { get { return Environment.MachineName; } }
	}

	public static class Debug
	{
		/// <summary>
		/// Log and LogError both write to standard error here.
		/// </summary>
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine("error: " + message); }
	}

	public class AudioClip : Object
	{
		public float length;
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	// Plays a clip for its length without sound.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool mute;
		public float volume = 1f;
		public float time;
		public bool isPlaying { get; private set; }

		/// <summary>
		/// Each source made joins Player.Sources, whose frame loop advances its time; no audio is
		/// played.
		/// </summary>
		public AudioSource() { Player.Sources.Add(this); }

		public void Play() { time = 0f; isPlaying = clip != null; }
		public void Stop() { isPlaying = false; time = 0f; }

		internal void Advance(float dt) {
			if (!isPlaying || destroyed) { return; }
			time += dt;
			if (time >= clip.length) {
				if (loop) { time -= clip.length; } else { Stop(); }
			}
		}
	}

	// Saved settings, kept in a JSON file so that they survive a restart. PLAYERPREFS_PATH sets the file.
	public static class PlayerPrefs
	{
		static Dictionary<string, JsonElement> values;

		static string FilePath {
			get { return Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ?? Path.Combine(AppContext.BaseDirectory, "playerprefs.json"); }
		}

		static Dictionary<string, JsonElement> Values {
			get {
				if (values == null) {
					values = File.Exists(FilePath)
						? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
						: new Dictionary<string, JsonElement>();
				}
				return values;
			}
		}

		static void Set(string key, object value) {
			Values[key] = JsonSerializer.SerializeToElement(value);
			// Every set rewrites the whole file at once, where Unity writes its prefs to disk on
			// quit or on PlayerPrefs.Save; this stub has no Save.
			File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
		}

		public static int GetInt(string key, int default_value = 0) {
			return Values.TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.Number ? v.GetInt32() : default_value;
		}
		public static string GetString(string key, string default_value = "") {
			return Values.TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.String ? v.GetString() : default_value;
		}
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }

		// Forgets every key; the next read goes to the file again.
		public static void DeleteAll() {
			values = new Dictionary<string, JsonElement>();
			if (File.Exists(FilePath)) { File.Delete(FilePath); }
		}

		internal static void Reload() { values = null; }
	}

	// Data assets: Resources/<path>.json beside the assembly; "m_Script" names the ScriptableObject class.
	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

		public static Object Load(string path) {
			if (loaded.TryGetValue(path, out Object found)) { return found; }
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
			if (!File.Exists(file)) { return null; }
			JsonNode node = JsonNode.Parse(File.ReadAllText(file));
			Type type = typeof(Resources).Assembly.GetType((string)node["m_Script"]);
			Object asset = (Object)node.Deserialize(type, options);
			asset.name = Path.GetFileName(path);
			loaded[path] = asset;
			return asset;
		}
	}
}
