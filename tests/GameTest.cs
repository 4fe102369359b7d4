using System;
using System.IO;
using System.Reflection;
using NCMB;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from a new install: no saved settings, no backend rows, no scene, fresh statics.
public abstract class GameTest : IDisposable
{
	readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs_" + Guid.NewGuid() + ".json");

	protected GameTest() {
		Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", prefs);
		Player.Reset();
		PlayerPrefs.DeleteAll();
		NCMBObject.ClearStore();
		UnityEngine.Random.InitState(7);
		Restart();
		C.last_total_unit_id = 1;
		C.last_total_unit_status_id = 1;
		Host.Register();
	}

	public void Dispose() {
		Player.Reset();
		File.Delete(prefs);
	}

	// A new run of the program: statics read the saved game again.
	protected static void Restart() {
		Player.Reset();
		typeof(PlayerManager).TypeInitializer.Invoke(null, null);
	}

	// Starts at the title and goes on to the menu.
	protected static string StartGame() { return Host.Start(); }

	protected static string Run(params string[] lines) {
		string text = string.Empty;
		foreach (string line in lines) { text += Host.Command(line); }
		return text;
	}

	protected static T Find<T>() where T : UnityEngine.Object {
		return (T)UnityEngine.Object.FindObjectOfType(typeof(T));
	}

	protected static string Label(string name) { return GameObject.Find(name).GetComponent<UILabel>().text; }
	protected static bool Shown(string name) { return GameObject.Find(name) != null; }

	protected static T Get<T>(object target, string field) { return (T)Field(target, field).GetValue(target); }
	protected static void Set(object target, string field, object value) { Field(target, field).SetValue(target, value); }

	static FieldInfo Field(object target, string name) {
		for (Type t = target.GetType(); t != null; t = t.BaseType) {
			FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
			if (f != null) { return f; }
		}
		throw new ArgumentException(name);
	}
}
