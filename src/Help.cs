/*
 * Help screen with two panels: general system help and passive skill help. Each button plays the
 * tap sound and writes a pair of texts into the two speech-bubble labels, ran_hukidasi_label and
 * chen_hukidasi_label; the panel buttons also switch which panel is active. Entering the scene
 * fades the transition sprite from opaque to clear; leaving fades it back to opaque and, after the
 * same C.transition_time, loads the menu scene. Both fades drive SetAlpha through iTween's
 * onupdate callback.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Help : MonoBehaviour
{
	[SerializeField]
	private GameObject help_base_panel;
	
	[SerializeField]
	private GameObject help_skill_panel;
	
	[SerializeField]
	private UILabel   ran_hukidasi_label;
	
	[SerializeField]
	private UILabel   chen_hukidasi_label;
	
	[SerializeField]
	private UISprite transition_sprite;

	
	private void Start(){
		//ファイルを読み込む処理
		C.ConstStart();
		// Starts the fade-out after C.ConstStart so C.transition_time is available for its
		// duration.
		HideTransition();
		// The scene opens on the system help panel with its default prompt texts, the same state
		// SelectHelpBaseButton restores.
		help_base_panel.SetActive(true);
		help_skill_panel.SetActive(false);
		
		ran_hukidasi_label.text = "请点击想要查看的系统说明的按钮";
		chen_hukidasi_label.text = "这里是对本游戏的说明♪";
	}
	
	/******システムメニュー・ヘルプメニュー・能力について***********/
	public void SelectHelpChangeSkillButton(){
		// Every button plays the tap sound before changing text.
		SoundManager.Instance.PlaySE(SoundManager.SE.TAP);
		help_base_panel.SetActive(false);
		help_skill_panel.SetActive(true);
		ran_hukidasi_label.text = "请点击想要查看的系统说明的按钮";
		chen_hukidasi_label.text = "这里是对被动技能的说明♪";
	}
	
	
	/******能力について基本メニュー***********/
	public void SelectHelpBaseButton(){
		SoundManager.Instance.PlaySE(SoundManager.SE.TAP);
		help_base_panel.SetActive(true);
		help_skill_panel.SetActive(false);
		ran_hukidasi_label.text = "请点击想要查看的系统说明的按钮";
		chen_hukidasi_label.text = "这里是对本游戏的说明♪";
	}
	
	
	/******システムメニュー***********/
	public void SelectHelpButtonButton1(){
		SoundManager.Instance.PlaySE(SoundManager.SE.TAP);
		ran_hukidasi_label.text = "这是一个购买角色(抽卡)，编组队伍，攻克关卡的游戏";
		chen_hukidasi_label.text = "各个关卡都设定有推荐卡耗(费用)，用超过推荐卡耗的队伍进行攻略也是可以的♪";
	}
	
	/// <summary>
	/// System help button 2: team size of up to six cards and advice to cover every colour with
	/// evenly costed members.
	/// </summary>
	public void SelectHelpButtonButton2(){
		SoundManager.Instance.PlaySE(SoundManager.SE.TAP);
		ran_hukidasi_label.text = "队伍最多由6名角色(卡牌)组成，基本上最好是每种颜色的角色都要有";
		chen_hukidasi_label.text = "一般来说，比起在队伍里放入一个卡耗比其他人高得多的角色，不如用卡耗比较平均的角色来组成队伍比较好♪";
	}
	
	/// <summary>
	/// System help button 3: stage balance is tuned so teams below the recommended cost can win.
	/// </summary>
	public void SelectHelpButtonButton3(){
		SoundManager.Instance.PlaySE(SoundManager.SE.TAP);
		ran_hukidasi_label.text = "关卡的难度平衡是按照能以低于推荐卡耗的队伍过关来设计的";
		chen_hukidasi_label.text = "初期可以先无视推荐卡耗，用自己喜欢的队伍去挑战，看看会出现什么样的敌人吧♪";
		
	}
	
	/// <summary>
	/// System help button 4: what each of the five character colours is good at, spread across both
	/// labels.
	/// </summary>
	public void SelectHelpButtonButton4(){
		SoundManager.Instance.PlaySE(SoundManager.SE.TAP);
		// The \n escapes break the colour list into separate lines inside the label.
		ran_hukidasi_label.text = "各种颜色的角色有以下的特点。\n白:擅长回复和防御\n蓝:技巧派，能力值偏低";
		chen_hukidasi_label.text = "黑:常拥有附带自伤或吸收效果的符卡技\n红:能力值与符卡技都倾向于攻击\n绿:擅长強化能力值，基础能力值也较高♪";
	}
	
	/// <summary>
	/// System help button 5: drawing cards with G and the lower chance of drawing characters
	/// already owned.
	/// </summary>
	public void SelectHelpButtonButton5(){
		SoundManager.Instance.PlaySE(SoundManager.SE.TAP);
		ran_hukidasi_label.text = "使用G可以抽卡，新角色(卡牌)是随机出现的";
		chen_hukidasi_label.text = "已经拥有的角色在抽卡时出现的几率会降低♪";
	}
	
	/// <summary>
	/// System help button 6: G rewards per cleared stage and the extra G for a first clear under
	/// the recommended cost.
	/// </summary>
	public void SelectHelpButtonButton6(){
		SoundManager.Instance.PlaySE(SoundManager.SE.TAP);
		ran_hukidasi_label.text = "关卡过关后可以获得G，难度越高的关卡获得的G越多";
		chen_hukidasi_label.text = "使用低于推荐卡耗的队伍初次过关关卡时，获得的G会特别多♪";
	}
	
	/// <summary>
	/// System help button 7: the occasional free draw of a top-rarity character after an under-cost
	/// clear.
	/// </summary>
	public void SelectHelpButtonButton7(){
		SoundManager.Instance.PlaySE(SoundManager.SE.TAP);
		ran_hukidasi_label.text = "使用低于推荐卡耗的队伍过关时，偶尔可以获得免费抽取稀有度7★角色的机会哟";
		chen_hukidasi_label.text = "这是最高的稀有度，但并不一定就特別强哦♪";
	}
	
	/// <summary>
	/// System help button 8: offline play, and which features stop working without a connection.
	/// </summary>
	public void SelectHelpButtonButton8(){
		SoundManager.Instance.PlaySE(SoundManager.SE.TAP);
		ran_hukidasi_label.text = "本游戏无需联网也能游玩，因此在医院或飞机上玩也不受影响";
		chen_hukidasi_label.text = "不联网时，排位功能、视频投稿、广告播放会不起作用，其他的功能不会受到影响♪";
	}
	
	/// <summary>
	/// System help button 9: conditions for automatic ranking upload, under recommended cost and
	/// within 50 turns.
	/// </summary>
	public void SelectHelpButtonButton9(){
		SoundManager.Instance.PlaySE(SoundManager.SE.TAP);
		ran_hukidasi_label.text = "关卡过关时，若总卡耗低于推荐卡耗，且在50回合以内过关，则成绩会自动上传到排行榜";
		chen_hukidasi_label.text = "不过上榜并不会获得任何奖励♪";
	}
	
	/// <summary>
	/// System help button 10: uploading and editing gameplay videos and making them public.
	/// </summary>
	public void SelectHelpButtonButton10(){
		SoundManager.Instance.PlaySE(SoundManager.SE.TAP);
		ran_hukidasi_label.text = "游戏视频可通过Everyplay系统上传。" +"上传前可以进行编辑";
		chen_hukidasi_label.text = "也可以通过twitter等上传，想要让他人浏览，请在上传时将PRIVATE设置改为PUBLIC♪";
	}
	
	/// <summary>
	/// System help button 11: the temporary cannot-act and permanent cannot-fight states, and that
	/// passive skills still trigger in them.
	/// </summary>
	public void SelectHelpButtonButton11(){
		SoundManager.Instance.PlaySE(SoundManager.SE.TAP);
		ran_hukidasi_label.text = "角色有时会因敌人的特定攻击而陷入一定回合内「无法行动」的状态，或战斗结束前永远「无法战斗」的状态之中";
		chen_hukidasi_label.text = "在这些状态下，角色无法攻击、无法使用符卡技，但被动技能还是会发动的♪";
	}
	
	
	/// <summary>
	/// System help button 12: save data cannot be carried over to another device.
	/// </summary>
	public void SelectHelpButtonButton12(){
		SoundManager.Instance.PlaySE(SoundManager.SE.TAP);
		ran_hukidasi_label.text = "此游戏没有继承数据至其他手机上游玩的功能哦";
		chen_hukidasi_label.text = "遗失或更换手机时，将无法继承之前的数据♪";
	}
	
	/// <summary>
	/// System help button 13: poison bubbles, whose damage scales with the combo count, not the
	/// number of bubbles cleared.
	/// </summary>
	public void SelectHelpButtonButton13(){
		SoundManager.Instance.PlaySE(SoundManager.SE.TAP);
		ran_hukidasi_label.text = "毒泡泡是敌方的某种行动制造出的泡泡，消除毒泡泡会导致HP减少";
		chen_hukidasi_label.text = "毒的威力与消除的泡泡数无关，而与消除的连消数有关，所以排成一排消除比较划算♪";
	}
	
	/// <summary>
	/// System help button 14: grey colourless bubbles, which neither attack nor heal.
	/// </summary>
	public void SelectHelpButtonButton14(){
		SoundManager.Instance.PlaySE(SoundManager.SE.TAP);
		ran_hukidasi_label.text = "无色泡泡是敌方的某种行动或技能创造的泡泡";
		chen_hukidasi_label.text = "无色泡泡用灰色来表示，消除后既不能攻击也不能回复♪";
	}
	
	/*****能力について・補足***********/
	
	public void SelectHelpSkillAboutButton1(){
		SoundManager.Instance.PlaySE(SoundManager.SE.TAP);
		ran_hukidasi_label.text = "角色持有最多3个符卡技或被动技能，被动技能会在特定条件下发挥效果";
		chen_hukidasi_label.text = "这里是被动技能效果的补充说明♪";
	}
	
	/// <summary>
	/// Explains character-exclusive passive skills.
	/// </summary>
	public void SelectHelpSkillAboutButton2(){
		SoundManager.Instance.PlaySE(SoundManager.SE.TAP);
		ran_hukidasi_label.text = "被动技能中有一些是只有特定角色才拥有的技能。这种技能被称为专有被动技";
		chen_hukidasi_label.text = "拥有专有被动技的角色，大部分都是强力角色，要是抽到就赚了♪";
	}
	
	/*****能力について・被動***********/
	/******1. 同じ色が2体以上いれば ***********/
	public void SelectHelpSkillButton1(){
		SoundManager.Instance.PlaySE(SoundManager.SE.TAP);
		ran_hukidasi_label.text = "若与自己颜色相同的角色另有不少于2名，攻击上升X";
		chen_hukidasi_label.text = "所谓「颜色相同」，是指只要有一个颜色相同，即被判定为「颜色相同」，这点不限于该技能♪";
	}
	
	/******2. 手動で動かし、符卡技を使わない時***********/
	public void SelectHelpSkillButton2(){
		SoundManager.Instance.PlaySE(SoundManager.SE.TAP);
		ran_hukidasi_label.text = "攻击时，若本回合没有施放符卡技，则攻击上升X";
		chen_hukidasi_label.text = "达成条件很简单，但缺点是关键时刻无法输出火力♪";
	}
	
	/*****3. 同色の符卡技を使った時***********/
	public void SelectHelpSkillButton3(){
		SoundManager.Instance.PlaySE(SoundManager.SE.TAP);
		ran_hukidasi_label.text = "本回合，与自身颜色相同的符卡技被施放时，攻击上升X";
		chen_hukidasi_label.text = "举例，想让红色角色发动涌血时，施放魔耗中包含红魔力的符卡技即可♪";
	}
	
	
	/******4. HPが減っている時***********/
	public void SelectHelpSkillButton4(){
		
		SoundManager.Instance.PlaySE(SoundManager.SE.TAP);
		ran_hukidasi_label.text = "开始移动泡泡时，如果HP在一半以下，则攻击上升X";
		chen_hukidasi_label.text = "即使在移动泡泡后消除回复泡泡回复了HP，仍然视为满足条件♪";
	}
	
	/*****5. 8連鎖以上消した時***********/
	public void SelectHelpSkillButton5(){
		
		SoundManager.Instance.PlaySE(SoundManager.SE.TAP);
		ran_hukidasi_label.text = "移动泡泡结束后如果达成8连消，则造成的伤害上升X";
		chen_hukidasi_label.text = "当然，若没有参与攻击，则达成8连消也不会发动技能♪";
	}
	
	
	/******6. 前3つのどれかを満たす時***********/
	public void SelectHelpSkillButton6(){
		SoundManager.Instance.PlaySE(SoundManager.SE.TAP);
		ran_hukidasi_label.text = "若满足了特定的条件，则移动泡泡结束后，造成的伤害变为X倍";
		chen_hukidasi_label.text = "特定条件有3个，满足其中任意一个即可♪";
	}
	
	/******7. 自顏色の泡を消した時がっつり強化***********/
	public void SelectHelpSkillButton7(){
		
		SoundManager.Instance.PlaySE(SoundManager.SE.TAP);
		ran_hukidasi_label.text = "消除自身颜色的泡泡时，提升连消数的攻击力";
		chen_hukidasi_label.text = "举例，第5连消时消除了同色泡泡，则攻击+5♪";
	}
	
	
	/*****8. いつでも強化***********/
	public void SelectHelpSkillButton8(){
		
		SoundManager.Instance.PlaySE(SoundManager.SE.TAP);
		ran_hukidasi_label.text = "移动泡泡结束后，造成的伤害变为2倍";
		chen_hukidasi_label.text = "真是单纯而强大的被动技能呢♪如果有其他提升攻击的被动技或符卡技的话就更强了♪";
	}
	
	
	/*****9. 特殊なタイミングで攻撃***********/
	public void SelectHelpSkillButton9(){
		
		SoundManager.Instance.PlaySE(SoundManager.SE.TAP);
		ran_hukidasi_label.text = "到X连消为止，能无视所消泡泡的颜色发动攻击";
		chen_hukidasi_label.text = "消除回复、毒、无色泡泡也能发动攻击♪";
	}
	
	/*****10. 連結攻撃***********/
	public void SelectHelpSkillButton10(){
		
		SoundManager.Instance.PlaySE(SoundManager.SE.TAP);
		ran_hukidasi_label.text = "每达成一个3连消，无视所消泡泡的颜色发动攻击";
		chen_hukidasi_label.text = "最好能达成9连消，至少也要6连消呢♪";
	}
	
	
	/*****11. 拘束+攻撃っぽいやつ***********/
	public void SelectHelpSkillButton11(){
		
		SoundManager.Instance.PlaySE(SoundManager.SE.TAP);
		ran_hukidasi_label.text = "对敌人造成伤害时，敌人可回复HP上限将被减少伤害量的X倍";
		chen_hukidasi_label.text = "例如，最大HP100的敌人，被持有感染2技能的角色造成10点伤害，则敌人最多只能回复到HP80♪";
	}
	
	/*****12. 毒を食べると．．***********/
	public void SelectHelpSkillButton12(){
		SoundManager.Instance.PlaySE(SoundManager.SE.TAP);
		ran_hukidasi_label.text = "消除毒泡泡也可发动攻击，但参与攻击时，自身的HP也受到X点伤害";
		chen_hukidasi_label.text = "有毒的伤害会比再生先进行结算哦♪";
	}
	
	/*****13. 魔力増加***********/
	public void SelectHelpSkillButton13(){
		
		SoundManager.Instance.PlaySE(SoundManager.SE.TAP);
		ran_hukidasi_label.text = "战斗开始时，获得与自身颜色相同的魔力X点";
		chen_hukidasi_label.text = "拥有多种颜色的角色，每种颜色的魔力都能获得♪";
	}
	
	/*****14. 魔力増加(特定条件下)***********/
	public void SelectHelpSkillButton14(){
		SoundManager.Instance.PlaySE(SoundManager.SE.TAP);
		ran_hukidasi_label.text = "消除自身颜色的泡泡时，追加获得魔力";
		chen_hukidasi_label.text = "増幅的效果，每种颜色只针对1个角色起效♪";
	}
	
	/*****15. 消費魔力軽減***********/
	public void SelectHelpSkillButton15(){
		SoundManager.Instance.PlaySE(SoundManager.SE.TAP);
		ran_hukidasi_label.text = "本回合有同样的符卡技被施放时，魔耗减少X0%";
		chen_hukidasi_label.text = "其他角色施放的符卡技也能使其发动效果♪";
	}
	
	/*****16. 種類を選ばない***********/
	public void SelectHelpSkillButton16(){
		SoundManager.Instance.PlaySE(SoundManager.SE.TAP);
		ran_hukidasi_label.text = "持有该技能的角色所施放的符卡技，在下回合开始时，将会再度被施放";
		chen_hukidasi_label.text = "第二次施放的符卡技不耗魔，所以是很强的被动技能♪";
	}
	
	/*****17. 技属性限定ダメ無効っぽいやつ***********/
	public void SelectHelpSkillButton17(){
		
		SoundManager.Instance.PlaySE(SoundManager.SE.TAP);
		ran_hukidasi_label.text = "每回合首次受到的伤害减少X点";
		chen_hukidasi_label.text = "场上有多名角色都拥有该技能时，效果可以叠加，但终究只对首次受到的伤害有效♪";
	}
	
	/*****18. 属性問わずに回復***********/
	public void SelectHelpSkillButton18(){
		SoundManager.Instance.PlaySE(SoundManager.SE.TAP);
		ran_hukidasi_label.text = "回合结束时，回复X点HP";
		chen_hukidasi_label.text = "有了这个技能，即使总回复力低也能弥补一下，但也不要过于自信♪";
	}
	
	/*****19. ダメージ食らったときに復活***********/
	public void SelectHelpSkillButton19(){
		
		SoundManager.Instance.PlaySE(SoundManager.SE.TAP);
		ran_hukidasi_label.text = "HP降为0时，会自动回复至X，只能生效一次";
		chen_hukidasi_label.text = "多名角色拥有复活技能时，效果会叠加，但仍只能生效一次♪";
	}
	
	/*****20. そのバトル内ならなんど誰が倒してもなんども動く***********/
	public void SelectHelpSkillButton20(){
		
		SoundManager.Instance.PlaySE(SoundManager.SE.TAP);
		ran_hukidasi_label.text = "打倒敌人时，HP回复X，获得与自己同色的魔力X点";
		chen_hukidasi_label.text = "拥有多种颜色的角色，每种颜色的魔力都能获得♪";
	}
	
	/*****21. ランクC***********/
	public void SelectHelpSkillButton21(){
		ran_hukidasi_label.text = "";
		chen_hukidasi_label.text = "♪";
	}
	
	/*******戻る画面に戻る処理***************/
	public void SelectReturnMenu(){
		SoundManager.Instance.PlaySE(SoundManager.SE.TAP);
		this.ShowTransition(); //フェード露光
		// Invoke uses the method name string, so StartLoadLevel must keep that exact name.
		Invoke("StartLoadLevel",C.transition_time);
	}
	
	
	/*******トランジション用の処理***************/
	/***フェードイン***/
	public void ShowTransition(){
		iTween.ValueTo(this.gameObject,iTween.Hash(
			"from"	,0.0f,
			"to"	,1.0f,
			"time"	, C.transition_time,
			"onupdate", "SetAlpha"));
	}
	
	/***フェードアウト***/
	public void HideTransition(){
		
		iTween.ValueTo(this.gameObject,iTween.Hash(
			"from"	,1.0f,
			"to"	,0.0f,
			"time"	, C.transition_time,
			"onupdate", "SetAlpha"));
	}
	
	/**アルファ値セット**/
	private void SetAlpha(float value){
		transition_sprite.alpha = value;
	}
	
	private void StartLoadLevel(){
		// Starts loading the scene named "menu" asynchronously once the fade-in has finished.
		AsyncOperation async = SceneManager.LoadSceneAsync("menu");
	}
}
