/*
 * Runs one dungeon battle. StartBattle loads the three data tables into static fields on first
 * use, sums the selected party's stats and brings in the first enemy. The public methods
 * ResetText, ChainColor, SendDamegeEnemy, EnemyDead, TurnEnd and StartEnemyAction carry a turn
 * from the start of a move through to the enemy's turn. The enemy's actions and the change to the
 * next enemy run through Invoke delays, and enemy_acting, enemy_changing and battle_end make
 * CanMovePazzle false while they are pending. A clear, a loss or a give-up saves a result and
 * opens the result panel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

/// <summary>
/// Battle controller: the party, its HP and mana, the enemy and its turn, spells, and the end of
/// the dungeon. Sits on the object with GameManager and PazzeleManager.
/// </summary>
public class BattleManager : TutorialManager {
	// 毒ドロップ1コンボで受けるダメージ（最大HPの割合）
	private const int poison_damege_rate = 10;
	// 敵の行動の間隔（秒）
	private const float enemy_action_time = 0.3f;
	// 敵を倒してから次の敵までの時間（秒）
	private const float next_enemy_time = 1.0f;
	// ランキングに登録できるターン数
	private const int ranking_turn_max = 50;

	// パズル盤が参照する状態
	public int total_hp;
	/// <summary>
	/// Extra move time from spells this turn. Effect 1 adds 3 on each cast, and TurnEnd sets it
	/// back to 0.
	/// </summary>
	public int turn_extension_num;
	/// <summary>
	/// Set to 6, together with the Heart colour in confirm_drop_color, by spell effect 6.
	/// </summary>
	public int confirm_drop_num;
	public int confirm_drop_color;
	/// <summary>
	/// These destiny flags are ORed in by effect 7 from the casting unit's colours and are all
	/// cleared by TurnEnd.
	/// </summary>
	public bool destiny_white;
	public bool destiny_blue;
	public bool destiny_black;
	public bool destiny_red;
	public bool destiny_green;
	/// <summary>
	/// Set to the Heart colour number by effect 8 and back to 0 by TurnEnd.
	/// </summary>
	public int remove_color;

	[SerializeField]
	private UISprite enemy_sprite;
	[SerializeField]
	private UILabel enemy_name_label, enemy_hp_label, enemy_atk_label, enemy_def_label, enemy_act_label;
	[SerializeField]
	private UILabel hp_label, turn_label, battle_num_label;
	/// <summary>
	/// Index 0 is not used; ShowStatus writes colours 1 to 6.
	/// </summary>
	[SerializeField]
	private UILabel[] mana_label = new UILabel[7];
	[SerializeField]
	private UISprite[] member_sprite = new UISprite[7];
	[SerializeField]
	private GameObject skill_panel;
	/// <summary>
	/// Size 4 for skills 1 to 3; slot 0 is not written here.
	/// </summary>
	[SerializeField]
	private UILabel[] skill_name_label = new UILabel[4];
	[SerializeField]
	private UILabel[] skill_text_label = new UILabel[4];
	[SerializeField]
	private UILabel[] skill_cost_label = new UILabel[4];
	[SerializeField]
	private UILabel skill_caution_label;
	[SerializeField]
	private GameObject result_panel;
	[SerializeField]
	private UILabel result_label;

	/// <summary>
	/// Static, so the first StartBattle loads these tables and later battles in the same run reuse
	/// them.
	/// </summary>
	private static Entity_BattleDataScript battle_data;
	private static Entity_EnemyDataScript enemy_data;
	private static Entity_EnemyAttackDataScript enemy_attack_data;
	/// <summary>
	/// The battle_data row for this dungeon, indexed directly by dungeon id.
	/// </summary>
	private Entity_BattleDataScript.Param battle_param;

	// パーティ（1～6）
	private Unit[] members = new Unit[C.member_max + 1];
	/// <summary>
	/// Summed in StartBattle from each member's Hp, Heal and Cost. total_heal is what one heart
	/// combo restores.
	/// </summary>
	private int total_max_hp;
	private int total_heal;
	/// <summary>
	/// Compared with reasonable_cost to choose ranking entries and result codes.
	/// </summary>
	private int party_cost;
	/// <summary>
	/// Mana per colour 1 to 6, kept between 0 and C.mana_max by addMana.
	/// </summary>
	private int[] mana = new int[7];

	/// <summary>
	/// The turn now being played, starting at 1. TurnEnd increments it, so the number of moves made
	/// is turn - 1.
	/// </summary>
	private int turn = 1;
	/// <summary>
	/// Which enemy is current, starting at 1. Outside muken it stops at 10; in muken it keeps
	/// counting.
	/// </summary>
	private int battle_num = 1;
	/// <summary>
	/// Colours of the current move's combos in order, appended by ChainColor and emptied by
	/// PazzleDamegeReset.
	/// </summary>
	private List<int> combo_colors = new List<int>();

	private bool enemy_acting;
	private bool enemy_changing;
	private bool battle_end;
	/// <summary>
	/// Actions left in this enemy turn, counted down by NextEnemyAction.
	/// </summary>
	private int enemy_action_num;
	/// <summary>
	/// True only for the first action of an enemy turn; it is passed to GetEnemyAction.
	/// </summary>
	private bool first_enemy_action;
	// 防衛: そのターン最初のダメージを減らしたか
	private bool defence_used;
	/// <summary>
	/// The member whose skill panel was opened last; UseSkillButton casts from it.
	/// </summary>
	private int select_member;

	public void SetPm(PazzeleManager set_pm) {
		pm = set_pm;
	}

	/*
	 * 戦闘開始
	 */
	public void StartBattle(int dangeon_id) {
		battle_id = dangeon_id;
		if (battle_data == null) {
			battle_data = Resources.Load("Xls/battle_data") as Entity_BattleDataScript;
			enemy_data = Resources.Load("Xls/enemy_data") as Entity_EnemyDataScript;
			enemy_attack_data = Resources.Load("Xls/enemy_attack_data") as Entity_EnemyAttackDataScript;
		}
		// Row dangeon_id of the first sheet, so row numbers line up with dungeon ids.
		battle_param = battle_data.sheets[0].list[dangeon_id];

		int party_id = PlayerManager.GetPartyId();
		// An empty slot shows icon_empty and adds nothing. Each member has its battle flags reset
		// and BattalionNum set to 1, and its stats are summed. Example: Hp 100, 120 and 80 give
		// total_max_hp 300, so the party starts at 300.
		for (int i = 1; i <= C.member_max; i++) {
			members[i] = PlayerManager.GetUnitParty(party_id, i);
			if (members[i] == null) {
				member_sprite[i].spriteName = "icon_empty";
				continue;
			}
			members[i].RefreshStatus();
			members[i].BattalionNum = 1;
			members[i].bloodrush = false;
			members[i].fateful_hour = false;
			total_max_hp += members[i].Hp;
			total_heal += members[i].Heal;
			party_cost += members[i].Cost;
			member_sprite[i].spriteName = members[i].Icon;
		}
		total_hp = total_max_hp;
		for (int color = 1; color <= 6; color++) {
			mana[color] = 0;
		}

		EffectManager.Instance.BattleStart();
		EffectManager.Instance.SetEnemyObject(enemy_sprite.gameObject);
		SoundManager.Instance.PlayBGM(battle_param.bgm);

		// InitEnemy can run the enemy's battle-start action at once, so HP may already have
		// dropped by the time ShowStatus runs.
		InitEnemy();

		for (int i = 1; i <= C.member_max; i++) {
			if (members[i] != null) {
				DataBaseManager.Instance.SaveUseUnit(members[i].Id);
			}
		}
		ShowStatus();
		CheckTutorial();
	}

	// 今の戦闘数の敵を出す（無間は敵をランダムに選ぶ）
	void InitEnemy() {
		int enemy_id = EnemyIdOfRow(battle_num);
		// In muken the enemy is random. Filled rows are counted from 1 up to the first 0 or to 10.
		// Example: rows 1 to 4 filled and row 5 zero give Random.Range(1, 5), which picks one of
		// rows 1 to 4.
		if (battle_id == C.dangeon_muken) {
			int enemy_num = 0;
			while (enemy_num < 10 && EnemyIdOfRow(enemy_num + 1) > 0) {
				enemy_num++;
			}
			enemy_id = EnemyIdOfRow(Random.Range(1, enemy_num + 1));
		}
		// A new Enemy for each battle number, so changes made to the previous enemy object do not
		// carry over.
		enemy = new Enemy();
		enemy.Init(enemy_id, battle_num);
		enemy_sprite.spriteName = enemy.Image;
		if (enemy.BattleStartAct > 0) {
			EnemyAction(enemy.BattleStartAct);
		}
	}

	// 戦闘データの n 体目の敵ID（0 は終わり）
	int EnemyIdOfRow(int num) {
		// Any number outside 1 to 10 gives 0, which NextEnemy treats as the end of the list.
		switch (num) {
		case 1: return battle_param.enemy_id_1;
		case 2: return battle_param.enemy_id_2;
		case 3: return battle_param.enemy_id_3;
		case 4: return battle_param.enemy_id_4;
		case 5: return battle_param.enemy_id_5;
		case 6: return battle_param.enemy_id_6;
		case 7: return battle_param.enemy_id_7;
		case 8: return battle_param.enemy_id_8;
		case 9: return battle_param.enemy_id_9;
		case 10: return battle_param.enemy_id_10;
		}
		return 0;
	}

	void Update() {
		// Counts down each speech bubble's time. A slot at 0 or below is idle; the slot that
		// crosses 0 this frame has its text cleared and its bubble hidden.
		for (int i = 0; i < hukidasi_disp_time.Length; i++) {
			if (hukidasi_disp_time[i] <= 0) {
				continue;
			}
			hukidasi_disp_time[i] -= Time.deltaTime;
			if (hukidasi_disp_time[i] <= 0) {
				hukidasi_label[i].text = string.Empty;
				hukidasi_sprite_object[i].SetActive(false);
			}
		}
	}

	public bool CanMovePazzle() {
		return !enemy_acting && !enemy_changing && !battle_end;
	}

	/*
	 * ドロップ操作開始：吹き出しを消す。HPが半分以下なら運命の刻
	 */
	public void ResetText() {
		for (int i = 0; i < hukidasi_label.Length; i++) {
			hukidasi_label[i].text = string.Empty;
			hukidasi_sprite_object[i].SetActive(false);
			hukidasi_disp_time[i] = 0;
		}
		// Half HP or less, checked without division. With a maximum of 300, HP 150 sets
		// fateful_hour on every member and 151 does not. TurnEnd clears it again.
		if (total_hp * 2 <= total_max_hp) {
			for (int i = 1; i <= C.member_max; i++) {
				if (members[i] != null) {
					members[i].fateful_hour = true;
				}
			}
		}
	}

	public void ChainColor(int color, int combo) {
		// Colours are queued in call order for SendDamegeEnemy.
		combo_colors.Add(color);
	}

	public void addMana(int color, int num, bool from_drop) {
		// Example: adding 5 to 28 with a maximum of 30 gives 30, and a negative num cannot go
		// below 0. The labels refresh on every call.
		mana[color] = Mathf.Clamp(mana[color] + num, 0, C.mana_max);
		ShowStatus();
	}

	public void PazzleDamegeReset() {
		// Must run before a new move's combos are chained, or earlier colours would count again.
		combo_colors.Clear();
	}

	/*
	 * コンボ毎の攻撃・回復・毒。与えたダメージを返す
	 */
	public int SendDamegeEnemy(int total_combo) {
		// Each colour 1 to 5 in the list makes every living member that can attack in it hit once,
		// so two red combos with two red attackers give four hits. Each heart combo heals
		// total_heal and each poison combo costs 10 percent of max HP. The move's combo and damage
		// totals update the saved records.
		int total_damege = 0;
		foreach (int color in combo_colors) {
			if (color >= 1 && color <= 5) {
				for (int i = 1; i <= C.member_max; i++) {
					Unit unit = members[i];
					if (unit == null || !unit.Exist || !unit.CanAttack(color)) {
						continue;
					}
					// 防御がどれだけ高くても最低1ダメージ
					int damege = Mathf.Clamp(unit.MathDamege(unit.AllAttack) - enemy.Def, 1, int.MaxValue);
					enemy.ToDamege(damege);
					EffectManager.Instance.ShowAttackEffect(damege);
					total_damege += damege;
				}
			} else if (color == (int)PartyDrop.Types.Heart) {
				total_hp = Mathf.Clamp(total_hp + total_heal, 0, total_max_hp);
			} else if (color == (int)PartyDrop.Types.Poison) {
				// 毒ではHPは1までしか減らない
				int poison = Mathf.Clamp(total_max_hp * poison_damege_rate / 100, 1, int.MaxValue);
				total_hp = Mathf.Clamp(total_hp - poison, 1, total_max_hp);
			}
		}

		if (total_combo > SaveManager.LoadMaxCombo()) {
			SaveManager.SaveMaxCombo(total_combo);
		}
		if (total_damege > SaveManager.LoadMaxDamege()) {
			SaveManager.SaveMaxDamege(total_damege);
		}
		ShowStatus();
		return total_damege;
	}

	/*
	 * ターン終了：ターン数、ターン中の効果の解除（敵の能力は敵のターンの後で回復）
	 */
	public void TurnEnd() {
		turn++;
		turn_extension_num = 0;
		destiny_white = false;
		destiny_blue = false;
		destiny_black = false;
		destiny_red = false;
		destiny_green = false;
		remove_color = 0;
		// Reset so that the first hit of the next turn can be reduced again.
		defence_used = false;
		for (int i = 1; i <= C.member_max; i++) {
			if (members[i] != null) {
				members[i].bloodrush = false;
				members[i].fateful_hour = false;
			}
		}
		ShowStatus();
	}

	/*
	 * 敵を倒したか。倒したらマナを得て、少し待って次の敵かクリア
	 */
	public bool EnemyDead() {
		// Calls while the enemy change is pending return true without granting mana again or
		// scheduling a second NextEnemy. A kill gives KillMana to each of colours 1 to 5 but not
		// to colour 6.
		if (enemy.Hp > 0) {
			return false;
		}
		if (enemy_changing || battle_end) {
			return true;
		}
		for (int color = 1; color <= 5; color++) {
			addMana(color, enemy.KillMana, false);
		}
		enemy_changing = true;
		Invoke("NextEnemy", next_enemy_time);
		return true;
	}

	void NextEnemy() {
		if (battle_end) {
			return;
		}
		battle_num++;
		// Outside muken the dungeon is cleared after the tenth enemy or at the first row with id
		// 0. Muken never reaches BattleClear and ends only by loss or give-up.
		if (battle_id != C.dangeon_muken && (battle_num > 10 || EnemyIdOfRow(battle_num) == 0)) {
			BattleClear();
			return;
		}
		for (int i = 1; i <= C.member_max; i++) {
			if (members[i] != null) {
				members[i].BattalionNum = battle_num;
			}
		}
		InitEnemy();
		enemy_changing = false;
		ShowStatus();
		// Checked after the new enemy appears, because its battle-start action may already have
		// brought HP to 0.
		if (total_hp <= 0) {
			BattleLost();
			return;
		}
		CheckTutorial();
		pm.EndEnemyAction();
	}

	/*
	 * 敵のターン：Act 回行動し、ターン終わりに EndAct
	 */
	public void StartEnemyAction() {
		// Actions run one every 0.3 seconds through Invoke, the first 0.3 seconds after this call.
		// CanMovePazzle stays false until NextEnemyAction finishes the turn.
		enemy_acting = true;
		enemy.StartTurn();
		enemy_action_num = enemy.Act;
		first_enemy_action = true;
		Invoke("NextEnemyAction", enemy_action_time);
	}

	/// <summary>
	/// Each call does one step and schedules the next. The enemy's Act actions come first, then a
	/// pending EndAct once (cleared before it runs), then the enemy's TurnEnd and handing control
	/// back. With Act 2 and an EndAct the steps are action, action, end action, finish, each 0.3
	/// seconds apart.
	/// </summary>
	void NextEnemyAction() {
		if (battle_end) {
			return;
		} else if (enemy_action_num > 0) {
			enemy_action_num--;
			EnemyAction(enemy.GetEnemyAction(first_enemy_action, enemy_action_num));
			first_enemy_action = false;
		} else if (enemy.EndAct > 0) {
			int end_act = enemy.EndAct;
			enemy.EndAct = 0;
			EnemyAction(end_act);
		} else {
			enemy.TurnEnd();
			ShowStatus();
			enemy_acting = false;
			CheckTutorial();
			pm.EndEnemyAction();
			return;
		}
		// A loss stops the chain at once, and battle_end makes any call still pending return
		// early.
		if (total_hp <= 0) {
			BattleLost();
			return;
		}
		Invoke("NextEnemyAction", enemy_action_time);
	}

	/*
	 * 敵の行動（enemy_attack_data の行）
	 */
	void EnemyAction(int act_id) {
		Entity_EnemyAttackDataScript.Param act = enemy_attack_data.sheets[0].list[act_id];
		SetHukidasi(0, act.name);

		if (act.damege_rate > 0) {
			// damege_rate is a multiplier: 1.5 with Atk 20 sends 30, with the fraction dropped by
			// the int cast. The damage goes through ToDamegeParty, so the defence reduction
			// applies.
			ToDamegeParty((int)(act.damege_rate * enemy.Atk));
		}
		enemy.Atk += act.change_atk;
		enemy.Def += act.change_def;
		enemy.Act += act.change_act;
		// The hard_ values set a base stat to the Pure value plus the offset, instead of adding to
		// the current value.
		if (act.hard_atk != 0) { enemy.BaseAtk = enemy.PureAtk + act.hard_atk; }
		if (act.hard_def != 0) { enemy.BaseDef = enemy.PureDef + act.hard_def; }
		if (act.hrad_act != 0) { enemy.BaseAct = enemy.PureAct + act.hrad_act; }
		// Heals are passed as negative damage: heal_per 10 on 500 max HP restores 50.
		if (act.heal_per > 0) { enemy.ToDamege(-enemy.MaxHp * act.heal_per / 100); }
		if (act.self_heal > 0) { enemy.ToDamege(-act.self_heal); }
		if (act.per_damege > 0) {
			// Takes a share of current HP, bypassing the defence reduction and the clamp: 25
			// percent of 200 leaves 150.
			total_hp -= total_hp * act.per_damege / 100;
		}
		ChangeDrop(act.change_drop_1);
		ChangeDrop(act.change_drop_2);
		if (act.special > 0) { pm.UseEnemySpecial(act.special); }
		if (!string.IsNullOrEmpty(act.change_mana)) {
			// The cell holds "colour;amount": for example, 3;-2 takes 2 mana of colour 3, clamped
			// at 0.
			string[] change = act.change_mana.Split(';');
			addMana(int.Parse(change[0]), int.Parse(change[1]), false);
		}
		if (act.change_pattern > 0) {
			// The enemy_data row chosen by change_pattern replaces the enemy's turn actions and
			// its life-threshold actions.
			Entity_EnemyDataScript.Param pattern = enemy_data.sheets[0].list[act.change_pattern];
			enemy.TurnFirstAct = pattern.turn_first_act;
			enemy.TurnEndAct = pattern.turn_end_act;
			enemy.Life75Act = pattern.life_75_act;
			enemy.Life50Act = pattern.life_50_act;
			enemy.Life25Act = pattern.life_25_act;
			enemy.Life10Act = pattern.life_10_act;
			enemy.ElseAct = pattern.else_act;
		}
		// next_act is copied even when it is 0, while end_act replaces a pending end action only
		// when it is positive.
		enemy.NextAct = act.next_act;
		if (act.end_act > 0) { enemy.EndAct = act.end_act; }
		if (act.bgm > 0) { SoundManager.Instance.PlayBGM(act.bgm); }
		if (!string.IsNullOrEmpty(act.after_text)) { pm.ShowText(act.after_text); }
		ShowStatus();
	}

	// "旧色;新色" をパズル盤に
	void ChangeDrop(string change_drop) {
		if (string.IsNullOrEmpty(change_drop)) {
			return;
		}
		string[] colors = change_drop.Split(';');
		pm.EnemySkill(int.Parse(colors[0]), int.Parse(colors[1]));
	}

	// パーティへのダメージ。防衛(13)はターン最初のダメージを減らす
	void ToDamegeParty(int damege) {
		// Only the first damage of a turn is reduced, by the sum of every member's
		// CheckPassiveNum(13). That first hit uses up the reduction even when no member has it.
		// Example: values 5 and 3 cut a 20 hit to 12, and a cut past 0 gives 0 damage, not
		// healing.
		if (!defence_used) {
			defence_used = true;
			Skill defence = new Skill();
			defence.init(13);
			for (int i = 1; i <= C.member_max; i++) {
				if (members[i] != null && members[i].CheckPassiveNum(13) > 0) {
					damege -= members[i].CheckPassiveNum(13);
					SetHukidasi(i, defence.Name);
				}
			}
		}
		if (damege < 0) {
			damege = 0;
		}
		total_hp = Mathf.Clamp(total_hp - damege, 0, total_max_hp);
	}

	/*
	 * クリア
	 */
	void BattleClear() {
		battle_end = true;
		// Party cost at or under reasonable_cost decides the saved clear state, the ranking entry
		// and result code 4 instead of 1.
		bool reasonable = party_cost <= battle_param.reasonable_cost;
		int gold = PlayerManager.MathGetGold(battle_id, party_cost, battle_param.reasonable_cost, battle_param.different);
		PlayerManager.Gold += gold;

		if (reasonable) {
			SaveManager.SaveBattleData(battle_id, (int)BattleData.ClearedUnderCost);
		} else if (SaveManager.LoadBattleData(battle_id) == (int)BattleData.NotCleared) {
			SaveManager.SaveBattleData(battle_id, (int)BattleData.Cleared);
		}
		if (battle_id == C.tutorial_dangeon_max) {
			SaveManager.SaveClearTutorial(3);
		}
		// turn は次に表示するターンなので、行った手数は turn - 1
		if (reasonable && turn - 1 <= ranking_turn_max) {
			SaveRanking(turn - 1);
		}
		DataBaseManager.Instance.SaveDangeonResult(battle_id, reasonable ? 4 : 1);
		ShowResult("过关!\n获得" + gold + "G");
	}

	/*
	 * 全滅
	 */
	void BattleLost() {
		battle_end = true;
		bool reasonable = party_cost <= battle_param.reasonable_cost;
		if (battle_id == C.dangeon_muken) {
			// 無間は倒した敵の数をターンの欄に
			if (reasonable) {
				SaveRanking(battle_num - 1);
			}
			DataBaseManager.Instance.SaveMukenResult(enemy.Id);
		}
		DataBaseManager.Instance.SaveDangeonResult(battle_id, reasonable ? 5 : 2);
		ShowResult("全灭…");
	}

	public void SelectGiveUpButton() {
		// The tap sound plays even after the battle has ended. Otherwise battle_end makes any
		// pending enemy step or enemy change return, and the result is saved as code 6 or 3.
		SoundManager.Instance.PlaySE(SoundManager.SE.TAP);
		if (battle_end) {
			return;
		}
		battle_end = true;
		DataBaseManager.Instance.SaveDangeonResult(battle_id, party_cost <= battle_param.reasonable_cost ? 6 : 3);
		ShowResult("放弃了");
	}

	void SaveRanking(int ranking_turn) {
		// Empty slots are saved as unit id 0, six ids in party order.
		int[] unit_ids = new int[C.member_max + 1];
		for (int i = 1; i <= C.member_max; i++) {
			unit_ids[i] = members[i] == null ? 0 : members[i].Id;
		}
		DataBaseManager.Instance.SaveDangeonRanking(battle_id, party_cost, ranking_turn, unit_ids[1], unit_ids[2], unit_ids[3], unit_ids[4], unit_ids[5], unit_ids[6]);
	}

	void ShowResult(string text) {
		ShowStatus();
		result_panel.SetActive(true);
		result_label.text = text;
	}

	public void SelectResultCloseButton() {
		SoundManager.Instance.PlaySE(SoundManager.SE.TAP);
		SceneManager.LoadSceneAsync("menu");
	}

	/*
	 * メンバー選択：スキルパネルを開く
	 */
	public void SelectMemberButton(int member_num) {
		SoundManager.Instance.PlaySE(SoundManager.SE.TAP);
		// An empty slot only plays the sound. Otherwise the panel shows skills 1 to 3, with blank
		// labels for missing skills, and clears the previous warning.
		if (members[member_num] == null) {
			return;
		}
		select_member = member_num;
		skill_panel.SetActive(true);
		skill_caution_label.text = string.Empty;
		for (int i = 1; i <= 3; i++) {
			Skill skill = members[member_num].GetSkill(i);
			skill_name_label[i].text = skill == null ? string.Empty : skill.Name;
			skill_text_label[i].text = skill == null ? string.Empty : skill.Text;
			skill_cost_label[i].text = skill == null ? string.Empty : skill.HardManaCost();
		}
	}

	public void SpecllCancelButton() {
		skill_panel.SetActive(false);
	}

	/*
	 * 符卡技の施放（ドロップ操作を始められる時だけ）
	 */
	public void UseSkillButton(int skill_num) {
		SoundManager.Instance.PlaySE(SoundManager.SE.TAP);
		Unit unit = members[select_member];
		Skill skill = unit == null ? null : unit.GetSkill(skill_num);
		// Passive skills, and casts made while a move cannot start or the press is down, do
		// nothing and show no warning.
		if (skill == null || skill.IsPassive || !pm.CanMovePazzle() || !pm.MouseUp()) {
			return;
		}
		if (!unit.Exist) {
			skill_caution_label.text = "该角色无法行动";
			return;
		}
		// Indexed by colour 1 to 5 like mana; slot 0 is a placeholder.
		int[] cost = { 0, skill.CostWhite, skill.CostBlue, skill.CostBlack, skill.CostRed, skill.CostGreen };
		// X: 消費色の魔力をすべて使う
		int x = 0;
		// For an X skill, every colour it costs goes into x and is emptied. Example: blue 3 and
		// red 4 in its cost give x = 7, and both drop to 0. Other colours must still cover their
		// fixed cost, and nothing is spent until every check has passed.
		for (int color = 1; color <= 5; color++) {
			if (skill.CostX && cost[color] > 0) {
				x += mana[color];
			} else if (mana[color] < cost[color]) {
				skill_caution_label.text = "魔力不足";
				return;
			}
		}
		if (skill.CostX && x == 0) {
			skill_caution_label.text = "魔力不足";
			return;
		}
		for (int color = 1; color <= 5; color++) {
			mana[color] = skill.CostX && cost[color] > 0 ? 0 : mana[color] - cost[color];
		}

		// Paying life cannot kill the party, because HP stays at least 1.
		total_hp = Mathf.Clamp(total_hp - skill.PayLife, 1, total_max_hp);
		if (skill.ToDamege > 0) {
			enemy.ToDamege(skill.ToDamege);
			EffectManager.Instance.ShowAttackEffect(skill.ToDamege);
		}
		pm.UseSkill(skill.Id, x);
		pm.AfterUseSkill(skill.Id, x);
		// 同じ色の符卡技を使ったメンバーは涌血
		for (int i = 1; i <= C.member_max; i++) {
			for (int color = 1; color <= 5; color++) {
				if (members[i] != null && cost[color] > 0 && members[i].CanAttack(color)) {
					members[i].bloodrush = true;
				}
			}
		}
		SkillEffect(skill, unit, select_member);

		skill_panel.SetActive(false);
		ShowStatus();
		// Lets spell damage finish off the enemy, scheduling the next one as a move would.
		EnemyDead();
	}

	/*
	 * 符卡技の効果
	 */
	void SkillEffect(Skill skill, Unit unit, int member_num) {
		// Effect numbers not listed change nothing beyond the mana, life and damage already
		// handled in UseSkillButton.
		switch (skill.Effect) {
		case 1: // 操作時間延長
			turn_extension_num += 3;
			EffectManager.Instance.ShowUpEffect(hukidasi_sprite_object[member_num].transform.position);
			break;
		case 2: // 敵の攻撃ダウン
			// Example: PureAtk 30 lowers Atk by 11, and PureAtk 2 lowers it by 1.
			enemy.Atk -= enemy.PureAtk / 3 + 1;
			EffectManager.Instance.ShowDownEffect();
			break;
		case 3: // 敵の防御ダウン
			enemy.Def -= 2;
			EffectManager.Instance.ShowDownEffect();
			break;
		case 4: // 敵の速度ダウン
			enemy.Act -= 1;
			EffectManager.Instance.ShowDownEffect();
			break;
		case 5: // 頭蓋骨折：敵の回復を封じる
			enemy.skullcrack = true;
			EffectManager.Instance.ShowBarrierEffect();
			break;
		case 6: // 確定：次に落ちる6個を回復ドロップに
			confirm_drop_num = 6;
			confirm_drop_color = (int)PartyDrop.Types.Heart;
			EffectManager.Instance.ShowDropEffect();
			break;
		case 7: // 運命：自分の色のドロップが落ちやすい
			destiny_white |= unit.White;
			destiny_blue |= unit.Blue;
			destiny_black |= unit.Black;
			destiny_red |= unit.Red;
			destiny_green |= unit.Green;
			EffectManager.Instance.ShowDropEffect();
			break;
		case 8: // 消去：回復ドロップが落ちない
			remove_color = (int)PartyDrop.Types.Heart;
			EffectManager.Instance.ShowDropEffect();
			break;
		case 9: // 割合ダメージ：敵の今のHPの2割
			// Integer division: 57 HP takes 11, and under 5 HP takes 0.
			enemy.ToDamege(enemy.Hp / 5);
			EffectManager.Instance.ShowPerDamegeEffect();
			break;
		case 10: // 吸収：与えたダメージ分回復
			// Heals by the skill's fixed ToDamege value, not by any bonus damage dealt.
			total_hp = Mathf.Clamp(total_hp + skill.ToDamege, 1, total_max_hp);
			EffectManager.Instance.ShowDrainEffect();
			break;
		}
	}

	// 敵・パーティ・マナ・ターンの表示
	void ShowStatus() {
		// Rewrites every label on each call, so it can follow any change. It reads enemy, so
		// InitEnemy must have run first.
		enemy_name_label.text = enemy.Name;
		enemy_hp_label.text = enemy.Hp + "/" + enemy.MaxHp;
		enemy_atk_label.text = enemy.Atk.ToString();
		enemy_def_label.text = enemy.Def.ToString();
		enemy_act_label.text = enemy.Act.ToString();
		hp_label.text = total_hp + "/" + total_max_hp;
		for (int color = 1; color <= 6; color++) {
			mana_label[color].text = mana[color].ToString();
		}
		turn_label.text = turn + "回合";
		battle_num_label.text = "战斗" + battle_num;
	}
}
