/*
 * Holds the player's persistent progress in static state: gold, a shadow purchase count, the owned
 * unit list, a running unit serial number and five party line-ups, plus the chosen dungeon and
 * party. The static constructor loads saved values on first use, and the gold and shadow setters
 * and every party edit write through to SaveManager at once. Party slots store unit serial numbers
 * (TotalUnitId), with 0 meaning empty, and GetUnitParty resolves them back to Unit objects by
 * searching have_unit. MathGetGold computes a battle's gold reward from the stage's saved clear
 * state and the party cost.
 */
using UnityEngine;
using System.Collections;

public static class PlayerManager {
	//いくつか所持
	private static int gold = 100000;
	private static int shadow_buy_num = 0;

	//所持ユニットのリスト
	public static ArrayList have_unit = new ArrayList();
	/// <summary>
	/// Next serial number handed out by AddUnit; starting from 1 keeps serials apart from the 0
	/// that marks an empty party slot.
	/// </summary>
	private static int total_unit_id = 1;

	//パーティ編成
	private static int[] battle_party_1 = new int[7];
	private static int[] battle_party_2 = new int[7];
	private static int[] battle_party_3 = new int[7];
	private static int[] battle_party_4 = new int[7];
	private static int[] battle_party_5 = new int[7];

	//ダンゲンId
	private static int dangeon_id = 1;

	//パーティId
	private static int party_id = 1;

	//初期化
	static PlayerManager()
	{
		// 保存されたパーティを読み込む
		for (int i = 1; i <= C.member_max; i++) {
			// Slots run from 1 to C.member_max, so these loops never touch index 0 of each
			// seven-element array; a slot holds a unit serial number, or 0 when empty.
			battle_party_1 [i] = SaveManager.LoadParty(1, i);
			battle_party_2 [i] = SaveManager.LoadParty(2, i);
			battle_party_3 [i] = SaveManager.LoadParty(3, i);
			battle_party_4 [i] = SaveManager.LoadParty(4, i);
			battle_party_5 [i] = SaveManager.LoadParty(5, i);
		}

		gold = SaveManager.LoadGold();
		shadow_buy_num = SaveManager.LoadShadowBuyNum();
		total_unit_id = SaveManager.LoadTotalUnitId();

		// A loaded 0 is treated as no saved counter, so numbering restarts at 1.
		if (total_unit_id == 0) {
			total_unit_id = 1;
		}
	}

	public static int TotalUnitId
	{
		get
		{
			return total_unit_id;
		}
		set
		{
			total_unit_id = value;
		}
	}

	//所持ユニットとパーティをリセット
	public static void ResetParty()
	{
		// The unit list and serial counter are reset only in memory; the party slots below are
		// zeroed both in memory and in save data.
		have_unit = new ArrayList();
		total_unit_id = 1;

		for (int i = 1; i <= C.member_max; i++) {
			battle_party_1 [i] = 0;
			battle_party_2 [i] = 0;
			battle_party_3 [i] = 0;
			battle_party_4 [i] = 0;
			battle_party_5 [i] = 0;

			SaveManager.saveParty(1, i, 0);
			SaveManager.saveParty(2, i, 0);
			SaveManager.saveParty(3, i, 0);
			SaveManager.saveParty(4, i, 0);
			SaveManager.saveParty(5, i, 0);
		}
	}

	//所持ユニットリセット
	public static void ResetHaveUnit()
	{
		have_unit = new ArrayList();
		// Unlike ResetParty, the counter is reloaded from save data, so units added afterwards
		// continue the saved numbering.
		total_unit_id = SaveManager.LoadTotalUnitId();
		if (total_unit_id == 0) {
			total_unit_id = 1;
		}
	}

	//所持ユニットに追加
	public static void AddUnit(int unit_id, int set_total_unit_id = -1) 
	{
		Unit add_unit = new Unit();
		add_unit.init(unit_id);

		// -1 means a new unit: it takes the current counter and the counter advances, e.g. counter
		// 5 gives serial 5 and leaves 6. Any other value restores a unit, storing one less than
		// the value passed, and skips the save calls below.
		if (set_total_unit_id == -1) {
			add_unit.TotalUnitId = total_unit_id++;
		} else {
			add_unit.TotalUnitId = set_total_unit_id - 1;
		}

		have_unit.Add(add_unit);
		if (set_total_unit_id == -1) {
			SaveManager.SaveTotalUnitId(total_unit_id);
			SaveManager.saveUnit(unit_id, total_unit_id);
		}
	}

