/*
 * Loads the six data sheets and checks each reference by indexing the target list with the id it
 * names. Because row n must sit at index n, list[id].id == id proves that the row exists and is
 * filled.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class DataTests : GameTest
{
	// Every id a row refers to is a filled row: battle → enemies, enemy → actions, unit → skills and status.
	[Fact]
	public void EveryReferencedRowIsFilled() {
		var battles = ((Entity_BattleDataScript)Resources.Load("Xls/battle_data")).sheets[0].list;
		var enemies = ((Entity_EnemyDataScript)Resources.Load("Xls/enemy_data")).sheets[0].list;
		var actions = ((Entity_EnemyAttackDataScript)Resources.Load("Xls/enemy_attack_data")).sheets[0].list;
		var units = ((Entity_UnitDataScript)Resources.Load("Xls/unit_data")).sheets[0].list;
		var skills = ((Entity_SkillDataScript)Resources.Load("Xls/skill_data")).sheets[0].list;
		var statuses = ((Entity_UnitStatusDataScript)Resources.Load("Xls/unit_status_data")).sheets[0].list;

		// Each battle from 1 to C.battle_max must have its own id, a different value from 1 to 6,
		// a valid key battle if one is set, and a nonzero first enemy.
		for (int id = 1; id <= C.battle_max; id++) {
			var b = battles[id];
			Assert.Equal(id, b.id);
			Assert.InRange(b.different, 1, 6);
			if (b.key_battle > 0) { Assert.Equal(b.key_battle, battles[b.key_battle].id); }
			foreach (int e in new[] { b.enemy_id_1, b.enemy_id_2, b.enemy_id_3, b.enemy_id_4, b.enemy_id_5, b.enemy_id_6, b.enemy_id_7, b.enemy_id_8, b.enemy_id_9, b.enemy_id_10 }) {
				if (e > 0) { Assert.Equal(e, enemies[e].id); }
			}
			Assert.NotEqual(0, b.enemy_id_1);
		}
		foreach (var e in enemies) {
			// Enemy rows with id 0 are skipped.
			if (e.id == 0) { continue; }
			var used = new List<int> { e.battle_start_act, e.turn_first_act, e.turn_end_act, e.life_75_act, e.life_50_act, e.life_25_act, e.life_10_act };
			// else_act is a semicolon-separated id list; every part must parse as an int, so an
			// empty else_act throws and fails the test.
			foreach (string a in e.else_act.Split(';')) { used.Add(int.Parse(a)); }
			foreach (int a in used) {
				if (a > 0) { Assert.Equal(a, actions[a].id); }
			}
		}
		foreach (var a in actions) {
			// Action rows chain to other actions through next_act and end_act, and change_pattern
			// points at an enemy row.
			if (a.next_act > 0) { Assert.Equal(a.next_act, actions[a.next_act].id); }
			if (a.end_act > 0) { Assert.Equal(a.end_act, actions[a.end_act].id); }
			if (a.change_pattern > 0) { Assert.Equal(a.change_pattern, enemies[a.change_pattern].id); }
		}
		// Only the six starter units are checked for their skills and status row.
		for (int id = 1; id <= 6; id++) {
			var u = units[id];
			Assert.Equal(id, u.id);
			foreach (int s in new[] { u.skill_1, u.skill_2, u.skill_3 }) {
				if (s > 0) { Assert.Equal(s, skills[s].id); }
			}
			Assert.Equal(u.status_id, statuses[u.status_id].id);
		}
	}
}
