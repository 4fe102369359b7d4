/*
 * Drives the scripted tutorial battles. CheckTutorial picks a message by enemy id and the enemy's
 * LifeTurn count and shows it through the puzzle manager, while SetHukidasi opens speech-bubble
 * markers over party members. Messages fire only when battle_id lies within the tutorial range,
 * and only on the exact turn values listed, so the turns in between show nothing. The fields are
 * protected so derived classes can set them; pm and enemy must refer to the current battle before
 * CheckTutorial runs, and the three bubble arrays are indexed in parallel by member number.
 */
using UnityEngine;

public class TutorialManager : MonoBehaviour {
	// プロパティ
	protected PazzeleManager pm; // パズルマネジャー
	/// <summary>
	/// CheckTutorial reads only Id and LifeTurn from this enemy.
	/// </summary>
	protected Enemy enemy = new Enemy();					// 敵
	/// <summary>
	/// Starts at 1; CheckTutorial acts only while this lies between C.tutorial_dangeon_min and
	/// C.tutorial_dangeon_max inclusive.
	/// </summary>
	protected int battle_id = 1; // 教程id
	[SerializeField]
	protected GameObject[] hukidasi_sprite_object = new GameObject[7]; // 吹き出しオブジェクト
	[SerializeField]
	protected UILabel[] hukidasi_label = new UILabel[7]; // 吹き出し
	/// <summary>
	/// Holds the seconds passed to SetHukidasi, one entry per bubble.
	/// </summary>
	protected float[] hukidasi_disp_time = new float[7];                      // 吹き出し表示時間

