/*
 * Models one battle enemy. Init loads the enemy and attack sheets once into static fields and
 * resets HP, infection and per-battle state, then StatusInit copies stats and action ids from the
 * sheet row. Each stat has a base value and a current value: buffs and debuffs change the current
 * one, TurnEnd moves lowered values back toward base, and the Base setters replace both. ToDamege
 * applies damage or, for negative amounts, healing capped by infection. Each turn the caller runs
 * StartTurn, then GetEnemyAction for each action, which takes a preset, turn-start, turn-end,
 * HP-threshold or random action, checked in that order.
 */
using UnityEngine;
using System;

//////////////////////////////////////////////////////////////////
// 敵
//////////////////////////////////////////////////////////////////
public class Enemy
{
	private static Entity_EnemyDataScript enemy_data;
	private static Entity_EnemyDataScript.Sheet enemy_data_param;
	private static Entity_EnemyAttackDataScript enemy_attack_data;
	private static Entity_EnemyAttackDataScript.Sheet enemy_attack_data_param;
	
	int id;
	string name = string.Empty;
	string image = string.Empty;
	int max_hp;
	int hp;
	int atk;
	int def;
	int act;
	int infect;
	
	//内部計算用
	int atk_change;
	/// <summary>
	/// The _change fields hold current values altered by buffs and debuffs, while atk, def and act
	/// keep the base values.
	/// </summary>
	int def_change;
	int act_change;
	
	//倒した時 ()倍マナ回復
	int kill_mana;
	
	/// <summary>
	/// Action ids from the sheet; GetEnemyAction uses only values above 0, and else_act is a
	/// semicolon-separated list of ids.
	/// </summary>
	int battle_start_act;
	int turn_first_act;
	int turn_end_act;
	int life_75_act;
	int life_50_act;
	int life_25_act;
	int life_10_act;
	string else_act = string.Empty;
	
	//1回使ったら使わない
	bool use_life_75_act;
	/// <summary>
	/// Each threshold action fires at most once, and only StatusInit clears these flags.
	/// </summary>
	bool use_life_50_act;
	bool use_life_25_act;
	bool use_life_10_act;
	
	//次の攻撃をあらかじめ決定する
	public bool skullcrack;
	/// <summary>
	/// When above 0 it overrides every other choice in GetEnemyAction, and GetEnemyAction does not
	/// clear it.
	/// </summary>
	int next_act;

	//ターンの最後に使う攻撃
	int end_act;
	
	//体力%で変更される攻撃
	int life_turn;
	
	//敵の最後の攻撃かフラグ
	bool last_enemy_act;
	
	//スキルを抵抗する状態
	bool resist_skill;
	
	public void Init(int id, int battle_num)
	{
		if(enemy_data == null)
		{
			enemy_data = Resources.Load ("Xls/enemy_data") as Entity_EnemyDataScript;
			enemy_data_param = enemy_data.sheets [0];
		}

		if(enemy_attack_data == null)
		{
			enemy_attack_data = Resources.Load ("Xls/enemy_attack_data") as Entity_EnemyAttackDataScript;
			enemy_attack_data_param = enemy_attack_data.sheets [0];
		}

		max_hp = enemy_data_param.list[id].hp;
		hp = enemy_data_param.list[id].hp;
		Infect = 0;
		
		end_act = 0;
		life_turn = 0;
		resist_skill = false;
		
		StatusInit(id,battle_num);
	}
	
