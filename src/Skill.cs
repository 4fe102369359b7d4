/*
 * Skill holds one row of a skill table read from a Unity resource: its colour mana costs, life
 * payment, damage and integer flags. The constructor loads the table into static fields shared by
 * every instance, so a Skill must be constructed before init reads a row into it. After init,
 * callers may put an X value into the name and text, scale the mana costs in place, and ask for a
 * formatted cost string. IsPassive and IsUniquePassive classify skills by fixed ranges and lists
 * of ids.
 */
using UnityEngine;

public class Skill 
{
    /// <summary>
    /// 技能Id
    /// </summary>
    private int id;

    /// <summary>
    /// 技能名称
    /// </summary>
    private string name = string.Empty;

    /// <summary>
    /// 消耗白魔
    /// </summary>
    private int cost_white;

    /// <summary>
    /// 消耗蓝魔
    /// </summary>
    private int cost_blue;

    /// <summary>
    /// 消耗黑魔
    /// </summary>
    private int cost_black;

    /// <summary>
    /// 消耗红魔
    /// </summary>
    private int cost_red;

    /// <summary>
    /// 消耗绿魔
    /// </summary>
    private int cost_green;

    /// <summary>
    /// 说明
    /// </summary>
    private string text = string.Empty;

    /// <summary>
    /// 消耗生命
    /// </summary>
    private int pay_life;

    /// <summary>
    /// 是否下次回合生效
    /// </summary>
    private int next_turn;

    /// <summary>
    /// 对面受到伤害
    /// </summary>
    private int to_damege;

    /// <summary>
    /// XVALUE相关
    /// </summary>
    private int cost_x;

    /// <summary>
    /// 第一回合是否使用
    /// </summary>
    private int turn_one;

    /// <summary>
    /// 效果
    /// </summary>
    private int effect;

    /// <summary>
    /// datasheet
    /// </summary>
    private static Entity_SkillDataScript skill_data;

    /// <summary>
    /// dataparam
    /// </summary>
    private static Entity_SkillDataScript.Sheet skill_data_param;


    /// <summary>
    /// Loads the resource once, on the first construction; later instances reuse the static table
    /// because skill_data is no longer null.
    /// </summary>
    public Skill()
    {
        if (skill_data == null)
        {
            skill_data = Resources.Load("Xls/skill_data") as Entity_SkillDataScript;
            // Only the first sheet of the asset is ever read.
            skill_data_param = skill_data.sheets[0];
        }

    }

    /// <summary>
    /// 初始化构造函数，根据id去读表
    /// </summary>
    /// <param name="id"></param>
    public void init(int id)
    {
        // The argument is used as a list index, not matched against row ids, so this.id takes the
        // row's own id field. An index outside the list fails here before any field is set.
        this.id = skill_data_param.list[id].id;
        this.name = skill_data_param.list[id].name;
        this.cost_white = skill_data_param.list[id].cost_white;
        this.cost_blue = skill_data_param.list[id].cost_blue;
        this.cost_black = skill_data_param.list[id].cost_black;
        this.cost_red = skill_data_param.list[id].cost_red;
        this.cost_green = skill_data_param.list[id].cost_green;
        this.text = skill_data_param.list[id].text;

        // next_turn, cost_x and turn_one stay as raw integers here; their properties report true
        // only when the stored value equals 1.
        this.pay_life = skill_data_param.list[id].pay_life;
        this.next_turn = skill_data_param.list[id].next_turn;
        this.to_damege = skill_data_param.list[id].to_damege;
        this.cost_x = skill_data_param.list[id].cost_x;
        this.turn_one = skill_data_param.list[id].turn_one;
        this.effect = skill_data_param.list[id].effect;
    }