	protected void CheckTutorial()
    {
        // Both bounds are inclusive; outside them the method does nothing, whatever the enemy is.
        if (battle_id >= C.tutorial_dangeon_min && battle_id <= C.tutorial_dangeon_max) // ゲーム説明
        { 
            // チュートリアル1
            if(enemy.Id == 1)
            {
                // These ifs are separate rather than else-if, but LifeTurn can equal only one
                // value, so at most one message shows per call; the same holds in every branch
                // below.
                if(enemy.LifeTurn == 0)
                {
                    pm.ShowText("本游戏通过消除泡泡对敌人发动攻击!\n首先，请移动泡泡，让3个相同的泡泡连成横排或竖排试试");
                }
                if(enemy.LifeTurn == 2) {
                    pm.ShowText("开始移动泡泡后，在5秒内可以随意移动!\n让3个相同的泡泡相连成一行或一列吧");
                }
                if(enemy.LifeTurn == 3) {
                    pm.ShowText("本次因为是教程，所以泡泡的移动时间不设限制!\n你可以想怎么移怎么移~");
                }
                if(enemy.LifeTurn == 6) {
                    pm.ShowText("知道怎样移动泡泡了吗?目的是使3个相同的泡泡横或竖相连");
                }
                // Turns 6, 9 and 12 repeat the same reminder text.
                if(enemy.LifeTurn == 9) {
                    pm.ShowText("知道怎样移动泡泡了吗?目的是使3个相同的泡泡横或竖相连");
                }
                if(enemy.LifeTurn == 12) {
                    pm.ShowText("知道怎样移动泡泡了吗?目的是使3个相同的泡泡横或竖相连");
                }
            }
            // チュートリアル2
            else if (enemy.Id == 2)
            {
                if (enemy.LifeTurn == 0)
                {
                    pm.ShowText("消除泡泡后，与被消泡泡同色的角色会攻击，而消除心形泡泡能回复HP");

                }
                if (enemy.LifeTurn == 2)
                {
                    // Marks each member from 1 to C.member_max with an arrow for 10 seconds; a
                    // member_max above 6 would index past the seven-element arrays.
                    for (int i = 1; i <= C.member_max; ++i) { SetHukidasi(i, "↓", 10.0f); }
                    pm.ShowText("所谓角色就是这些家伙啦。她们会代为替你战斗!");
                }
                if (enemy.LifeTurn == 6)
                {
                    pm.ShowText("手指不离开泡泡就可持续移动它，一次性消除的泡泡越多越好");

                }
                if (enemy.LifeTurn == 11)
                {
                    pm.ShowText("手指不离开泡泡就可持续移动它，一次性消除的泡泡越多越好");
                }
            }
            // チュートリアル3
            else if (enemy.Id == 3)
            {
                if (enemy.LifeTurn == 0)
                {
                    pm.ShowText("敌人下方的图标与数字很让人在意吧。那是敌人的攻击，防御，速度。\n左边的数字是攻击，比如该敌人的攻击是3，所以1次攻击会对我们造成3点伤害。");

                }
                if (enemy.LifeTurn == 1)
                {
                    pm.ShowText("哎呀?敌人的攻击是3，但只造成了2点伤害。这是由于最左边的角色拥有叫做「防卫」的「被动技能」，减少了伤害");
                }
                if (enemy.LifeTurn == 2)
                {
                    pm.ShowText("角色拥有「被动技能」和「符卡技」这两种能力。想确认详细信息时，点击该角色的头像图标即可");
                }
                if (enemy.LifeTurn == 3)
                {
                    pm.ShowText("「被动技能」在满足条件后自动发动，发动时会有对话框提示。除了「防卫」之外，还有「魔巧」「贪吃」等发动了，你注意到了吗?");
                }
            }
            // チュートリアル4
            else if (enemy.Id == 4)
            {
                if(enemy.LifeTurn == 0)
                {
                    pm.ShowText("这次的敌人，其中间的数字是2，这表示敌人的防御是2。试着攻击一下看看。");
                }
                if (enemy.LifeTurn == 2)
                {
                    pm.ShowText("防御2简单明了地表示能降低2点伤害，这是个挺麻烦的情况。不过，每次攻击至少也是能造成1点伤害的。就这样硬打掉吧");
                }
            }
            // チュートリアル5
            else if (enemy.Id == 5)
            {
                if (enemy.LifeTurn == 0)
                {
                    pm.ShowText("该敌人右边的数字是3，这表示其速度是3。具体是什么意思呢？你不妨消下泡泡试试看");
                }
                if (enemy.LifeTurn == 1)
                {
                    pm.ShowText("明白了吧，敌人竟然攻击了3次。遇见攻击力又高速度又快的敌人的话就麻烦了。");
                }
            }
            // チュートリアル6
            else if (enemy.Id == 6)
            {
                if (enemy.LifeTurn == 0)
                {
                    pm.ShowText("本关的敌人攻击或速度都较高，一边注意HP一边进攻吧");
                }
                if (enemy.LifeTurn == 2)
                {
                    // Points an arrow at member 2 for 10 seconds alongside the prompt to use its
                    // skill.
                    SetHukidasi(2, "↓", 10.0f);
                    pm.ShowText("这样下去估计很不妙。这种时候就需要使用「符卡技」了。请选中蓝色的角色，点击「符卡技」之「操控时间」的「施放」按钮");
                }
                if (enemy.LifeTurn == 3)
                {
                    pm.ShowText("成功使用「符卡技」了吗?「符卡技」通过消耗「魔力」可发挥各种各样的效果，使战况变得更有利。");
                }
                if (enemy.LifeTurn == 4)
                {
                    pm.ShowText("「魔力」可通过消除泡泡、打倒敌人来积蓄，现有的魔力在敌人的右侧分颜色显示。");

                }
            }
            // チュートリアル7
            else if (enemy.Id == 7)
            {
                if (enemy.LifeTurn == 0)
                {
                    // Same pattern as above: an arrow on member 3 for 10 seconds, then the
                    // message.
                    SetHukidasi(3, "↓", 10.0f);
                    pm.ShowText("这次的敌人防御达到了4!这种情况也是「符卡技」出场的时候。把黑色角色的「符卡技」使用2次试试。只要有「魔力」，「符卡技」每回合可以使用多次!");
                }
                if (enemy.LifeTurn == 2)
                {
                    pm.ShowText("敌人的攻击，防御，速度被「符卡技」降低后会逐渐恢复。\n要么在回复后再次将之降低，要么趁着还没完全恢复一口气将其打倒吧");
                }
                // Turns 6, 10 and 14 repeat the turn-2 text, once every four turns.
                if (enemy.LifeTurn == 6)
                {
                    pm.ShowText("敌人的攻击，防御，速度被「符卡技」降低后会逐渐恢复。\n要么在回复后再次将之降低，要么趁着还没完全恢复一口气将其打倒吧");
                }
                if (enemy.LifeTurn == 10)
                {
                    pm.ShowText("敌人的攻击，防御，速度被「符卡技」降低后会逐渐恢复。\n要么在回复后再次将之降低，要么趁着还没完全恢复一口气将其打倒吧");
                }
                if (enemy.LifeTurn == 14)
                {
                    pm.ShowText("敌人的攻击，防御，速度被「符卡技」降低后会逐渐恢复。\n要么在回复后再次将之降低，要么趁着还没完全恢复一口气将其打倒吧");
                }
            }
            // チュートリアル8
            else if (enemy.Id == 8)
            {
                if (enemy.LifeTurn == 0)
                {
                    pm.ShowText("这次的敌人攻击高速度快，是相当危险的对手呢。");
                }
                if (enemy.LifeTurn == 2)
                {
                    // Both arrows, on members 1 and 5, are set before the text; each "↓" call
                    // replaces that bubble's label.
                    SetHukidasi(1, "↓" , 10.0f);
                    SetHukidasi(5, "↓", 10.0f);
                    pm.ShowText("HP降为0就game over了。低HP的危险时刻，就用这两个角色的符卡技来进行回复吧。");
                }
                if (enemy.LifeTurn == 4)
                {
                    SetHukidasi(4, "↓", 10.0f);
                    pm.ShowText("或者连续使用这个角色的符卡技也值得一试。「符卡技」只要有「魔力」，1回合可以使用多次!");
                }
            }
            // チュートリアル9
            else if (enemy.Id == 9)
            {
                if(enemy.LifeTurn == 0)
                {
                    pm.ShowText("本关卡过关后教程就结束了!再加把劲!");
                }
                if(enemy.LifeTurn == 2)
                {
                    pm.ShowText("提示!\n第一轮战斗因为没有储存「魔力」基本上无法使用「符卡技」，但蓝色角色的「被动技能」，可让其初期就获得能够使用1次技能的「魔力」!");
                }
            }
            // チュートリアル10
            else if (enemy.Id == 10)
            {
                // Enemy 10 has a single hint, on turn 2.
                if (enemy.LifeTurn == 2)
                {
                    pm.ShowText("提示!\n黑色角色的「符卡技」可以降低敌人的防御力!");
                }
            }
            // チュートリアル11
            else if (enemy.Id == 11)
            {
                if (enemy.LifeTurn == 0)
                {
                    pm.ShowText("提示!\n白色和绿色角色的「符卡技」可以回复HP!");
                }
                if (enemy.LifeTurn == 2)
                {
                    pm.ShowText("提示!\n所有角色的「符卡技」只要「魔力」足够，1回合可以使用任意次!");
                }
                if (enemy.LifeTurn == 5)
                {
                    pm.ShowText("提示!\n白色和绿色角色的「符卡技」可以回复HP!");
                }
            }
        }
    }

    /*
     * 吹き出し表示
     */
	protected void SetHukidasi(int num, string text, float hukidasi_time=2.5f)
	{
		// The bubble is activated before any early return, so even a duplicate message makes it
		// visible.
		hukidasi_sprite_object[num].SetActive(true);

		// An arrow always overwrites the label; any other text is merged with what is already
		// shown.
		if(text != "↓")
		{
			string now_text = hukidasi_label[num].text;
		
			// If the text is already in the label, the method returns early and leaves the label
			// and display time unchanged; an empty text also returns here, since IndexOf of an
			// empty string is 0.
			if(now_text.IndexOf(text) >= 0) { return; }
			// New text is appended on its own line, so label "A" plus "B" becomes "A\nB".
			if(now_text != string.Empty) { text = now_text + "\n" + text; }
		}

		hukidasi_label[num].text = text;
		// Each accepted call restarts the time from hukidasi_time, which defaults to 2.5 seconds.
		hukidasi_disp_time[num]  = hukidasi_time;
	}
}
