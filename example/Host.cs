// The host: registers the scenes the scripts load by name, builds each one's objects the way its
// scene file would hold them, runs the frames and turns typed commands into taps and drags.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// Every command is reported as a diff. Snapshot records the scene name, each object's active flag
/// and each active label's text in the static fields below. The command then runs frames through
/// Player, and Changes compares the scene against that record.
/// </summary>
public static class Host
{
	// GameObject fields that hold other objects and so are shown; every other one starts hidden.
	static readonly string[] containers = { "unit_scroll_panel", "pazzle_bottom_panel", "effect_point" };
	/// <summary>
	/// Label text per object, taken at the last Snapshot and only for objects that were active
	/// then. Changes treats an object missing here as having had empty text.
	/// </summary>
	static Dictionary<GameObject, string> labels = new Dictionary<GameObject, string>();
	/// <summary>
	/// Active flag per object at the last Snapshot. Objects created since then are not in it, so
	/// Changes prints no shown or hidden line for them.
	/// </summary>
	static Dictionary<GameObject, bool> shown = new Dictionary<GameObject, bool>();
	/// <summary>
	/// Scene name at the last Snapshot, so Changes can report a scene switch before anything else.
	/// </summary>
	static string scene_name;

	/// <summary>
	/// Maps each scene name to a builder through Player.AddScene. The help scene's builder is a
	/// lambda that adds one filled Help object.
	/// </summary>
	public static void Register() {
		Player.AddScene("title", BuildTitle);
		Player.AddScene("menu", BuildMenu);
		Player.AddScene("dangeon", BuildDangeon);
		Player.AddScene("help", () => Add<Help>("Help"));
	}

	// Starts at the title and lets the game move on by itself.
	public static string Start() {
		// The first Snapshot is taken before any scene is loaded, so no object is recorded.
		// Changes then lists the scene line and every non-empty label the title shows after one
		// frame.
		Snapshot();
		Player.LoadScene("title");
		Player.Frame();
		string title = Changes();
		// A fresh snapshot, so the second half reports only what one second of waiting changed,
		// not the title's first frame again.
		Snapshot();
		Player.Wait(1f);
		return title + Changes();
	}

	static void BuildTitle() {
		// The sound manager gets both the SoundManager name and the SoundManager tag. The Clips
		// counts fix how many entries each clip array holds.
		GameObject go = new GameObject("SoundManager");
		go.tag = "SoundManager";
		SoundManager sound = go.AddComponent<SoundManager>();
		sound.BGM = Clips("bgm", 4, 60f);
		sound.SE_clip = Clips("se", 19, 0.5f);
		sound.Voice = Clips("voice", 1, 1f);
		Add<Title>("Title");
	}

	/// <summary>
	/// Clip names run from name_0 to name_(count-1). For example, Clips("bgm", 4, 60f) gives bgm_0
	/// to bgm_3, each 60 seconds long, and a count of 0 gives an empty array.
	/// </summary>
	static AudioClip[] Clips(string name, int count, float length) {
		return Enumerable.Range(0, count).Select(i => new AudioClip(name + "_" + i, length)).ToArray();
	}

	/// <summary>
	/// Each menu manager sits on its own object named after its type, and Fill gives it placeholder
	/// objects for every empty serialized field.
	/// </summary>
	static void BuildMenu() {
		Add<MenuManager>("MenuManager");
		Add<LoginBonus>("LoginBonus");
		Add<Other>("Other");
		Add<EvaluationManager>("EvaluationManager");
		Add<SelectDangeonManager>("SelectDangeonManager");
		Add<DataBaseManager>("DataBaseManager");
		Add<UnityAdsScript>("UnityAdsScript");
	}

	/// <summary>
	/// The three battle components share one Battle object. Fields that Fill would otherwise give
	/// bare placeholders are set first, and Fill then skips them because they are no longer null.
	/// </summary>
	static void BuildDangeon() {
		GameObject battle = new GameObject("Battle");
		PazzeleManager pm = battle.AddComponent<PazzeleManager>();
		BattleManager bm = battle.AddComponent<BattleManager>();
		GameManager gm = battle.AddComponent<GameManager>();

		// The block prefab carries PazzleBlock, UISprite and SphereCollider on one object. The
		// sprite and collider fields point at those same components rather than at separate
		// placeholders.
		GameObject block = GameObject.Prefab("PazzleBlock");
		block.AddComponent<PazzleBlock>();
		Set(pm, "pazzle_block", block);
		Set(pm, "pazzle_block_sprite", block.AddComponent<UISprite>());
		Set(pm, "pazzle_block_sphere_collider", block.AddComponent<SphereCollider>());
		GameObject root = new GameObject("UI Root");
		root.AddComponent<UIRoot>().manualWidth = 540;
		Set(pm, "ui_root", root.GetComponent<UIRoot>());
		// Slots 1 to 6 each get a UISprite on an object named pazzle_top_collider[i], the same
		// name Drag looks up for cells 1 to 6, plus a PazzleTopCollider whose collider_num is i.
		// Any other slot is left to Fill.
		for (int i = 1; i <= 6; i++) {
			GameObject top = new GameObject("pazzle_top_collider[" + i + "]");
			pm.pazzle_top_collider[i] = top.AddComponent<UISprite>();
			Set(top.AddComponent<PazzleTopCollider>(), "collider_num", i);
		}
		Fill(pm);
		Fill(bm);
		Fill(gm);

		GameObject camera = new GameObject("Main Camera");
		// The MainCamera tag is what lets lookups by tag, such as Camera.main, find this camera.
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();

		// fill is false so the GameObject fields can take prefabs first. Each such field except
		// effect_point gets a prefab named after the field, with a Delete whose delete_time is
		// 0.5. The later Fill then covers only what is still empty, such as effect_point.
		EffectManager effects = Add<EffectManager>("EffectManager", false);
		foreach (FieldInfo f in Fields(effects).Where(f => f.FieldType == typeof(GameObject) && f.Name != "effect_point")) {
			GameObject prefab = GameObject.Prefab(f.Name);
			prefab.AddComponent<Delete>().delete_time = 0.5f;
			f.SetValue(effects, prefab);
		}
		Fill(effects);
		Add<DataBaseManager>("DataBaseManager");
	}

