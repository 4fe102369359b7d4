/*
 * Holds battle master data as a Unity ScriptableObject asset, split into named sheets of Param
 * rows; each row carries an id, ten enemy id columns, and music, background and text fields.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/* 戦闘データ */
public class Entity_BattleDataScript : ScriptableObject
{
	public List<Sheet> sheets = new List<Sheet> ();

    /*
     スプレットシート
     */
	[Serializable]
	public class Sheet
	{
        public string name = string.Empty;
		public List<Param> list = new List<Param> ();
	}

	/// <summary>
	/// Serializable lets Unity store these rows inside the asset.
	/// </summary>
	[Serializable]
	public class Param
	{
		public int id;
		public string name;
		public string memo;
		public int different;
		public int reasonable_cost;
		public int enemy_id_1;
		public int enemy_id_2;
		public int enemy_id_3;
		public int enemy_id_4;
		public int enemy_id_5;
		public int enemy_id_6;
		public int enemy_id_7;
		public int enemy_id_8;
		public int enemy_id_9;
		public int enemy_id_10;
		public int bgm;
		public int key_battle;
		public string back;
		public string about;
	}
}
