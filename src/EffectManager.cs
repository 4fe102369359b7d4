/*
 * Spawns battle visual effects from prefabs and places each copy under a shared effect_point
 * parent, either at a given local position or at the current enemy's position. Scene code reaches
 * the single component through Instance, calls BattleStart to read the saved effect setting, and
 * calls SetEnemyObject before any enemy-targeted effect. When the setting turns effects off, every
 * Show method returns before instantiating anything.
 */
using UnityEngine;

public class EffectManager : MonoBehaviour {
	protected static EffectManager instance;
	[SerializeField] GameObject effect_point;
	/// <summary>
	/// Set only through SetEnemyObject; the enemy-targeted Show methods read its transform, so it
	/// must be assigned before they run.
	/// </summary>
	GameObject enemy_object;
	[SerializeField] GameObject drop_change_effect;
	[SerializeField] GameObject drop_hide_effect;
	[SerializeField] GameObject drop_hide_heart_effect;
	[SerializeField] GameObject drop_hide_poison_effect;
	[SerializeField] GameObject fire_attack_effect;
	[SerializeField] GameObject heavy_fire_attack_effect;
	[SerializeField] GameObject status_up_effect;
	[SerializeField] GameObject status_down_effect;
	[SerializeField] GameObject per_damege_effect;
	[SerializeField] GameObject drain_effect;
	[SerializeField] GameObject barrier_effect;
	[SerializeField] GameObject drop_effect;

	/// <summary>
	/// Reset by each BattleStart from the saved setting and checked first by every Show method.
	/// </summary>
	bool effect_cut;

	public void SetEnemyObject(GameObject set_enemy_object)
	{
		this.enemy_object = set_enemy_object;
	}

	public static EffectManager Instance {
		get {
			if (instance == null) {
				// Looked up lazily on first access and then cached. If no EffectManager is in the
				// scene, the error is logged and null is returned, and each later access searches
				// again.
				instance = (EffectManager)FindObjectOfType(typeof(EffectManager));
				if (instance == null) {
					Debug.LogError("EffectManager Instance Error");
				}
			}
			return instance;
		}
	}

	public void BattleStart()
	{
		effect_cut = false;
		// A saved value of 1 disables effects; any other value, including 0, leaves them on.
		if (SaveManager.LoadEffect() == 1) {
			effect_cut = true;
		}
	}

	public void ShowDropChangeEffect(Vector3 position)
	{
		if (effect_cut) {
			return;
		}

		GameObject effect = Instantiate(drop_change_effect);
		// Parenting first makes the next assignment a position relative to effect_point rather
		// than world space.
		effect.transform.parent = effect_point.transform;
		effect.transform.localPosition = position;
	}

	public void ShowHideDropEffect(Vector3 position, int color)
	{
		if (effect_cut) {
			return;
		}

		GameObject effect = null;

		// color is the drop type as an int: Heart and Poison have their own prefabs, and every
		// other type shares drop_hide_effect.
		if(color == (int)PartyDrop.Types.Heart) {
			effect = Instantiate(drop_hide_heart_effect);
		} else if(color == (int)PartyDrop.Types.Poison) {
			effect = Instantiate(drop_hide_poison_effect);
		} else {
			effect = Instantiate(drop_hide_effect );
		}

		effect.transform.parent = effect_point.transform;
		effect.transform.localPosition = position;
	}

	public void ShowAttackEffect(int damege)
	{
		if (effect_cut) {
			return;
		}

		GameObject effect = null;

		// The split is at 50: a damage of 49 plays the light fire effect with sound 9, while 50 or
		// more plays the heavy one with sound 10.
		if(damege < 50) {
			effect = Instantiate(fire_attack_effect);
			SoundManager.Instance.PlaySE(9);
		} else {
			effect = Instantiate(heavy_fire_attack_effect);
			SoundManager.Instance.PlaySE(10);
		}

		effect.transform.parent = effect_point.transform;
		// The enemy transform's position is assigned as the local position under effect_point.
		effect.transform.localPosition = enemy_object.transform.position;
	}

	public void ShowUpEffect(Vector3 position)
	{
		if (effect_cut) {
			return;
		}

		GameObject effect = Instantiate(status_up_effect);
		effect.transform.parent = effect_point.transform;
		effect.transform.localPosition = position;
	}

	public void ShowDownEffect()
	{
		if (effect_cut) {
			return;
		}

		GameObject effect = Instantiate(status_down_effect);
		effect.transform.parent = effect_point.transform;
		effect.transform.localPosition = enemy_object.transform.position;
	}

	public void ShowPerDamegeEffect()
	{
		if (effect_cut) {
			return;
		}

		GameObject effect = Instantiate(per_damege_effect);
		effect.transform.parent = effect_point.transform;
		effect.transform.localPosition = enemy_object.transform.position;
	}

	public void ShowDrainEffect()
	{
		if (effect_cut) {
			return;
		}

		GameObject effect = Instantiate(drain_effect);
		effect.transform.parent = effect_point.transform;
		effect.transform.localPosition = enemy_object.transform.position;
	}

	public void ShowBarrierEffect()
	{
		if (effect_cut) {
			return;
		}
		GameObject effect = Instantiate(barrier_effect);
		effect.transform.parent = effect_point.transform;
		effect.transform.localPosition = enemy_object.transform.position;
	}

	public void ShowDropEffect()
	{
		if (effect_cut) {
			return;
		}
		GameObject effect = Instantiate(drop_effect);
		effect.transform.parent = effect_point.transform;
		effect.transform.localPosition = enemy_object.transform.position;
	}
}
