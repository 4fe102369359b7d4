/*
 * Stores unit data as a Unity asset: a list of named sheets, each holding Param rows with one
 * unit's numbers, names and skill fields. Sheet and Param are marked Serializable so Unity saves
 * their public fields into the asset.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Entity_UnitDataScript : ScriptableObject 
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
        public int hp;
        public int atk;
        public int heal;
        public int cost;
        public double memo;
        public string sprite_name;
        public int white;
        public int blue;
        public int black;
        public int red;
        public int green;
        public int rare;
        public int type_1;
        public int type_2;
        public int skill_1;
        public int passive_num_1;
        public int skill_2;
        public int passive_num_2;
        public int skill_3;
        public int passive_num_3;
        public int status_id;
    }
}