	//所持ユニットにあるか確認
	public static bool AddUnitCheck(int unit_id) {
		// Matches by unit type Id, not by serial number; HaveUnitNum counts the same matches.
		foreach(Unit unit in have_unit) {
			if(unit.Id == unit_id) {
				return true;
			}
		}

		return false;
	}

	//所持ユニット数を確認
	public static int HaveUnitNum(int unit_id) {
		int check_num = 0;

		foreach(Unit unit in have_unit) {
			if(unit.Id == unit_id) {
				check_num++;
			}
		}

		return check_num;
	}

	//指定した所持ユニットを所得
	public static Unit GetUnit(int total_unit_id) 
	{
		// Linear search by serial number; returns null when no owned unit has it.
		foreach(Unit unit in have_unit) {
			if(unit.TotalUnitId == total_unit_id) {
				return unit;
			}
		}
		return null;
	}

	// 所持金
	public static int Gold
	{
		get
		{
			return gold;
		}
		set
		{
			// Every write saves at once, so an update like Gold += n stores the new total
			// immediately.
			gold = value;
			SaveManager.SaveGold(gold);
		}
	}

	// シャドウ購入数
	public static int ShadowBuyNum
	{
		get
		{
			return shadow_buy_num;
		}
		set
		{
			shadow_buy_num = value;
			SaveManager.ShadowBuyNum(shadow_buy_num);
		}
	}

	//パーティ編成
	public static void SetUnitParty(int party_num, int total_unit_id) {
		// The five branches differ only in the array and the save index. A serial already in the
		// party makes the call a no-op; otherwise it fills the first empty slot and is saved. If
		// every slot is full, or party_num is outside 1 to 5, nothing changes.
		if (party_num == 1) {
			for (int i = 1; i <= C.member_max; i++) {
				if (battle_party_1 [i] == total_unit_id) {
					return;
				}
			}
			for (int i = 1; i <= C.member_max; i++) {
				if (battle_party_1 [i] == 0) {
					battle_party_1 [i] = total_unit_id;
					SaveManager.saveParty(1, i, total_unit_id);
					break;
				}
			}
		} else if (party_num == 2) {
			for (int i = 1; i <= C.member_max; i++) {
				if (battle_party_2 [i] == total_unit_id) {
					return;
				}
			}
			for (int i = 1; i <= C.member_max; i++) {
				if (battle_party_2 [i] == 0) {
					battle_party_2 [i] = total_unit_id;
					SaveManager.saveParty(2, i, total_unit_id);
					break;
				}
			}
		} else if (party_num == 3) {
			for (int i = 1; i <= C.member_max; i++) {
				if (battle_party_3 [i] == total_unit_id) {
					return;
				}
			}
			for (int i = 1; i <= C.member_max; i++) {
				if (battle_party_3 [i] == 0) {
					battle_party_3 [i] = total_unit_id;
					SaveManager.saveParty(3, i, total_unit_id);
					break;
				}
			}
		} else if (party_num == 4) {
			for (int i = 1; i <= C.member_max; i++) {
				if (battle_party_4 [i] == total_unit_id) {
					return;
				}
			}
			for (int i = 1; i <= C.member_max; i++) {
				if (battle_party_4 [i] == 0) {
					battle_party_4 [i] = total_unit_id;
					SaveManager.saveParty(4, i, total_unit_id);
					break;
				}
			}
		} else if (party_num == 5) {
			for (int i = 1; i <= C.member_max; i++) {
				if (battle_party_5 [i] == total_unit_id) {
					return;
				}
			}
			for (int i = 1; i <= C.member_max; i++) {
				if (battle_party_5 [i] == 0) {
					battle_party_5 [i] = total_unit_id;
					SaveManager.saveParty(5, i, total_unit_id);
					break;
				}
			}
		}
	}

