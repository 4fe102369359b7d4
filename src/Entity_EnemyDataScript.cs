/*
 * Enemy definitions kept as a Unity ScriptableObject asset: a list of named sheets, each holding
 * Param rows with an id, name, image name, combat stats, a kill_mana value and several integer act
 * fields.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class Entity_EnemyDataScript : ScriptableObject {
	/// <summary>
	/// Sheets are read by position, as EvaluationManager does with sheets[0] on the unit status
	/// asset.
	/// </summary>
	public List<Entity_EnemyDataScript.Sheet> sheets = new List<Entity_EnemyDataScript.Sheet>();

	[Serializable]
	public class Sheet {
		public string name = string.Empty;
		public List<Param> list = new List<Param>();
	}

	[Serializable]
	public class Param {
		public int	id;
		public string	name;
		public string	image;
		public int	hp;
		public int	atk;
		public int	def;
		public int	act;
		public int	kill_mana;
		public int  battle_start_act;
		public int  turn_first_act;
		public int  turn_end_act;
		public int  life_75_act;
		public int  life_50_act;
		public int  life_25_act;
		public int  life_10_act;
		public string  else_act;
	}
}
