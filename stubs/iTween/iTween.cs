// Stand-in for iTween, the tween library: ValueTo sends each frame's value to the 'onupdate' method
// by name, MoveTo moves the transform; both run as a component on the target over 'time' seconds.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeOutQuad }

	Hashtable args;
	float elapsed;
	bool move;
	Vector3 from_position;

	public static Hashtable Hash(params object[] pairs) {
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < pairs.Length; i += 2) { table[pairs[i]] = pairs[i + 1]; }
		return table;
	}

	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, false); }
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, true); }

	static void Launch(GameObject target, Hashtable args, bool move) {
		iTween tween = target.AddComponent<iTween>();
		tween.args = args;
		tween.move = move;
		tween.from_position = IsLocal(args) ? target.transform.localPosition : target.transform.position;
	}

	static bool IsLocal(Hashtable args) { return args.ContainsKey("islocal") && (bool)args["islocal"]; }
	static float Number(object o) { return System.Convert.ToSingle(o); }

	void Update() {
		elapsed += Time.deltaTime;
		// Only time, easetype, islocal and the values are read; delay, oncomplete and looping are
		// ignored, unlike iTween.
		float time = args.ContainsKey("time") ? Number(args["time"]) : 1f;
		float t = time <= 0f || elapsed >= time ? 1f : elapsed / time;
		// Any other ease, or none, runs linear here; iTween's default is easeOutExpo.
		float eased = args["easetype"] is EaseType e && e == EaseType.easeOutQuad ? t * (2f - t) : t;
		if (move) {
			Vector3 to = new Vector3(Number(args["x"]), Number(args["y"]), Number(args["z"]));
			Vector3 now = Vector3.Lerp(from_position, to, eased);
			if (IsLocal(args)) { transform.localPosition = now; } else { transform.position = now; }
		} else {
			float from = Number(args["from"]);
			gameObject.SendMessage((string)args["onupdate"], from + (Number(args["to"]) - from) * eased);
		}
		if (t >= 1f) { Destroy(this); }
	}
}
