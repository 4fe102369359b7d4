/*
 * Holds enemy attack master data as a Unity ScriptableObject asset, split into named sheets whose
 * Param rows each describe one attack: damage rate, stat changes, healing, follow-up actions, drop
 * and mana changes, and text.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class Entity_EnemyAttackDataScript : ScriptableObject
{
	public List<Sheet> sheets = new List<Sheet> ();

	[Serializable]
	public class Sheet
	{
        public string name = string.Empty;
		public List<Param> list = new List<Param> ();
	}

	[Serializable]
	public class Param
	{
		public int id;
		public string name;
		/// <summary>
		/// damege_rate is the only float column; the other numeric columns hold whole numbers.
		/// </summary>
		public float damege_rate;
		public int change_atk;
		public int change_def;
		public int change_act;
		public int hard_atk;
		public int hard_def;
		public int hrad_act;
		public int heal_per;
		public int change_pattern;
		public int end_act;
		public int next_act;
		public int per_damege;
		public int self_heal;
		public string change_drop_1;
		public string change_drop_2; 
		public int special;
		public int bgm;
		public string change_mana;
		public string after_text;
	}
}