	//パーティリセット
	public static void ResetUnitParty(int party_num) {
		if (party_num == 1) {
			for (int i = 1; i <= C.member_max; i++) {
				battle_party_1 [i] = 0;
				SaveManager.saveParty(1, i, 0);
			}
		} else if (party_num == 2) {
			for (int i = 1; i <= C.member_max; i++) {
				battle_party_2 [i] = 0;
				SaveManager.saveParty(2, i, 0);
			}
		} else if (party_num == 3) {
			for (int i = 1; i <= C.member_max; i++) {
				battle_party_3 [i] = 0;
				SaveManager.saveParty(3, i, 0);
			}
		} else if (party_num == 4) {
			for (int i = 1; i <= C.member_max; i++) {
				battle_party_4 [i] = 0;
				SaveManager.saveParty(4, i, 0);
			}
		} else if (party_num == 5) {
			for (int i = 1; i <= C.member_max; i++) {
				battle_party_5 [i] = 0;
				SaveManager.saveParty(5, i, 0);
			}
		}
	}

	//パーティ解除
	public static void RemoveUnitParty(int party_num, int last_remove_total_unit_id) {
		// Clears every slot holding the given serial and saves each as 0; the other members keep
		// their slots, so gaps can remain.
		if (party_num == 1) {
			for (int i = 1; i <= C.member_max; i++) {
				if (battle_party_1 [i] == last_remove_total_unit_id) {
					battle_party_1 [i] = 0;
					SaveManager.saveParty(1, i, 0);
				}
			}
		} else if (party_num == 2) {
			for (int i = 1; i <= C.member_max; i++) {
				if (battle_party_2 [i] == last_remove_total_unit_id) {
					battle_party_2 [i] = 0;
					SaveManager.saveParty(2, i, 0);
				}
			}
		} else if (party_num == 3) {
			for (int i = 1; i <= C.member_max; i++) {
				if (battle_party_3 [i] == last_remove_total_unit_id) {
					battle_party_3 [i] = 0;
					SaveManager.saveParty(3, i, 0);
				}
			}
		} else if (party_num == 4) {
			for (int i = 1; i <= C.member_max; i++) {
				if (battle_party_4 [i] == last_remove_total_unit_id) {
					battle_party_4 [i] = 0;
					SaveManager.saveParty(4, i, 0);
				}
			}
		} else if (party_num == 5) {
			for (int i = 1; i <= C.member_max; i++) {
				if (battle_party_5 [i] == last_remove_total_unit_id) {
					battle_party_5 [i] = 0;
					SaveManager.saveParty(5, i, 0);
				}
			}
		}
	}

	//指定したパーティを所得
	public static Unit GetUnitParty(int party_num, int party_sort) {

		int total_unit_id = 0;
		// These ifs are not chained with else, but party_num matches at most one of them. An
		// unknown party_num leaves 0 and returns null.
		if (party_num == 1) {
			total_unit_id = battle_party_1 [party_sort];
		} if (party_num == 2) {
			total_unit_id = battle_party_2 [party_sort];
		} if (party_num == 3) {
			total_unit_id = battle_party_3 [party_sort];
		} if (party_num == 4) {
			total_unit_id = battle_party_4 [party_sort];
		} if (party_num == 5) {
			total_unit_id = battle_party_5 [party_sort];
		}

		// An empty slot returns null, and so does a serial that no owned unit has.
		if (total_unit_id == 0) {
			return null;
		}
		foreach(Unit unit in have_unit) {
			if(unit.TotalUnitId == total_unit_id) {
				return unit;
			}
		}

		return null;
	}