    /// <summary>
    /// 将X值代入名称和说明
    /// </summary>
    /// <param name="X"></param>
    public void TextReplaca(int X)
    {
        // Returns early, with name and text unchanged, for a non-positive X or for the listed ids.
        // Otherwise the digits of X are added to the end of the name and every uppercase "X" in
        // the text is replaced. For example, X = 3 turns "Blast" into "Blast3" and "deal X damage"
        // into "deal 3 damage". A second call adds the digits to the name again.
        if (X <= 0 || 
            id == 15 || 
            id == 19 || 
            id == 21 || 
            id == 22 || 
            id == 23 || 
            id == 31 || 
            id == 34 ||
            id == 38 ||
            id == 46 ||
            id == 51)
        {
            return;
        }

        name = name + X.ToString();
        text = text.Replace("X", X.ToString());
    }

    public int Id
    {
        get
        {
            return this.id;
        }
    }

    /// <summary>
    /// The setter can overwrite a name that TextReplaca has already changed.
    /// </summary>
    public string Name
    {
        get
        {
            return this.name;
        }
        set
        {
            this.name = value;
        }
    }

    public int CostWhite
    {
        get
        {
            return this.cost_white;
        }
    }

    public int CostBlue
    {
        get
        {
            return this.cost_blue;
        }
    }

    public int CostBlack
    {
        get
        {
            return this.cost_black;
        }
    }

    public int CostRed
    {
        get
        {
            return this.cost_red;
        }
    }

    public int CostGreen
    {
        get
        {
            return this.cost_green;
        }
    }

    public string Text
    {
        get
        {
            return this.text;
        }
    }

    public int PayLife
    {
        get
        {
            return this.pay_life;
        }
    }

    /// <summary>
    /// Any stored value other than 1, including 2 or -1, reads as false.
    /// </summary>
    public bool NextTurn
    {
        get
        {
            return this.next_turn == 1;
        }
    }

    public int ToDamege
    {
        get
        {
            return this.to_damege;
        }
    }

    public bool CostX
    {
        get
        {
            return this.cost_x == 1;
        }
    }

    public bool TurnOne
    {
        get
        {
            return this.turn_one == 1;
        }
    }

    public int Effect
    {
        get
        {
            return this.effect;
        }
    }

    /// <summary>
    /// 消耗描述
    /// </summary>
    /// <returns></returns>
    public string HardManaCost()
    {
        // Passive skills return an empty string without the "消耗：" prefix.
        if(this.IsPassive)
        {
            return string.Empty;
        }

        string res = string.Empty;

        // In X-cost mode, each colour with a positive cost shows "X" in place of its amount.
        if (CostX)
        {
            if (CostWhite > 0)
            {
                res = res + "白魔力:X";
            }

            if (CostBlue > 0)
            {
                if (res != string.Empty)
                {
                    res = res + " ";
                }
                res = res + "蓝魔力:X";
            }

            if (CostBlack > 0)
            {
                if (res != string.Empty)
                {
                    res = res + " ";
                }
                res = res + "黑魔力:X";
            }

            if (CostRed > 0)
            {
                if (res != string.Empty)
                {
                    res = res + " ";
                }
                res = res + "红魔力:X";
            }

            if (CostGreen > 0)
            {
                if (res != string.Empty)
                {
                    res = res + " ";
                }
                res = res + "绿魔力:X";
            }
        }
        else if (this.CostWhite > 0 && this.CostBlue > 0 && this.CostBlack > 0 && this.CostRed > 0 && this.CostGreen > 0)
        {
            // When all five costs are positive, only the white amount is printed and stands for
            // all of them. The other four amounts are not compared with it. Costs of 2,2,2,2,2
            // give "消耗：所有魔力:2".
            res = "所有魔力:" + this.CostWhite.ToString();
        }
        else
        {
            // Positive costs are listed in the order white, blue, black, red, green, separated by
            // single spaces. White 1 and red 2 give "白魔力:1 红魔力:2".
            if (CostWhite > 0)
            {
                res = res + "白魔力:" + CostWhite.ToString();
            }

            if (CostBlue > 0)
            {
                if (res != string.Empty)
                {
                    res = res + " ";
                }
                res = res + "蓝魔力:" + CostBlue.ToString();
            }

            if (CostBlack > 0)
            {
                if (res != string.Empty)
                {
                    res = res + " ";
                }
                res = res + "黑魔力:" + CostBlack.ToString();
            }

            if (CostRed > 0)
            {
                if (res != string.Empty)
                {
                    res = res + " ";
                }
                res = res + "红魔力:" + CostRed.ToString();
            }

            if (CostGreen > 0)
            {
                if (res != string.Empty)
                {
                    res = res + " ";
                }
                res = res + "绿魔力:" + CostGreen.ToString();
            }
        }

        // The prefix is added even when res is empty, so a non-passive skill with no positive cost
        // yields just "消耗：".
        res = "消耗：" + res;

        return res;
    }

