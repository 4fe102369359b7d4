// Stand-in for the Unity engine (UnityEngine): objects, components and the scene they live in.
// Written for this project's scripts only; it keeps the rules they rely on, not the real engine.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute {}
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute {}

	public class Object
	{
		static int next_instance_id;
		readonly int instance_id = ++next_instance_id;
		string object_name = string.Empty;
		internal bool destroyed;

		public virtual string name { get { return object_name; } set { object_name = value; } }

		public int GetInstanceID() { return instance_id; }

		// A destroyed object compares equal to null, as in Unity.
		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b) {
			if (IsNull(a) || IsNull(b)) { return IsNull(a) && IsNull(b); }
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return o is Object other ? this == other : o == null && destroyed; }
		public override int GetHashCode() { return instance_id; }

		/// <summary>
		/// With no delay the object counts as destroyed at once and no OnDestroy is sent, where
		/// Unity sends OnDestroy and destroys the object at the end of the current frame.
		/// </summary>
		public static void Destroy(Object obj, float delay = 0f) {
			if (IsNull(obj)) { return; }
			if (delay > 0f) { Player.Later(delay, () => Destroy(obj)); return; }
			GameObject go = obj as GameObject;
			if (go != null) { go.DestroyNow(); }
			else if (obj is Component c) { c.gameObject.RemoveComponent(c); }
			else { obj.destroyed = true; }
		}

		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) { go.keep_on_load = true; }
		}

		public static Object FindObjectOfType(Type type) {
			foreach (GameObject go in Player.SceneObjects()) {
				if (!go.activeInHierarchy) { continue; }
				foreach (Component c in go.Components) {
					if (type.IsInstanceOfType(c)) { return c; }
				}
			}
			return null;
		}

		// Copies the GameObject with its components and their field values into the scene, then wakes it.
		public static T Instantiate<T>(T original) where T : Object {
			// Only the object itself is copied, not its children, unlike Unity. Every field,
			// private or not, is copied shallowly, so arrays and lists stay shared with the
			// original, where Unity copies only serialized fields and gives arrays their own
			// copies.
			GameObject source = original as GameObject ?? (original as Component).gameObject;
			GameObject copy = new GameObject(source.name + "(Clone)", false);
			copy.tag = source.tag;
			copy.active_self = source.activeSelf;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localScale = source.transform.localScale;
			var map = new Dictionary<object, object> { { source, copy }, { source.transform, copy.transform } };
			var pairs = new List<KeyValuePair<Component, Component>>();
			foreach (Component c in source.Components) {
				if (c is Transform) { continue; }
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.Attach(n);
				map[c] = n;
				pairs.Add(new KeyValuePair<Component, Component>(c, n));
			}
			foreach (var p in pairs) {
				for (Type t = p.Key.GetType(); t != typeof(Component); t = t.BaseType) {
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						object v = f.GetValue(p.Key);
						f.SetValue(p.Value, v != null && map.ContainsKey(v) ? map[v] : v);
					}
				}
			}
			Player.Enter(copy);
			if (original is GameObject) { return copy as T; }
			return (T)map[original];
		}
	}

	public class GameObject : Object
	{
		readonly List<Component> components = new List<Component>();
		internal bool active_self = true;
		internal bool keep_on_load;
		public string tag = "Untagged";
		public Transform transform;

		public GameObject(string name = "New Game Object") : this(name, true) {}

		// in_scene is false for a prefab, which joins the scene only through Instantiate.
		internal GameObject(string name, bool in_scene) {
			this.name = name;
			transform = new Transform();
			Attach(transform);
			if (in_scene) { Player.Enter(this); }
		}

		public static GameObject Prefab(string name) { return new GameObject(name, false); }

		internal List<Component> Components { get { return components; } }
		internal bool InScene { get; set; }

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active_self; } }
		public bool activeInHierarchy {
			get { return active_self && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) {
			bool was = activeInHierarchy;
			active_self = value;
			// Only Awake is sent on activation; OnEnable and OnDisable are never sent here.
			if (!was && activeInHierarchy && InScene) { Player.Wake(this); }
		}

		internal void Attach(Component c) {
			c.gameObject = this;
			components.Add(c);
		}

		internal void RemoveComponent(Component c) {
			components.Remove(c);
			c.destroyed = true;
		}

		internal void DestroyNow() {
			foreach (Transform child in transform.Children()) { child.gameObject.DestroyNow(); }
			destroyed = true;
			foreach (Component c in components) { c.destroyed = true; }
		}

		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			Attach(c);
			if (InScene && activeInHierarchy) { Player.Wake(this); }
			return c;
		}

		public T GetComponent<T>() where T : class {
			foreach (Component c in components) {
				if (c is T t && !c.destroyed) { return t; }
			}
			return null;
		}

		/// <summary>
		/// This matches the whole name only; Unity's path form with slashes is not handled.
		/// </summary>
		public static GameObject Find(string name) {
			foreach (GameObject go in Player.SceneObjects()) {
				if (go.activeInHierarchy && go.name == name) { return go; }
			}
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag) {
			var found = new List<GameObject>();
			foreach (GameObject go in Player.SceneObjects()) {
				if (go.activeInHierarchy && go.tag == tag) { found.Add(go); }
			}
			return found.ToArray();
		}

		// Calls the named method, public or not, on every script of this object.
		public void SendMessage(string method_name, object value = null) {
			// A method that no script has is passed over in silence, where Unity by default logs
			// an error.
			foreach (Component c in components.ToArray()) {
				if (c is MonoBehaviour mb && !c.destroyed) { mb.Call(method_name, value); }
			}
		}
	}

	public class Component : Object
	{
		internal GameObject game_object;
		public GameObject gameObject { get { return game_object; } internal set { game_object = value; } }
		public Transform transform { get { return game_object.transform; } }
		public override string name { get { return game_object.name; } set { game_object.name = value; } }
		public T GetComponent<T>() where T : class { return game_object.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		public void Invoke(string method_name, float time) {
			Player.Later(time, () => { if (!destroyed) { Call(method_name, null); } });
		}

		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		// The most derived method of that name with no or one parameter, public or not.
		internal void Call(string method_name, object value) {
			string key = GetType().FullName + "." + method_name;
			if (!methods.TryGetValue(key, out MethodInfo found)) {
				for (Type t = GetType(); t != null && found == null; t = t.BaseType) {
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (m.Name == method_name && m.GetParameters().Length <= 1) { found = m; break; }
					}
				}
				methods[key] = found;
			}
			if (found == null) { return; }
			try {
				found.Invoke(this, found.GetParameters().Length == 0 ? null : new object[] { value });
			} catch (TargetInvocationException e) {
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}
	}

	public class ScriptableObject : Object {}

	public class Transform : Component
	{
		Transform parent_transform;
		readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Vector3 position {
			// The world position is the sum of local positions up the chain; the parent scale and
			// rotation that Unity applies are ignored.
			get { return parent_transform == null ? localPosition : parent_transform.position + localPosition; }
			set { localPosition = parent_transform == null ? value : value - parent_transform.position; }
		}

		// Setting the parent keeps the world position, as in Unity.
		public Transform parent {
			get { return parent_transform; }
			set {
				Vector3 world = position;
				parent_transform?.children.Remove(this);
				parent_transform = value;
				parent_transform?.children.Add(this);
				position = world;
			}
		}

		internal Transform[] Children() { return children.ToArray(); }
	}

	public class Collider : Component { public bool enabled = true; }
	public class SphereCollider : Collider { public float radius; }
	public class BoxCollider : Collider {}

	public class Camera : Behaviour
	{
		public static Camera main {
			get {
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera")) {
					Camera c = go.GetComponent<Camera>();
					if (c != null) { return c; }
				}
				return null;
			}
		}

		// Screen pixels to world units centred on the screen; z is kept as the depth.
		public Vector3 ScreenToWorldPoint(Vector3 p) {
			return new Vector3(p.x - Screen.width / 2f, p.y - Screen.height / 2f, p.z);
		}
	}
}