	/// <summary>
	/// Sorts have_unit in place. Patterns up to SortPattern.Cost use a bubble sort that repeats
	/// passes until one makes no swap: Get orders by ascending serial, the other patterns by
	/// descending value, and equal units keep their relative order. Larger pattern values group
	/// units by color instead.
	/// </summary>
	public static void SortHaveUnit(int sort_pattern) {
		SoundManager.Instance.PlaySE (SoundManager.SE.TAP);

		bool is_change_unit = true;
		if (sort_pattern <= (int)SortPattern.Cost) {
			while (is_change_unit) {
				is_change_unit = false;
				for (int i = 0; i < have_unit.Count - 1; i++) {
					Unit unit_1 = (Unit)have_unit [i];
					Unit unit_2 = (Unit)have_unit [i + 1];

					if (sort_pattern == (int)SortPattern.Get && unit_1.TotalUnitId > unit_2.TotalUnitId
						||
						sort_pattern == (int)SortPattern.Rarity && unit_1.Rare < unit_2.Rare
						||
						sort_pattern == (int)SortPattern.Hp && unit_1.Hp < unit_2.Hp
						||
						sort_pattern == (int)SortPattern.Atk && unit_1.Atk < unit_2.Atk
						||
						sort_pattern == (int)SortPattern.Heal && unit_1.Heal < unit_2.Heal
						||
						sort_pattern == (int)SortPattern.Cost && unit_1.Cost < unit_2.Cost
					) {
						have_unit [i] = unit_2;
						have_unit [i + 1] = unit_1;
						is_change_unit = true;
					}
				}
			}
		} else {
			ArrayList white_unit = new ArrayList();
			ArrayList blue_unit = new ArrayList();
			ArrayList black_unit = new ArrayList();
			ArrayList red_unit = new ArrayList();
			ArrayList green_unit = new ArrayList();
			ArrayList other_unit = new ArrayList();
			// have_unit_copy refers to the same list object; have_unit is then pointed at a new
			// list, so the old order is read while the new one is built.
			ArrayList have_unit_copy = have_unit;

			have_unit = new ArrayList();

			for (int i = 0; i < have_unit_copy.Count; i++) {
				Unit unit = (Unit)have_unit_copy [i];
				// A unit joins a color group only when exactly that one flag is set; units with
				// several colors or none go to other_unit. Groups are appended white, blue, black,
				// red, green, other, each keeping its previous order.
				if (unit.White == true && unit.Blue == false
					&& unit.Black == false && unit.Red == false && unit.Green == false) {
					white_unit.Add(unit);
				} else if (unit.White == false && unit.Blue == true
					&& unit.Black == false && unit.Red == false && unit.Green == false) {
					blue_unit.Add(unit);
				} else if (unit.White == false && unit.Blue == false
					&& unit.Black == true && unit.Red == false && unit.Green == false) {
					black_unit.Add(unit);
				} else if (unit.White == false && unit.Blue == false
					&& unit.Black == false && unit.Red == true && unit.Green == false) {
					red_unit.Add(unit);
				} else if (unit.White == false && unit.Blue == false
					&& unit.Black == false && unit.Red == false && unit.Green == true) {
					green_unit.Add(unit);
				} else {
					other_unit.Add(unit);
				}
			}
			have_unit.AddRange(white_unit);
			have_unit.AddRange(blue_unit);
			have_unit.AddRange(black_unit);
			have_unit.AddRange(red_unit);
			have_unit.AddRange(green_unit);
			have_unit.AddRange(other_unit);
		}
	}

	//選択のダンゲンIdを設定
	public static void SetDangeonId(int set_dangeon_id) {
		dangeon_id = set_dangeon_id;
	}

	//選択のダンゲンIdを所得
	public static int GetDangeonId() {
		return dangeon_id;
	}

	//選択のパーティIdを設定
	public static void SetPartyId(int set_party_id) {
		party_id = set_party_id;
	}

	//選択のパーティIdを所得
	public static int GetPartyId() {
		return party_id;
	}

	//ゴールドの変動を計算
	public static int MathGetGold(int battle_id, int total_cost, int reasonable_cost, int different) {
		// The stage's saved clear state decides both the flat bonus and whether the full cost
		// reward is paid.
		int battle_data = SaveManager.LoadBattleData (battle_id);
		int get_gold = 0;

		// The flat 500 gold bonus applies only until the stage is cleared under the reasonable cost.
		if (battle_data == (int)BattleData.NotCleared || battle_data == (int)BattleData.Cleared) {
			get_gold = 500;
		}

		// The base reward is reasonable_cost × different × 75, scaled up for different 4 to 6:
		// with reasonable_cost 5 and different 4 it is 1500, doubled to 3000; different 5 triples
		// it and 6 multiplies it by five.
		int math_cost = reasonable_cost * different * 75;
		if (different == 4) {
			math_cost = math_cost * 2;
		} else if (different == 5) {
			math_cost = math_cost * 3;
		} else if (different == 6) {
			math_cost = math_cost * 5;
		}

		// Full reward only until the stage is cleared under the reasonable cost, and only when the
		// party stays within that cost; otherwise a party within cost keeps a fifth and one over
		// cost keeps a sixteenth, e.g. 2250 becomes 450 or 140.
		if ((battle_data == (int)BattleData.NotCleared || battle_data == (int)BattleData.Cleared) 
			&& total_cost <= reasonable_cost)
		{
			
		} else	if (total_cost <= reasonable_cost) {
		 	// Integer division truncates any remainder.
		 	math_cost = math_cost / 5;
		} else {
			math_cost = math_cost / 16;
		}

		// Adds the flat bonus, if earned, to the scaled cost reward.
		return get_gold + math_cost;
	}
}
