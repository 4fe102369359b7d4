/*
 * Models one party character built from unit master data. The constructor loads the shared sheet
 * once, init copies a row's stats, colours, skills and types into fields, and properties expose
 * them. Atk is a changeable attack that RefreshStatus resets to the base PureAtk, and MathDamege
 * adds passive bonuses to it based on the bloodrush and fateful_hour flags, the battalion number
 * and an all-attack argument. CheckPassiveNum maps a passive skill id to the number stored beside
 * it, and it feeds both MathDamege and the skill slots. A constructed Unit that has not been
 * through init has an empty name, so Exist is false.
 */
using UnityEngine;

public class Unit {
	// プロパティ
	private int total_unit_id = 1;
    int id;
	string name = string.Empty;
	int atk;
	int hp;
	int heal;
	int cost;
	int atk_change;
	bool white;
	bool blue;
	bool black;
	bool red;
	bool green;
	int rare;
	int skill_1;
	int passive_num_1;
	int skill_2;
	int passive_num_2;
	int skill_3;
	int passive_num_3;
	int type_1;
	int type_2;
	string sprite_name = string.Empty;
	int status_id;
	bool is_live       = true;
	bool death_notice  = true;
	bool is_attack     = true;
	bool powerup_effect = true;
	public bool bloodrush;
	public bool fateful_hour;
	bool all_attack;
	int battalion_num;
	int add_damege;
	int apraxia_turn;
	/// <summary>
	/// Static, so every Unit shares one copy of the master data, loaded by the first constructor
	/// call.
	/// </summary>
	static Entity_UnitDataScript unit_data;
	/// <summary>
	/// The first sheet of unit_data; init and GetIcon read rows from it by list position.
	/// </summary>
	static Entity_UnitDataScript.Sheet member_data_param;
	
	/*
     * ユニット形成
	 */
	public Unit()
	{
		// マスターデータ読み込み
		if (unit_data == null) {
			// If the asset is missing or of another type, the as-cast gives null and the next line
			// throws.
			unit_data = Resources.Load("Xls/unit_data") as Entity_UnitDataScript;
			
			member_data_param = unit_data.sheets[0];
		}
	}

	/*
     * キャラマスターリストから初期化
	 */
	public void init(int id)
	{
		// id is used as a list position and is not matched against the row's id column, so the two
		// agree only when the rows are in id order.
		this.id  = member_data_param.list[id].id;
		name     = member_data_param.list[id].name;
		atk      = member_data_param.list[id].atk;
		atk_change = member_data_param.list[id].atk;
		hp       = member_data_param.list[id].hp;
		heal     = member_data_param.list[id].heal;
		cost     = member_data_param.list[id].cost;
		sprite_name = member_data_param.list[id].sprite_name;	
		// A colour flag is set when its column is exactly 1; CanAttack reads these flags.
		if(member_data_param.list[id].white == 1)
		{
			white = true;
		}
		if (member_data_param.list[id].blue == 1)
		{
			blue = true;
		}
		if (member_data_param.list[id].black == 1)
		{
			black = true;
		}
		if (member_data_param.list[id].red == 1)
		{
			red = true;
		}
		if (member_data_param.list[id].green == 1)
		{
			green = true;
		}
		rare      = member_data_param.list[id].rare;
		skill_1   = member_data_param.list[id].skill_1;
		passive_num_1 = member_data_param.list[id].passive_num_1;
		skill_2   = member_data_param.list[id].skill_2;
		passive_num_2 = member_data_param.list[id].passive_num_2;
		skill_3   = member_data_param.list[id].skill_3;
		passive_num_3 = member_data_param.list[id].passive_num_3;
		type_1    = member_data_param.list[id].type_1;
		type_2    = member_data_param.list[id].type_2;
		status_id = member_data_param.list[id].status_id;
		
		// Clears the apraxia count, marks the unit alive and sets death_notice to false,
		// overriding its field default of true; is_attack and powerup_effect keep their current
		// values.
		apraxia_turn = 0;
		is_live      = true;
		death_notice = false;
	}

/*
 / もてる全てのステータスを返却
*/

		// ユニットIDを返却
	public int TotalUnitId
	{
		get {
			return total_unit_id;
		}
		set {
			total_unit_id = value;
		}
	}
	
    /*
     * 何部隊目か返却
     */
	public int BattalionNum
	{
		get {
			return battalion_num;
		}
		set {
			battalion_num = value;
		}
	}
	
    /*
     * ユニットIDを返却
     */
	public int Id
	{
		get {
			return id;
		}
	}

    /*
     * マスターの名前を返却
     */
	public string Name
	{
		get {
			return name;
		}
	}
	
    /*
     * ステータスIDを返却
     */
	public int StatusId
	{
		get {
			return status_id;
		}
	}
	
    /*
     * もてる攻撃力返却
     */
	public int Atk
	{
		get {
			return atk_change;
		}
		set {
			atk_change = value;
			// Negative values clamp to 0, so setting Atk to -3 stores 0.
			if(atk_change < 0)
			{
				atk_change = 0;
			}
		}
	}
	