    /// <summary>
    /// 消耗调整
    /// </summary>
    /// <param name="gain_num"></param>
    public void CostGain(float gain_num)
    {
        // Costs are copied into doubles so that only positive ones are scaled. Zero or negative
        // costs pass through unchanged.
        double w = this.cost_white;
        double u = this.cost_blue;
        double b = this.cost_black;
        double r = this.cost_red;
        double g = this.cost_green;

        // gain_num is in tenths: 2 gives a multiplier of 0.8, so a cost of 3 becomes
        // Math.Round(2.4) = 2. Math.Round rounds halves to even, so a gain of 5 turns a cost of 5
        // into 2.5 and then into 2. A negative gain_num raises costs. The fields are changed in
        // place, so repeated calls compound.
        gain_num = 1.0f - (gain_num / 10);
        if (this.cost_white > 0)
        {
            w = System.Math.Round(this.cost_white * gain_num);
        }
        if (this.cost_blue > 0)
        {
            u = System.Math.Round(this.cost_blue * gain_num);
        }
        if (this.cost_black > 0)
        {
            b = System.Math.Round(this.cost_black * gain_num);
        }
        if (this.cost_red > 0)
        {
            r = System.Math.Round(this.cost_red * gain_num);
        }
        if (this.cost_green > 0)
        {
            g = System.Math.Round(this.cost_green * gain_num);
        }

        // The casts store the rounded results back into the fields.
        this.cost_white = (int)w; 
        this.cost_blue = (int)u; 
        this.cost_black = (int)b; 
        this.cost_red = (int)r; 
        this.cost_green = (int)g;
        // A gain_num above 10 makes the multiplier negative: a gain of 20 gives -1, so a cost of 3
        // becomes -3 and is clamped to 0 here.
        if (this.cost_white < 0)
        {
            this.cost_white= 0;
        }
        if (this.cost_blue < 0)
        {
            this.cost_blue= 0;
        }
        if (this.cost_black < 0)
        {
            this.cost_black= 0;
        }
        if (this.cost_red < 0)
        {
            this.cost_red= 0;
        }
        if (this.cost_green < 0)
        {
            this.cost_green= 0;
        }
    }



    public bool IsPassive
    {
        get
        {
            // Ids 11 through 60 inclusive are passive. HardManaCost returns an empty string for
            // them.
            return 11 <= this.id && this.id <= 60; 
        }
    }

    public bool IsUniquePassive
    {
        get
        {
            // True only for the listed ids, all of which lie within the passive range. This getter
            // does not consult IsPassive itself.
            return this.id == 15 ||
                   this.id == 20 ||
                   this.id == 23 ||
                   this.id == 31 ||
                   this.id == 32 ||
                   this.id == 33 ||
                   this.id == 35 ||
                   this.id == 37 ||
                   this.id == 39 ||
                   this.id == 40 ||
                   this.id == 41 ||
                   this.id == 42 ||
                   this.id == 43 ||
                   this.id == 44 ||
                   this.id == 45 || 
                   this.id == 46 || 
                   this.id == 47 || 
                   this.id == 48 || 
                   this.id == 49 || 
                   this.id == 50 || 
                   this.id == 51;

        }
    }
}