	/// <summary>
	/// Creates an object named name that holds a new T. Unless fill is false, T's empty serialized
	/// fields are filled. The component is returned so callers can set more fields on it.
	/// </summary>
	static T Add<T>(string name, bool fill = true) where T : Component, new() {
		T c = new GameObject(name).AddComponent<T>();
		if (fill) { Fill(c); }
		return c;
	}

	/// <summary>
	/// Sets a serialized field by name, private ones included. First throws when no serialized
	/// field of that name exists anywhere up the type chain.
	/// </summary>
	static void Set(object target, string field, object value) {
		Fields(target).First(f => f.Name == field).SetValue(target, value);
	}

	// Serialized fields: public or [SerializeField], not static, not hidden.
	static IEnumerable<FieldInfo> Fields(object target) {
		// Walks from the runtime type up to, but not including, MonoBehaviour. DeclaredOnly at
		// each level keeps base fields from coming twice, and NonPublic lets private fields marked
		// SerializeField through.
		for (Type t = target.GetType(); t != typeof(MonoBehaviour); t = t.BaseType) {
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
				if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(HideInInspector)) && !f.IsDefined(typeof(NonSerializedAttribute))) {
					yield return f;
				}
			}
		}
	}

	// Every empty serialized object field gets an object named after the field.
	static void Fill(object target) {
		// An array created by its field initializer keeps its length, and only its null slots are
		// filled, with names like mana_label[3]. A null array field stays null, because Make
		// returns null for array types. Strings and other non-Component reference fields also stay
		// null.
		foreach (FieldInfo f in Fields(target)) {
			if (f.FieldType.IsArray && f.GetValue(target) is Array array) {
				for (int i = 0; i < array.Length; i++) {
					if (array.GetValue(i) == null) { array.SetValue(Make(f.FieldType.GetElementType(), f.Name + "[" + i + "]", f.Name), i); }
				}
			} else if (f.GetValue(target) == null) {
				f.SetValue(target, Make(f.FieldType, f.Name, f.Name));
			}
		}
	}

	/// <summary>
	/// A GameObject is active only when its field name is listed in containers; for array slots
	/// that is the array's name, so all slots share one state. A Component type gets a holder
	/// object with the component added through the generic AddComponent. Any other type yields
	/// null.
	/// </summary>
	static object Make(Type type, string name, string field) {
		if (type == typeof(GameObject)) {
			GameObject go = new GameObject(name);
			go.SetActive(containers.Contains(field));
			return go;
		}
		if (!typeof(Component).IsAssignableFrom(type)) { return null; }
		GameObject holder = new GameObject(name);
		MethodInfo add = typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(type);
		return add.Invoke(holder, null);
	}

	// Runs one typed command and tells what changed on screen.
	public static string Command(string line) {
		// Empty lines print nothing and take no snapshot. show and unknown words return their text
		// directly, without Changes. Missing or malformed arguments throw from indexing or
		// parsing, and Program prints the exception's message.
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) { return string.Empty; }
		Snapshot();
		switch (words[0]) {
		case "tap": Tap(words[1], words[2], words.Skip(3).ToArray()); Player.Frame(); break;
		case "drag": Drag(words.Skip(1).Select(int.Parse).ToArray()); break;
		case "hold": Hold(words[1], float.Parse(words[2], CultureInfo.InvariantCulture)); break;
		case "wait": Player.Wait(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
		case "show": return Show();
		default: return "unknown command: " + words[0] + "\n";
		}
		return Changes();
	}

	// A button: the public method on that component in the scene, or the static method of that class.
	static void Tap(string component, string method, string[] args) {
		// The type is looked up by exact name in the assembly that holds BattleManager, so a type
		// in the global namespace is named without any prefix.
		Type type = typeof(BattleManager).Assembly.GetType(component);
		object target = UnityEngine.Object.FindObjectOfType(type);
		// The method is chosen by name and argument count only. An instance method qualifies only
		// when an object of that type exists in the scene; otherwise only static methods match,
		// and First throws when nothing matches.
		MethodInfo m = type.GetMethods().First(x => x.Name == method && x.GetParameters().Length == args.Length && (x.IsStatic || target != null));
		// Each word is converted to its parameter's type with invariant culture. For example, "tap
		// BattleManager UseSkillButton 2" passes the int 2.
		object[] values = m.GetParameters().Select((p, i) => Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
		m.Invoke(m.IsStatic ? null : target, values);
	}

	// Presses the drop at the first cell, drags it over the next cells in turn and releases it, then
	// waits until a new move can start (or the battle is over).
	static void Drag(int[] cells) {
		// Cell numbers name objects PazzleBlock_n, except that later cells from 1 to 6 name the
		// top colliders. So "drag 12 13 14" passes over PazzleBlock_13 and then PazzleBlock_14,
		// while "drag 12 3" passes over pazzle_top_collider[3].
		GameObject moving = GameObject.Find("PazzleBlock_" + cells[0]);
		Player.Press(moving.transform.position);
		moving.SendMessage("OnPress", true);
		// One frame after the press and after each drag-over, so the scripts see every step
		// separately.
		Player.Frame();
		foreach (int cell in cells.Skip(1)) {
			string over = cell <= 6 ? "pazzle_top_collider[" + cell + "]" : "PazzleBlock_" + cell;
			GameObject.Find(over).SendMessage("OnDragOver", moving);
			Player.Frame();
		}
		Player.Release();
		moving.SendMessage("OnPress", false);
		Player.Frame();
		// Runs frames for up to 20 seconds of game time, summed from Time.deltaTime. It stops when
		// a new move can start and the press is released, or when PazzeleManager.Instance is null.
		for (float t = 0; t < 20f && PazzeleManager.Instance != null && !(PazzeleManager.Instance.CanMovePazzle() && PazzeleManager.Instance.MouseUp()); t += Time.deltaTime) {
			Player.Frame();
		}
	}

	static void Hold(string name, float seconds) {
		// Takes an object name, such as unit_icon_3 for a MenuManager icon, and keeps the press
		// down for the given seconds of Player.Wait.
		GameObject target = GameObject.Find(name);
		target.SendMessage("OnPress", true);
		Player.Wait(seconds);
		target.SendMessage("OnPress", false);
		Player.Frame();
	}

	static IEnumerable<GameObject> Objects() {
		return Player.SceneObjects();
	}

	/// <summary>
	/// The dictionaries are replaced rather than cleared. Inactive labels are not recorded, so a
	/// label that becomes active again with non-empty text is reported by Changes.
	/// </summary>
	static void Snapshot() {
		scene_name = Player.SceneName;
		labels = new Dictionary<GameObject, string>();
		shown = new Dictionary<GameObject, bool>();
		foreach (GameObject go in Objects()) {
			shown[go] = go.activeInHierarchy;
			UILabel label = go.GetComponent<UILabel>();
			if (label != null && go.activeInHierarchy) { labels[go] = label.text; }
		}
	}

	/// <summary>
	/// Only objects recorded in shown can give shown or hidden lines. For labels a missing entry
	/// counts as empty, so a new active label with text is reported. Example: hp_label going from
	/// 100/100 to 80/100 gives the line "hp_label: 80/100".
	/// </summary>
	static string Changes() {
		StringBuilder text = new StringBuilder();
		if (Player.SceneName != scene_name) { text.Append("scene: " + Player.SceneName + "\n"); }
		foreach (GameObject go in Objects()) {
			if (shown.TryGetValue(go, out bool was) && was != go.activeInHierarchy) {
				text.Append((go.activeInHierarchy ? "shown: " : "hidden: ") + go.name + "\n");
			}
			UILabel label = go.GetComponent<UILabel>();
			if (label != null && go.activeInHierarchy && label.text != (labels.TryGetValue(go, out string old) ? old : string.Empty)) {
				text.Append(go.name + ": " + OneLine(label.text) + "\n");
			}
		}
		return text.ToString();
	}

	// Every visible label and sprite that shows something.
	static string Show() {
		// Lists active objects only, label first and then sprite, so one object can give two
		// lines. Empty label texts and empty sprite names are left out.
		StringBuilder text = new StringBuilder("scene: " + Player.SceneName + "\n");
		foreach (GameObject go in Objects().Where(g => g.activeInHierarchy)) {
			if (go.GetComponent<UILabel>() is UILabel label && label.text != string.Empty) { text.Append(go.name + ": " + OneLine(label.text) + "\n"); }
			if (go.GetComponent<UISprite>() is UISprite sprite && sprite.spriteName != string.Empty) { text.Append(go.name + " [" + sprite.spriteName + "]\n"); }
		}
		return text.ToString();
	}

	/// <summary>
	/// Multi-line text is joined with " | " onto one output line, and null becomes empty.
	/// </summary>
	static string OneLine(string text) { return (text ?? string.Empty).Replace("\n", " | "); }
}