	public void StatusInit(int id, int battle_num)
	{
		// The id parameter is a sheet row index. The stored Id is read from that row, while the
		// scaling below tests the row index.
		this.id = enemy_data_param.list[id].id;
		name = enemy_data_param.list[id].name;
		
		image = enemy_data_param.list[id].image;
		
		atk = enemy_data_param.list[id].atk;
		def = enemy_data_param.list[id].def;
		act = enemy_data_param.list[id].act;
		atk_change = enemy_data_param.list[id].atk;
		def_change = enemy_data_param.list[id].def;
		act_change = enemy_data_param.list[id].act;
		kill_mana = enemy_data_param.list[id].kill_mana;
		
		battle_start_act = enemy_data_param.list[id].battle_start_act;
		turn_first_act = enemy_data_param.list[id].turn_first_act;
		turn_end_act = enemy_data_param.list[id].turn_end_act;
		life_75_act = enemy_data_param.list[id].life_75_act;
		life_50_act = enemy_data_param.list[id].life_50_act;
		life_25_act = enemy_data_param.list[id].life_25_act;
		life_10_act = enemy_data_param.list[id].life_10_act;
		else_act = enemy_data_param.list[id].else_act;
		
		use_life_75_act = false;
		use_life_50_act = false;
		use_life_25_act = false;
		use_life_10_act = false;
		
		next_act = 0;
		
		//無間のパラメータ補正
		if(id >= 192 && id <= 217)
		{
			// Rows 192 to 217 scale with battle_num from the current max_hp, which Init has just
			// reset from the sheet. Example: max_hp 500 at battle 11 gains floor(500*0.04*10) =
			// 200 and becomes 700; an enemy with act 2 then gains 11/5 = 2 act, while any other
			// gains 11/2 = 5 atk.
			float hp_double = max_hp * 0.04f * (battle_num-1);
			max_hp += (int)Mathf.Floor(hp_double);
			hp = max_hp;
			if(act > 1)
			{
				act = act + battle_num / 5;
				act_change = act;
			}
			else
			{
				atk = atk + battle_num / 2;
				atk_change = atk;
			}
		}
	}
	
	public int Id
	{
		get{
			return id;
		}
	}

	public string Name
	{
		get{
			return name;
		}
	}
	
	public string Image
	{
		get{
			return image;
		}
	}
	
	public int MaxHp
	{
		get{
			return max_hp;
		}
	}

	public int Hp
	{
		get{
			return hp;
		}
		set{
			hp = value;
		}
	}
	
	/// <summary>
	/// Current attack, floored at 0 when set; the base value stays in PureAtk.
	/// </summary>
	public int Atk
	{
		get{
			return atk_change;
		}
		set{
			atk_change = value;
			if(atk_change < 0)
			{
				atk_change = 0;
			}
		}
	}

	public int Def
	{
		get{
			return def_change;
		}
		set{
			def_change = value;
			if(def_change < 0)
			{
				def_change = 0;
			}
		}
	}

	public int Act
	{
		get{
			return act_change;
		}
		set{
			act_change = value;
			if(act_change < 0)
			{
				act_change = 0;
			}
		}
	}

	//バフ/デバフ値は取られない
	public int BaseAtk
	{
		// Sets base and current together, so any buff or debuff is dropped.
		set{
			if(value < 0)
			{
				value = 0;
			}
			
			atk = value;
			Atk = atk;
		}
	}
	
	public int BaseDef
	{
		set{
			if(value < 0)
			{
				value = 0;
			}
			
			def = value;
			Def = def;
		}
	}

	public int BaseAct
	{
		set{
			if(value < 0)
			{
				value = 0;
			}
			
			act = value;
			Act = act;
		}
	}
	
	public int PureAtk
	{
		get{
			return atk;
		}
	}

	public int PureDef
	{
		get{
			return def;
		}
	}
	
	public int PureAct
	{
		get{
			return act;
		}
	}
	
	public int KillMana
	{
		get{
			return kill_mana;
		}
		set{
			kill_mana = value;
		}
	}

	public int Infect
	{
		get{
			return infect;
		}
		set{
			infect = value;
		}
	}
	
	public void TurnEnd()
	{
		// Lowered attack recovers by a sixth of base each turn, at least 1, and is capped at base.
		// Example: base 30 lowered to 10 becomes 15. Values above base are left alone.
		if(Atk < atk)
		{
			int heal = PureAtk / 6;
			if(heal == 0)
			{
				heal = 1;
			}
			Atk += heal;
			if(Atk > PureAtk)
			{
				Atk = PureAtk;
			}
		}
		
		if(Def < def)
		{
			// Defense recovers only 1 per turn.
			Def += 1;
		}
		
		if(Act < act)
		{
			// The action count recovers a third of base each turn, at least 1.
			int heal = PureAct / 3;
			if(heal == 0)
			{
				heal = 1;
			}
			Act += heal;
			if(Act > PureAct)
			{
				Act = PureAct;
			}
		}
		
		// skullcrack lasts only until the end of the turn.
		skullcrack = false;
	}

