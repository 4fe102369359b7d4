/*
 * Runs the dungeon selection screen. Button handlers turn a tapped icon into a dungeon id,
 * OpenBattleAbout builds the info panel text from the battle data asset, the party's total cost
 * and saved clear counts, then requests two ranking lists. StartBattile checks tutorial,
 * prerequisite dungeon, party and per-dungeon rules before storing the id, fading out and loading
 * the dungeon scene. The battle data sits in static fields loaded once, and select_dangeon_id
 * carries the chosen id from the panel to the battle start and the ranking display.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
//ダンジョンの画面
public class SelectDangeonManager : MonoBehaviour {

    public GameObject tutorial_caution_panel;//チュートリアルへの注意喚起

    public GameObject dangen_about_panel;//説明パネル
    public UILabel dangen_about_label;//説明ラベル

    public GameObject dangen_ranking_panel;//ランキングパネル
    public UILabel dangeon_ranking_title_label;//ランキング対象ダンジョン
    public UILabel dangeon_ranking_sub_title_label;//ランキング順位
    /// <summary>
    /// ShowRankingText writes indexes 1 to 3 for the three ranks of a page; index 0 is not written
    /// there.
    /// </summary>
    public UILabel[] dangeon_cost_ranking_list_label = new UILabel[4];//総Costランキングのユーザーネーム
    public UILabel[] dangeon_turn_ranking_list_label = new UILabel[4];//ターンランキングのユーザーネーム

    /// <summary>
    /// ShowRankingText writes index (i - 1) * 6 + k for rank row i of 1 to 3 and slot k, so row 3
    /// slot 6 lands on 18, the last index.
    /// </summary>
    public UISprite[] dangeon_cost_ranking_sprite = new UISprite[19];//総Costランキングのユニット
    public UISprite[] dangeon_turn_ranking_sprite = new UISprite[19];//ターンランキングのユニット

    /// <summary>
    /// Ranges 1 to 10; the next and back buttons wrap it at both ends.
    /// </summary>
    private int ranking_page = 1;//何ページ目のランキングを表示しているか

    public GameObject dangeon_about_ranking_button;//説明パネルにあるランキングボタン

    /// <summary>
    /// Cover sprite whose alpha SetAlpha drives during both fades; 1 is fully opaque.
    /// </summary>
    public UISprite change_alpha_object_sprite;

    /// <summary>
    /// Static, so the asset is loaded once and kept across later visits; OpenBattleAbout fills both
    /// fields, and StartBattile and ShowRankingText read battle_data_param without loading it
    /// themselves.
    /// </summary>
    private static Entity_BattleDataScript battle_data = null;
    private static Entity_BattleDataScript.Sheet battle_data_param;

    public GameObject dangeon_caution_panel;//ダンジョンに行く際の注意喚起
    public UILabel dangeon_caution_label;//ダンジョンに行く際の注意書き


    private AsyncOperation load_level;

    /// <summary>
    /// Private but assigned in the Inspector; SelectDangeonAboutRankingButton retitles both lists
    /// depending on the dungeon.
    /// </summary>
    [SerializeField]
    private UILabel dangeon_cost_ranking_title_label, dangeon_turn_ranking_title_label;


    //表示するダンジョンID
    private int select_dangeon_id;
    /// <summary>
    /// 各ダンジョンを押したメソッド
    /// </summary>
    public void SelectDangeon1Sprite()
    {
        // The first four handlers pass a dungeon id straight through, while the Base handlers pass
        // a slot 1 to 8 that OpenBaseBattleAbout maps to an id.
        OpenBattleAbout(1);
    }
    public void SelectDangeon2Sprite()
    {
        OpenBattleAbout(2);
    }
    public void SelectDangeon3Sprite()
    {
        OpenBattleAbout(3);
    }
    public void SelectDangeon4Sprite()
    {
        OpenBattleAbout(4);
    }
    public void SelectBaseDangeon1Sprite()
    {
        OpenBaseBattleAbout(1);
    }
    public void SelectBaseDangeon2Sprite()
    {
        OpenBaseBattleAbout(2);
    }
    public void SelectBaseDangeon3Sprite()
    {
        OpenBaseBattleAbout(3);
    }
    public void SelectBaseDangeon4Sprite()
    {
        OpenBaseBattleAbout(4);
    }
    public void SelectBaseDangeon5Sprite()
    {
        OpenBaseBattleAbout(5);
    }
    public void SelectBaseDangeon6Sprite()
    {
        OpenBaseBattleAbout(6);
    }
    public void SelectBaseDangeon7Sprite()
    {
        OpenBaseBattleAbout(7);
    }
    public void SelectBaseDangeon8Sprite()
    {
        OpenBaseBattleAbout(8);
    }

    void Start()
    {
        // Fades the cover sprite from opaque to clear as the screen opens.
        HideTransition();
    }
    /// <summary>
    /// ダンジョンの詳細を開く
    /// </summary>
    public void OpenBattleAbout(int dangeon_id)
    {
        // One-time lazy load; sheets[0].list is indexed directly by dungeon id, so row n must
        // describe dungeon n.
        if (battle_data == null)
        {
            battle_data = Resources.Load("Xls/battle_data") as Entity_BattleDataScript;
            battle_data_param = battle_data.sheets[0];
        }
        // Stored so StartBattile and the ranking methods, called later from buttons, work on this
        // dungeon.
        select_dangeon_id = dangeon_id;
        // Training dungeons skip the info panel and go straight to the entry checks in
        // StartBattile, which reads the id just stored.
        if (dangeon_id == C.training_dangeon_min || dangeon_id == C.training_dangeon_max)
        {
            StartBattile();
            return;
        }
        SoundManager.Instance.PlaySE(SoundManager.SE.TAP);
        dangen_about_panel.SetActive(true);
        // Sums Cost over party slots 1 to C.member_max of the party chosen in the menu, skipping
        // empty slots, to compare against the recommended cost.
        int party_id = MenuManager.party_num;
        int battle_enter_cost = 0;
        for (int i = 1; i <= C.member_max; i++)
        {
            Unit unit = PlayerManager.GetUnitParty(party_id, i);
            if (unit == null) continue;
            battle_enter_cost += unit.Cost;
        }
        // Saved clear count for this dungeon; 0 means never cleared and adds the first-clear
        // reward line below.
        int clear_number = SaveManager.LoadBattleData(dangeon_id);
        int recomend_battle_enter_cost = battle_data_param.list[dangeon_id].reasonable_cost;

        // The gold shown in the reward lines comes from the id, the party cost, the recommended
        // cost and the row's different value.
        int default_gold = PlayerManager.MathGetGold(dangeon_id, battle_enter_cost, recomend_battle_enter_cost, battle_data_param.list[dangeon_id].different);
        string text_str = string.Empty;
        text_str += battle_data_param.list[dangeon_id].name + "攻略。";
        // Tutorial ids show only the row's about text; the others get either the endless-dungeon
        // rules or reward lines.
        if (dangeon_id <= C.tutorial_dangeon_max)
        {
            //チュートリアル
            text_str += "\n" + battle_data_param.list[dangeon_id].about;
        }
        else
        {
            if (dangeon_id == C.dangeon_muken)
            {
                // For the endless dungeon the recommended cost is shown as the entry cap rather
                // than a reward threshold.
                text_str += "\n无穷无尽，敌人随机出现的关卡。";
                text_str += "总卡耗" + recomend_battle_enter_cost + "以下才能进入。\n";
                text_str += "排名由打倒的敌人数量决定。\n";
            }
            else if (dangeon_id == C.training_dangeon_min || dangeon_id == C.training_dangeon_max)
            {
                //強化ダンジョンは内容を見られない。（なので、何もしない）
            }
            else
            {
                text_str += "过关后可获得以下数额的G\n";
                // With clear_number 0 and cost 12 against a recommended 15, the text lists 500G
                // for the first clear and default_gold for the first clear under the recommended
                // cost; with clear_number 2 and cost 18 only the plain reward line appears.
                if (clear_number == 0)
                {
                    text_str += "首次过关奖励\n500G\n";
                }
                // A clear count of 0 or 1 still shows the first-under-recommended wording; from 2
                // clears on, the plain under-recommended wording is used.
                if ((clear_number == 0 || clear_number == 1) && battle_enter_cost <= recomend_battle_enter_cost)
                {
                    text_str += "首次以低于推荐卡耗过关奖励\n" + default_gold + "G";
                }
                else if (battle_enter_cost <= recomend_battle_enter_cost)
                {
                    text_str += "低于推荐卡耗过关奖励\n" + default_gold + "G";
                }
                else
                {
                    text_str += "过关奖励\n" + default_gold + "G";
                }

                // These four ids also append the row's about text after the rewards; StartBattile
                // applies party restrictions to the same ids.
                if (dangeon_id == 9 || dangeon_id == 10 || dangeon_id == 18||dangeon_id==19)
                {
                    text_str += "\n" + battle_data_param.list[dangeon_id].about;
                }
            }
        }
        dangen_about_label.text = text_str;
        // Tutorials have no ranking button; for other dungeons lists 1 and 2 are requested now so
        // they may already be fetched when the ranking panel opens.
        if (dangeon_id <= C.tutorial_dangeon_max)
        {
            //チュートリアルの場合はランキングがない
            dangeon_about_ranking_button.SetActive(false);

        }
        else
        {
            dangeon_about_ranking_button.SetActive(true);
            if (select_dangeon_id == C.dangeon_muken)
            {
                // Only list 1 of the endless dungeon is requested with the flag set to true.
                DataBaseManager.Instance.LoadDangeonRanking(select_dangeon_id,1, true);
            }
            else
            {
                DataBaseManager.Instance.LoadDangeonRanking(select_dangeon_id,1, false);

            }
            DataBaseManager.Instance.LoadDangeonRanking(select_dangeon_id, 2, false);
        }
    }

    /// <summary>
    /// 8つのダンジョンボタンから押したメソッド
    /// </summary>
    /// <param name="base_dangeon_id"></param>
    private void OpenBaseBattleAbout(int base_dangeon_id)
    {
        // Stays 0 when the category or slot has no case, for example category 5 with slot 3.
        int dangeon_id = 0;
        // C.select_base_dangeon_type picks one of six tables mapping slots to ids; categories 1 to
        // 3 fill all eight slots, category 4 five, category 5 two and category 6 four.
        switch (C.select_base_dangeon_type)
        {
            case 1:
                switch (base_dangeon_id)
                {
                    case 1:
                        dangeon_id = 29;
                        break;
                    case 2:
                        dangeon_id = 30;
                        break;
                    case 3:
                        dangeon_id = 31;
                        break;
                    case 4:
                        dangeon_id = 32;
                        break;
                    case 5:
                        dangeon_id = 33;
                        break;
                    case 6:
                        dangeon_id = 34;
                        break;
                    case 7:
                        dangeon_id = 5;
                        break;
                    case 8:
                        dangeon_id = 6;
                        break;
                }
                break;
            case 2:
                switch (base_dangeon_id)
                {
                    case 1:
                        dangeon_id = 7;
                        break;
                    case 2:
                        dangeon_id = 8;
                        break;
                    case 3:
                        dangeon_id = 12;
                        break;
                    case 4:
                        dangeon_id = 13;
                        break;
                    case 5:
                        dangeon_id = 14;
                        break;
                    case 6:
                        dangeon_id = 15;
                        break;
                    case 7:
                        dangeon_id = 16;
                        break;
                    case 8:
                        dangeon_id = 17;
                        break;
                }
                break;
            case 3:
                switch (base_dangeon_id)
                {
                    case 1:
                        dangeon_id = 20;
                        break;
                    case 2:
                        dangeon_id = 21;
                        break;
                    case 3:
                        dangeon_id = 22;
                        break;
                    case 4:
                        dangeon_id = 23;
                        break;
                    case 5:
                        dangeon_id = 24;
                        break;
                    case 6:
                        dangeon_id = 25;
                        break;
                    case 7:
                        dangeon_id = 26;
                        break;
                    case 8:
                        dangeon_id = 35;
                        break;
                }
                break;
            case 4://卡耗限定
                switch (base_dangeon_id)
                {
                    case 1:
                        dangeon_id = 9;
                        break;
                    case 2:
                        dangeon_id = 10;
                        break;
                    case 3:
                        dangeon_id = 11;
                        break;
                    case 4:
                        dangeon_id = 18;
                        break;
                    case 5:
                        dangeon_id = 19;
                        break;
                }
                break;
            case 5:
                switch (base_dangeon_id)
                {
                    case 1:
                        dangeon_id = 27;
                        break;
                    case 2:
                        dangeon_id = 28;
                        break;
                }
                break;
            case 6:
                switch (base_dangeon_id)
                {
                    case 1:
                        dangeon_id = 36;
                        break;
                    case 2:
                        dangeon_id = 37;
                        break;
                    case 3:
                        dangeon_id = 38;
                        break;
                    case 4:
                        dangeon_id = 39;
                        break;
                }
                break;
            default:
                Debug.Log("未定义");
                break;
        }
        
        // The id is passed on as is, including 0 when nothing matched.
        OpenBattleAbout(dangeon_id);
        
    }
    /// <summary>
    /// 説明パネルを閉じる
    /// </summary>
    public void CloseBattleAbout(int dangeon_id)
    {
        SoundManager.Instance.PlaySE(SoundManager.SE.TAP);
        dangen_about_panel.SetActive(false);
    }
    /// <summary>
    /// 説明パネルを閉じる
    /// </summary>
    public void ShowRanking()
    {
        SoundManager.Instance.PlaySE(SoundManager.SE.TAP);
        dangen_about_panel.SetActive(false);
    }
    public void StartBattile()
    {
        int dangen_id = select_dangeon_id;
        SoundManager.Instance.PlaySE(SoundManager.SE.TAP);

        // Tutorial ids and dungeons 9 and 10 can be entered before the tutorial is cleared; every
        // other id must pass CheckClearTutorial, which also opens its own caution panel on
        // failure.
        if (dangen_id <= C.tutorial_dangeon_max || dangen_id == 9 || dangen_id == 10)
        {//チュートリアルはチュートリアルクリア前でも入れる
        }
        else if (CheckClearTutorial() == false)
        {
            return;
        }
        //開けないかどうかをチェック
        int key_battle = battle_data_param.list[dangen_id].key_battle;
        // A positive key_battle is the id of a dungeon that must be cleared at least once; for
        // example key_battle 7 with a saved count of 0 shows a caution naming dungeon 7 and stops.
        if (key_battle > 0)
        {
            //必須ダンジョンがクリアされているか確認
            int key_battle_clear_count = SaveManager.LoadBattleData(key_battle);
            if (key_battle_clear_count == 0)
            {
                dangeon_caution_panel.SetActive(true);
                dangeon_caution_label.text = "此关卡在" + battle_data_param.list[key_battle].name + "过关后方能解锁";
                return;
            }
        }
        //ユニットがパーティにいなかったら、入場できない
        int party_id = PlayerManager.GetPartyId();
        // Entry needs at least one non-null unit anywhere in slots 1 to C.member_max.
        bool is_exist = false;
        for (int i = 1; i <= C.member_max; i++)
        {
            Unit unit = PlayerManager.GetUnitParty(party_id, i);
            if (unit != null)
            {
                is_exist = true;
                break;
            }
        }
        if (is_exist == false)
        {
            dangeon_caution_panel.SetActive(true);
            dangeon_caution_label.text = "尚未完成编队";
            return;
        }
        if (dangen_id == 9 || dangen_id == 10 || dangen_id == 11)
        {
            //特定のデッキじゃないと、入れないダンジョンをチェック
            Unit[] units = new Unit[7];
            // Units are stored at their own slot index, so units[0] stays null and slots 1 to 6
            // fit the array of seven.
            int exist_num = 0;
            for (int i = 1; i <= C.member_max; i++)
            {
                units[i] = PlayerManager.GetUnitParty(party_id, i);
                if (units[i] != null)
                {
                    if (units[i].Exist)
                    {
                        exist_num++;
                    }
                }
            }
            // Exactly two members with Exist must be present, and they must be in slots 1 and 2.
            // For example, members in slots 1, 2 and 4 give exist_num 3, so entry is refused.
            if (exist_num != 2 || units[1] == null || !units[1].Exist || units[2] == null || !units[2].Exist)
            {
                dangeon_caution_panel.SetActive(true);
                dangeon_caution_label.text = "不满足限制关卡的入场条件(必须要2人才能进入!)";
                return;

            }
            // Slot 1 must have HUMAN as either type. Slot 2 must have MAGICIAN, SPIRIT or HERMIT as
            // either type.
            if ((units[1].Type1 == (int)TYPE.HUMAN || units[1].Type2 == (int)TYPE.HUMAN) && (
                units[2].Type1 == (int)TYPE.MAGICIAN || units[2].Type2 == (int)TYPE.MAGICIAN
                || units[2].Type1 == (int)TYPE.SPIRIT || units[2].Type2 == (int)TYPE.SPIRIT
                || units[2].Type1 == (int)TYPE.HERMIT || units[2].Type2 == (int)TYPE.HERMIT
                ))
            {

            }
            else
            {
                dangeon_caution_panel.SetActive(true);
                dangeon_caution_label.text = "不满足限制关卡的入场条件";
                return;
            }
        }
        else if (dangen_id == 18 || dangen_id == 19)
        {
            //特定デッキじゃないと、入れないダンジョンチェック
            Unit[] units = new Unit[7];
            // Every unit that has Exist must have Type1 GOD; null slots and units without Exist
            // are skipped, so a party made only of GOD units passes.
            for (int i = 1; i <= C.member_max; i++)
            {
                units[i] = PlayerManager.GetUnitParty(party_id, i);
                if (units[i] != null)
                {
                    if (units[i].Exist)
                    {
                        // Only Type1 is checked. A unit whose Type2 is GOD but Type1 is not is
                        // refused.
                        if (units[i].Type1 != (int)TYPE.GOD)
                        {
                            dangeon_caution_panel.SetActive(true);
                            dangeon_caution_label.text = "不满足限制关卡的入场条件";
                            return;
                        }
                    }
                }
            }
        }
        else if (dangen_id == C.dangeon_muken)
        {
            Unit[] units = new Unit[7];
            // cost adds up only units with Exist, and is_exchain becomes true when any such unit
            // has Id 305.
            int cost = 0;

            bool is_exchain = false;
            for (int i = 1; i <= C.member_max; i++)
            {
                units[i] = PlayerManager.GetUnitParty(party_id, i);
                if (units[i] != null)
                {
                    if (units[i].Exist)
                    {
                        cost += units[i].Cost;
                        if (units[i].Id == 305)
                        {
                            is_exchain = true;
                        }
                    }
                }
            }

            // A total of exactly 20 is allowed. Only members with Exist are counted.
            if (cost > 20)
            {
                dangeon_caution_panel.SetActive(true);
                dangeon_caution_label.text = "卡耗20以下才能进入";
                return;
            }
            // Checked after the cost cap, so a party over 20 that also holds unit 305 sees only
            // the cost message.
            if (is_exchain)
            {
                dangeon_caution_panel.SetActive(true);
                dangeon_caution_label.text = "廷克、爱丽丝，在此关卡无法使用";
                return;
            }


        }
        // All checks passed: store the id, fade out, and start the scene load by name once
        // C.transition_time seconds have passed, which matches the fade length.
        PlayerManager.SetDangeonId(dangen_id);
        ShowTransition();
        Invoke("StartLoadLevel", C.transition_time);
    }
    /// <summary>
    /// チュートリアルをクリア済か
    /// </summary>
    /// <returns></returns>
    private bool CheckClearTutorial()
    {
        // 0 from the save means the tutorial is not cleared; any other value lets the caller go
        // on.
        int data = SaveManager.LoadClearTutorial();
        if (data == 0)
        {
            tutorial_caution_panel.SetActive(true);
            return false;
        }
        return true;
    }

    public void SelectDangeonCautionCloseButton()
    {
        SoundManager.Instance.PlaySE(SoundManager.SE.TAP);

        dangeon_caution_panel.SetActive(false);

    }
    /// <summary>
    /// ランキングを押した時のメソッド
    /// </summary>
    public void SelectDangeonAboutRankingButton()
    {
        SoundManager.Instance.PlaySE(SoundManager.SE.TAP);

        dangen_ranking_panel.SetActive(true);
        // Opening the panel always restarts at page 1, whatever page was shown last.
        ranking_page = 1;

        // For the endless dungeon list 1 is titled as a battle-count ranking and list 2 shows no
        // ranking at all.
        if (select_dangeon_id == C.dangeon_muken)
        {
            dangeon_cost_ranking_title_label.text = "战斗次数排名";
            dangeon_turn_ranking_title_label.text = "无排名";
        }
        else
        {
            dangeon_cost_ranking_title_label.text = "总卡耗排名";
            dangeon_turn_ranking_title_label.text = "回合数排名";
        }
        ShowRankingText();
     
    }
    /// <summary>
    /// ランキングテキストを表示
    /// </summary>
    private void ShowRankingText()
    {
        //ダンジョンの名前
        string dangeon_text = battle_data_param.list[select_dangeon_id].name + "排行榜";
        //1ページの場合は、1名～3位。2ページの場合は、4名～6位みたいに表記する
        string no1 = ((ranking_page - 1) * 3 + 1).ToString();
        // Page p covers ranks 3p-2 to 3p, and numbers with one digit get a leading space, so page
        // 1 reads " 1名～ 3名" and page 4 reads "10名～12名".
        string no3 = ((ranking_page - 1) * 3 + 3).ToString();
        if (no1.Length < 2)
        {
            no1 = " " + no1;
        }
        if (no3.Length < 2)
        {
            no3 = " " + no3;
        }
        dangeon_ranking_title_label.text = dangeon_text;
        dangeon_ranking_sub_title_label.text = no1 + "名～" + no3 + "名";

        //ランキングデータが取得済みなら表示し、未取得なら少し待って再試行する
        if (DataBaseManager.Instance.CheckRankingFetch())
        {
            // Row i of page p shows rank (p - 1) * 3 + i, so page 2 row 3 is rank 6; labels are
            // indexed by i and icons by (i - 1) * 6 + k.
            for (int i = 1; i <= 3; i++)
            {
                int j = (ranking_page - 1) * 3 + i;
                dangeon_cost_ranking_list_label[i].text = DataBaseManager.Instance.GetDangeonRanking(1, j);
                dangeon_turn_ranking_list_label[i].text = DataBaseManager.Instance.GetDangeonRanking(2, j);
                if (select_dangeon_id == C.dangeon_muken)
                {
                    dangeon_turn_ranking_list_label[i].text = "无排名";
                }
                // A new Unit is made only to call GetIcon for each ranked unit id; an id of 0 or
                // less shows icon_empty instead.
                Unit myUnit = new Unit();
                for (int k = 1; k <= C.member_max; k++)
                {
                    int unit_id = DataBaseManager.Instance.GetDangeonRankingUnitId(1, j, k);
                    string unit_icon = "icon_empty";
                    if (unit_id > 0)
                    {
                        unit_icon = myUnit.GetIcon(unit_id);
                    }
                    dangeon_cost_ranking_sprite[(i - 1) * 6 + k].spriteName = unit_icon;


                    unit_id = DataBaseManager.Instance.GetDangeonRankingUnitId(2, j, k);
                    unit_icon = "icon_empty";
                    if (unit_id > 0)
                    {
                        unit_icon = myUnit.GetIcon(unit_id);
                    }
                    dangeon_turn_ranking_sprite[(i - 1) * 6 + k].spriteName = unit_icon;
                    // For the endless dungeon the turn list icons are set and then replaced with
                    // icon_empty, as is its label above.
                    if (select_dangeon_id == C.dangeon_muken)
                    {
                        dangeon_turn_ranking_sprite[(i - 1) * 6 + k].spriteName = "icon_empty";

                    }
                }
            }
        }
        else
        {
            // Retries through Invoke every 0.2 seconds until CheckRankingFetch reports true.
            Invoke("ShowRankingText", 0.2f);
        }
    }
    public void SelectDangenRankingNextButton()
    {
        SoundManager.Instance.PlaySE(SoundManager.SE.TAP);
        ranking_page++;
        // Stepping past page 10 wraps to page 1, so ranks 1 to 30 can be shown.
        if (ranking_page > 10)
        {
            ranking_page = 1;
        }
        ShowRankingText();
    }
    public void SelectDangenRankingBackButton()
    {
        SoundManager.Instance.PlaySE(SoundManager.SE.TAP);
        ranking_page--;
        // Stepping back from page 1 wraps to page 10.
        if (ranking_page < 1)
        {
            ranking_page = 10;
        }
        ShowRankingText();
    }
    public void SelectDangenRankingCloseButton()
    {
        SoundManager.Instance.PlaySE(SoundManager.SE.TAP);
        dangen_ranking_panel.SetActive(false);
    }
    /// <summary>
    /// 画面のフェードアウト
    /// </summary>
    public void ShowTransition()
    {
        // Tweens a value from 0 to 1 over C.transition_time seconds and calls SetAlpha by name on
        // each update, so the cover sprite turns opaque.
        iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "time", C.transition_time, "onupdate", "SetAlpha"));
    }
    /// <summary>
    /// 画面のフェードイン
    /// </summary>
    public void HideTransition()
    {
        iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "time", C.transition_time, "onupdate", "SetAlpha"));
    }
    private void SetAlpha(float value)
    {
        // Receives each tweened value from ShowTransition and HideTransition.
        change_alpha_object_sprite.alpha = value;
    }
    /// <summary>
    /// ダンジョンシーンへ
    /// </summary>
    private void StartLoadLevel()
    {
        // Called by name through Invoke once the fade-out has had time to finish.
        load_level = SceneManager.LoadSceneAsync("dangeon");
    }
    /// <summary>
    /// 遊び方シーンへ
    /// </summary>
    public void SelectMenuHelpIconSprite()
    {
        SoundManager.Instance.PlaySE(SoundManager.SE.TAP);
        ShowTransition();
        // Same fade-then-load order as StartBattile, but the help scene is loaded.
        Invoke("StartHelpLoadLevel", C.transition_time);
    }
    private void StartHelpLoadLevel()
    {
        load_level = SceneManager.LoadSceneAsync("help");
    }
}
