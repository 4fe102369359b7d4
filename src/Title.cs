/*
 * Runs the title screen. Start schedules the menu scene load, plays a sound, hands the Android
 * activity to an ad plugin through the Java bridge, calls SaveManager.CheckFps, shows one random
 * hint out of 51, subscribes to a recording-ready event and shows the version. Update turns the
 * load's progress into a percentage label once the load exists. Two buttons open a fixed web page
 * and request a popup ad from the same plugin.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// タイトルクラス
/// </summary>
public class Title : MonoBehaviour {
    private const int hint_max = 51;
    /// <summary>
    /// Hints go at indexes 1 to hint_max, and index 0 is never filled, which is why the array holds
    /// 52 entries.
    /// </summary>
    private string[] hint_text = new string[52];
    [SerializeField]
    private UILabel hint_label,title_ver_label,title_per_label;
    private AsyncOperation load_level;

	void Start () {
		// The menu load starts through Invoke after 0.01 seconds, so it begins only after the rest
		// of Start has run.
		Invoke("LoadLevel",0.01f);
        SoundManager.Instance.PlaySE(18);


        // Gets the current activity through UnityPlayer.currentActivity and passes it with three
        // true flags to the plugin's static activateGF method.
        AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaClass cls_GameFeat = new AndroidJavaClass("jp.basicinc.gamefeat.android.unity.GameFeatUnityPlugin");
        cls_GameFeat.CallStatic("activateGF", activity, true,true,true);
            
        SaveManager.CheckFps();

        hint_text[1] = "低于推荐卡耗过关可获得各种奖励";
        hint_text[2] = "白色低卡耗的角色，相对于其卡耗，能力值一般较高";
        hint_text[3] = "红色角色攻击较高，其余能力值偏低";
        hint_text[4] = "绿色角色不论卡耗高低，整体能力值都较高";
        hint_text[5] = "持有专有被动技的角色是很强的!";
        hint_text[6] = "5种颜色的角色都有的话就不会造成魔力的浪费";
        hint_text[7] = "排位中显示的名字是登录排位时的名字";
        hint_text[8] = "经过50回合后再过关，不会被登记到排位中";
        hint_text[9] = "追加回合不计入回合数中";
        hint_text[10] = "请即刻点击画面下方的广告!";
        hint_text[11] = "请点击广告";
        hint_text[12] = "强力的敌人就用强力的符卡技进行对抗吧";
        hint_text[13] = "推荐卡耗较低的关卡中，红色的伤害符卡技会很好用";
        hint_text[14] = "稀有度较低的角色也有可能拥有强力的符卡技";
        hint_text[15] = "消除3个泡泡和消除3个以上的泡泡，伤害是一样的";
        hint_text[16] = "初次以低于推荐卡耗的队伍过关，可获得大量G";
        hint_text[17] = "以低于推荐卡耗的队伍过关，能增加获得免费抽卡的机会";
        hint_text[18] = "完成高难度的关卡，能增加获得免费抽卡的机会";
        hint_text[19] = "用卡耗相差不大的角色组队，总能力值会较高";
        hint_text[20] = "无法过关的关卡，不用强行以低于推荐卡耗的队伍去挑战";
        hint_text[21] = "只要魔力足够，符卡技每回合使用多少次都可以";
        hint_text[22] = "以低于推荐卡耗的队伍在50回合以内过关的话会被记录到排位中";
        hint_text[23] = "看了帮助内容后仍然不明白的请联系制作者";
        hint_text[24] = "现在就给一个5★好评吧!";
        hint_text[25] = "角色的评价可参考口碑";
        hint_text[26] = "进入排位并没有特别的好处";
        hint_text[27] = "爱丽丝很可爱";
        hint_text[28] = "毒伤害不会使HP降为0，最多降到1";
        hint_text[29] = "超过推荐卡耗同样可以进入关卡";
        hint_text[30] = "已经持有的角色在抽卡时出现率会降低";
        hint_text[31] = "相同角色可以同时编入队伍多名";
        hint_text[32] = "泡泡最多能移动5秒";
        hint_text[33] = "对于速度慢的敌人，降速会很有效";
        hint_text[34] = "对于速度快的敌人，降攻会很有效";
        hint_text[35] = "敌人防御再高，至少也可以造成1点伤害";
        hint_text[36] = "某些角色持有无效化敌人的回复的符卡技";
        hint_text[37] = "颜色不同(2P色)的角色的能力值与原角色一样";
        hint_text[38] = "造成比例伤害的符卡技对BOSS很有效!";
        hint_text[39] = "符卡技造成的伤害也可计入感染的效果中";
        hint_text[40] = "如果有再生，就不必担心毒伤害了";
        hint_text[41] = "用符卡技进行回复的效率并不算好，建议留作应急手段";
        hint_text[42] = "点击广告获得的收益，将会有一部分被用于懒猴的保护活动";
        hint_text[43] = "请对东南亚的野生懒猴们伸出援手吧！";
        hint_text[44] = "颜色不同的角色会持有稍微有些特别的符卡技";
        hint_text[45] = "懒猴(蜂猴)是世上唯一一种有毒灵长类动物";
        hint_text[46] = "最初的6个角色每个都是优秀的角色";
        hint_text[47] = "持有大队技能的角色，大部分都是好用的角色";
        hint_text[48] = "本游戏没有数据继承的功能";
        hint_text[49] = "陷入无法行动的角色在一定回合内，无法进行攻击或使用符卡技。但被动技能是会发动的";
        hint_text[50] = "陷入无法战斗的角色将永远无法进行攻击或使用符卡技。但被动技能是会发动的";
        hint_text[hint_max] = "大家多点广告，作者就更有干劲";

        // Random.Range with int arguments excludes the upper bound, so no is 1 to 51 and the empty
        // index 0 is never picked.
        int no = Random.Range(1,52);
        hint_label.text = "提示:" + hint_text[no] + "\n" ;

		// The handler sets C.ready_for_recording to true whatever value bReady carries.
		Everyplay.ReadyForRecording+=new Everyplay.ReadyForRecordingDelegate(ReadyForRecording);


        title_ver_label.text = "Ver:" + C.version;


  
           
	}
    private void ReadyForRecording(bool bReady)
	{
        C.ready_for_recording = true;
	}
	
	// Update is called once per frame
	void Update () {
        if (load_level != null)
        {
            // Progress 0.456 is shown as 46%; before LoadLevel runs, load_level is null and the
            // label is left as it is.
            int ratio = Mathf.RoundToInt(load_level.progress * 100);
            title_per_label.text = ratio + "%";
        }
	}
    void LoadLevel()
    {
        load_level = SceneManager.LoadSceneAsync("menu");
    }

	public void SelectTitleDougaButton()
	{
		Application.OpenURL("https://everyplay.com/sample-channel/home");

	}
	public void SelectTitleAdvertisementButton()
	{

		AndroidJavaClass cls_GameFeat = new AndroidJavaClass("jp.basicinc.gamefeat.android.unity.GameFeatUnityPlugin");
		AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

		// Sets the popup probability to 1 before asking the plugin to load a popup ad for the
		// current activity, passing the object name Main Camera.
		cls_GameFeat.CallStatic("setPopupProbability", 1);
		cls_GameFeat.CallStatic("loadPopupAd", activity, "Main Camera");
	}
}