	public int ToDamege(int damege, int infect = 0)
	{
		// While skullcrack is set, healing is refused and 0 is returned instead of the HP.
		if(damege < 0 && skullcrack)
		{
			return 0;
		}
		
		if(infect > 0)
		{
			// Infect grows by damage times the given rate; a heal given with a rate lowers it.
			Infect = Infect + damege * infect;
		}
	
		//回復時
		if( damege < 0 )
		{
			// Healing can't lift HP above MaxHp minus Infect. Example: MaxHp 100, Infect 30 and hp
			// 60 healed by 20 ends at 70. If hp is already at or above that cap, it stays put.
			int max = MaxHp - Infect;
			if(hp < max)
			{
				hp = Mathf.Clamp(hp - damege, 0 , max);
			}
		}
		else
		{
			// Damage never takes HP below 0.
			hp = Mathf.Clamp(hp - damege, 0 , MaxHp);
		}
		
		//返す
		return hp;
	}
	
	public int BattleStartAct
	{
		get{
			return battle_start_act;
		}
		set{
			battle_start_act = value;
		}
	}
	public int TurnFirstAct
	{
		get{
			return turn_first_act;
		}
		set{
			turn_first_act = value;
		}
	}
	public int TurnEndAct
	{
		get{
			return turn_end_act;
		}
		set{
			turn_end_act = value;
		}
	}
	public int Life75Act
	{
		get{
			return life_75_act;
		}
		set{
			life_75_act = value;
		}
	}
	
	public int Life50Act
	{
		get{
			return life_50_act;
		}
		set{
			life_50_act = value;
		}
	}
	public int Life25Act
	{
		get{
			return life_25_act;
		}
		set{
			life_25_act = value;
		}
	}
	public int Life10Act
	{
		get{
			return life_10_act;
		}
		set{
			life_10_act = value;
		}
	}
	public string ElseAct
	{
		get{
			return else_act;
		}
		set{
			else_act = value;
		}
	}

	public int NextAct 
	{
		get{
			return next_act;
		}
		set{
			next_act = value;
		}
	}

	public int EndAct 
	{
		get{
			return end_act;
		}
		set{
			end_act = value;
		}
	}

	/// <summary>
	/// Counts StartTurn calls since Init.
	/// </summary>
	public int LifeTurn
	{
		get{
			return life_turn;
		}
	}
	public bool ResistSkill
	{
		get{
			return resist_skill;
		}
		set{
			resist_skill = value;
		}
	}

	public void StartTurn()
	{
		life_turn++;
		end_act = 0;
	}
	
	/// <summary>
	/// enemy_action_num 0 marks the last action of this turn. At most one of the checks below fills
	/// action per call.
	/// </summary>
	public int GetEnemyAction(bool first_enemy_action, int enemy_action_num)
	{
		int action = 0;
		if(next_act > 0)
		{
			action = next_act;
		}
		
		bool last_enemy_action = false;
		if(enemy_action_num == 0)
		{
			last_enemy_action = true;
		}
		if(first_enemy_action)
		{
			// Arms the turn-end action, so it fires at most once per turn and only after a first
			// action has armed it.
			last_enemy_act = true;
		}

		//行動順に行う
		if(first_enemy_action && TurnFirstAct > 0 && action == 0){
			action = TurnFirstAct;
		}
		if(last_enemy_action && TurnEndAct > 0 && action == 0 && last_enemy_act){
			action = TurnEndAct;
			last_enemy_act = false;
		}
		// Only one threshold can fire per call. An enemy dropping from full HP to 20% fires the
		// 75% action now, then the 50% and 25% actions on its next two actions.
		if(hp <= MaxHp*0.75f && Life75Act > 0 && use_life_75_act == false && action == 0){
			use_life_75_act = true;
			action = Life75Act;
		}
		if(hp <= MaxHp*0.50f && Life50Act > 0 && use_life_50_act == false && action == 0){
			use_life_50_act = true;
			action = Life50Act;
		}
		if(hp <= MaxHp*0.25f && Life25Act > 0 && use_life_25_act == false && action == 0){
			use_life_25_act = true;
			action = Life25Act;
		}
		if(hp <= MaxHp*0.10f && Life10Act > 0 && use_life_10_act == false && action == 0){
			use_life_10_act = true;
			action = Life10Act;
		}
		
		//時間経過とか
		if(action == 0){
			// else_act must hold integer ids separated by semicolons; one of them is picked
			// uniformly.
			string[] acts = ElseAct.Split(';');
			action = int.Parse(acts[UnityEngine.Random.Range(0, acts.Length)]);
		}
		return action;
	}
}