    /*
     * 純粋な攻撃力返却
     */
	public int PureAtk
	{
		get {
			return atk;
		}
	}
	
    /*
     * もてる攻撃力の更新
     */
	public void RefreshStatus()
	{
		// Restores the working attack to the base value and turns off the all-attack flag, undoing
		// any change made through the Atk setter or AllAttack.
		Atk = atk;		
        AllAttack = false;
	}

    /*
     * パッシブ魔極返却
     */
	public bool AllAttack
	{
		get {
			return all_attack;
		}
		set {
			all_attack = value;
		}
	}
	
    /*
     * 透過返却
     */
	public bool DeathNotice
	{
		get {
			return death_notice;
		}
		set {
			death_notice = value;
		}
	}
	
    /*
     * 操作禁止ターン返却
     */
	public int ApraxiaTurn
	{
		get {
			return apraxia_turn;
		}
		set {
			apraxia_turn = value;
		}
	}
	
    /*
     * 攻撃できるかどうか返却
     */
	public bool IsAttack
	{
		get {
			return is_attack;
		}
		set {
			is_attack = value;
		}
	}
	
	public bool PowerupEffect
	{
		get {
			return powerup_effect;
		}
		set {
			powerup_effect = value;
		}
	}

    /*
     * HPステータスを返却
     */
	public int Hp
	{
		get {
			return hp;
		}
	}
	
    /*
     * 回復力ステータスを返却
     */
	public int Heal
	{
		get {
			return heal;
		}
	}

    /*
     * コストステータスを返却
     */
	public int Cost
	{
		get {
			return cost;
		}
	}

    /*
     * ホワイトステータスを返却
     */
	public bool White
	{
		get {
			return white;
		}
	}

	
    /*
     * ブルーステータスを返却
     */
	public bool Blue
	{
		get {
			return blue;
		}
	}

    /*
     * ブラックステータスを返却
     */
	public bool Black
	{
		get {
			return black;
		}
	}

    /*
     * レッドステータスを返却
     */
	public bool Red
	{
		get {
			return red;
		}
	}
	
    /*
     * グリーンステータスを返却
     */
	public bool Green
	{
		get {
			return green;
		}
	}
	
    /*
     * レア度を返却
     */
	public int Rare
	{
		get {
			return rare;
		}
	}
	
    /*
     * レア度文字返却
     */
	public string StrRare
	{
		get {
			// Ratings 2 to 6 repeat the star, and 7 shows as "7★"; 1 and any value outside 2 to 7
			// fall back to one star.
			string str_rare = "★";
			if(rare == 2)
			{
				str_rare = "★★";
			} else if(rare == 3) {
				str_rare = "★★★";
			} else if(rare == 4) {
				str_rare = "★★★★";
			} else if(rare == 5) {
				str_rare = "★★★★★";				
			} else if(rare == 6) {
				str_rare = "★★★★★★";
			} else if(rare == 7) {
				str_rare = "7★";
			}
			
			return str_rare;
		}
	}
	
    /*
     * カード技(枚数可変)
     */
	public int Skill1
	{
		get {
			return skill_1;
		}
	}

    /*
     * パッシブスキルNo1
     */
	public int PassiveNum1
	{
		get {
			return passive_num_1;
		}
	}

    /*
     * カード技(枚数可変)
     */
	public int Skill2
	{
		get {
			return skill_2;
		}
	}

    /*
     * パッシブスキルNo2
     */
	public int PassiveNum2
	{
		get {
			return passive_num_2;
		}
	}

    /*
     * カード技(枚数可変)
     */
	public int Skill3
	{
		get {
			return skill_3;
		}
	}

    /*
     * パッシブスキルNo3
     */
	public int PassiveNum3
	{
		get {
			return passive_num_3;
		}
	}

    /*
     * タイプ1を返却
     */
	public int Type1
	{
		get {
			return type_1;
		}
	}
	
    /*
     * タイプ2を返却
     */
	public int Type2
	{
		get {
			return type_2;
		}
	}
	
    /*
     * 生死チェック
     */
	public bool IsLive
	{
		get{
			return is_live;
		}
		set {
			is_live = value;
		}
	}
	
    /*
     * 生死チェック
     */
	public bool Exist
	{
		get{
			// All four conditions must hold: init has run, base HP is above 0, IsLive is set, and
			// no apraxia turns remain. A unit with ApraxiaTurn 2 is excluded while the count stays
			// nonzero.
			return Name != string.Empty && Hp > 0 && is_live && apraxia_turn == 0;
		}
	}

    /*
     * アイコン取得
     */
	public string Icon
	{
		get {
			// The icon name is the sprite name with an "icon_" prefix; GetIcon builds the same
			// name for any row without needing init.
			return "icon_" + sprite_name;
		}
	}

    /*
     * 絵取得
     */
	public string Image
	{
		get {
			return sprite_name;
		}
	}

