/*
 * Serializable asset of skill rows grouped into named sheets. Each Param row holds an id, a name,
 * per-colour costs, text and several integer effect fields. It is plain data with no behaviour, so
 * the rows keep whatever values the asset was saved with.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Entity_SkillDataScript : ScriptableObject
{
    public List<Sheet> sheets = new List<Sheet>();

    [Serializable]
    public class Sheet
    {
        public string name = string.Empty;
        public List<Param> list = new List<Param>();
    }

    [Serializable]
    public class Param
    {
        public int    id;
        public string name;
        public int    cost_white;
        public int    cost_blue;
        public int    cost_black;
        public int    cost_red;
        public int    cost_green;
        public string text;
        public int    pay_life;
        public int    to_damege;
        public int    next_turn;
        public int    cost_x;
        public int    turn_one;
        public int    effect;
   }
}
