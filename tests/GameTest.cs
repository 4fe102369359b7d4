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
		FreshStatics();
		C.last_total_unit_id = 1;
		C.last_total_unit_status_id = 1;
		Host.Register();
	}

	public void Dispose() {
		Player.Reset();
		File.Delete(prefs);
	}

	// PlayerManager as its initializer leaves it on a new install (static constructors run once a process).
	static void FreshStatics() {
		Set(typeof(PlayerManager), "have_unit", new System.Collections.ArrayList());
		foreach (string f in new[] { "total_unit_id", "dangeon_id", "party_id" }) { Set(typeof(PlayerManager), f, 1); }
		foreach (string f in new[] { "gold", "shadow_buy_num" }) { Set(typeof(PlayerManager), f, 0); }
		for (int i = 1; i <= 5; i++) { Set(typeof(PlayerManager), "battle_party_" + i, new int[7]); }
	}

	// The scenes start again from the title; the saved game stays.
	protected static void Restart() {
		Player.Reset();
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

	// Fields of an object, or static fields of a type.
	protected static T Get<T>(object target, string field) { return (T)Field(target, field).GetValue(target as Type == null ? target : null); }
	protected static void Set(object target, string field, object value) { Field(target, field).SetValue(target as Type == null ? target : null, value); }

	static FieldInfo Field(object target, string name) {
		for (Type t = target as Type ?? target.GetType(); t != null; t = t.BaseType) {
			FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
			if (f != null) { return f; }
		}
		throw new ArgumentException(name);
	}
}