    /*
     * アイコン取得
     */
	public string GetIcon(int unit_id)
	{
		return "icon_" + member_data_param.list[unit_id].sprite_name;
	}

    /*
     * ダメージ増量アップ
     */
	public int AddDamege
	{
		get {
			return add_damege;
		}
		set {
			add_damege = value;
		}
	}
	
    /*
     * MathDamege求める
     */
	public int MathDamege(bool prowess)
	{
		// Bonuses add to the working attack, not PureAtk. Example: with Atk 5, bloodrush true,
		// skill_2 equal to 16 and passive_num_2 equal to 2, and no other matching passives, the
		// result is 7.
		int dmg = Atk; 
		if(bloodrush)
		{
			dmg += CheckPassiveNum(16); // 魔力
			dmg += CheckPassiveNum(39); // 懸命
            // Passive 49 is checked both here and in the fateful_hour block, so with both flags
            // set its value is added twice; 33 and 50 likewise appear in two blocks.
            dmg += CheckPassiveNum(49); // 破魔法則
		}
		if(fateful_hour)
		{
			dmg += CheckPassiveNum(13); // 防衛
			dmg += CheckPassiveNum(33); // 魔刃
			dmg += CheckPassiveNum(49); // 破魔法則
			dmg += CheckPassiveNum(50); // 波乱
		}
		if(BattalionNum >= 3)
		{
			dmg += CheckPassiveNum(17); // 情熱
			dmg += CheckPassiveNum(33); // 魔刃
			dmg += CheckPassiveNum(40); // 義務
		}
		if(prowess) // オールアタック
		{
			dmg += CheckPassiveNum(30); // 歓喜
			dmg += CheckPassiveNum(50); // 波乱
		}

		return dmg;
	}

    /*
     * スキル(1～3)。パッシブの値を名前と説明に入れる。無ければnull
     */
	public Skill GetSkill(int num)
	{
		// Index 0 is a placeholder so that num maps straight to slots 1 to 3; num 0 returns null,
		// and num outside 0 to 3 throws IndexOutOfRangeException.
		int[] skill_ids = { 0, skill_1, skill_2, skill_3 };
		int[] passive_nums = { 0, passive_num_1, passive_num_2, passive_num_3 };
		if(skill_ids[num] == 0)
		{
			return null;
		}
		Skill skill = new Skill();
		skill.init(skill_ids[num]);
		skill.TextReplaca(passive_nums[num]);
		return skill;
	}

    /*
     * 攻撃可能色
     */
	public bool CanAttack(int check_color)
	{
		// Colour codes are 1 white, 2 blue, 3 black, 4 red and 5 green; any other code returns
		// false.
		if(check_color == 1 && White) { return true; }
		if(check_color == 2 && Blue ) { return true; }
		if(check_color == 3 && Black) { return true; }
		if(check_color == 4 && Red  ) { return true; }
		if(check_color == 5 && Green) { return true; }
		return false;
	}

	/*
     * タイプを名称に変換
     */
	public string TypeStr(int type)
	{
		string str_type = string.Empty;
		// Types 1 to 13 map to display names; any other value gives an empty string.
		if (type == 1) { str_type = "人类 ";}
		else if (type == 2) { str_type = "妖怪 ";}
		else if (type == 3) { str_type = "神"; }
		else if (type == 4) { str_type = "魔法师"; }
		else if (type == 5) { str_type = "仙人 "; }
		else if (type == 6) { str_type = "天人 ";  }
		else if (type == 7) { str_type = "妖精 "; }
		else if (type == 8) { str_type = "吸血鬼"; }
		else if (type == 9) { str_type = "灵  "; }
		else if (type == 10) { str_type = "蓬莱人"; }
		else if (type == 11) { str_type = "鬼"; }
		else if (type == 12) { str_type = "人偶 "; }
		else if (type == 13) { str_type = "月人 "; }
		return str_type;
	}

    /*
     * パッシブスキルチェック
     */
	public int CheckPassiveNum(int passive_type)
	{
		// Slots are checked in order 1, 2, 3 and the first match wins, so a duplicated skill id
		// reports only the earliest slot's number. A return of 0 means either no match or a stored
		// value of 0.
		if(skill_1 == passive_type)
		{ 
			return passive_num_1;
		} else if(skill_2 == passive_type)
		{
			return passive_num_2;
		} else if(skill_3 == passive_type)
		{
			return passive_num_3;
		}
		
		// Only when no slot holds 29 does passive type 29 fall back to skills 37 or 39, again
		// taking the first slot that has either.
		if(passive_type == 29)
		{
			if(skill_1 == 37 || skill_1 == 39)
			{
				return passive_num_1;
			} else if(skill_2 == 37 || skill_2 == 39)
			{
				return passive_num_2;
			} else if(skill_3 == 37 || skill_3 == 39)
			{
				return passive_num_3;
			}
		}
		
		return 0;
	}
}
