/*
 * Drives an options screen. Each toggle handler flips one persisted 0/1 setting through
 * SaveManager, redraws every toggle sprite from the saved values, and writes an explanation into
 * the shared base label. Init, run from Start, clears that label, hides the ad popup, initializes
 * Unity Ads, and registers and starts the full-screen plugin spot before dispImobileKoukoku can
 * show it. The history handler counts owned units per rarity range from PlayerManager and C into a
 * panel. The remaining handlers play the tap sound and either show ads or open and close panels.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class Other : MonoBehaviour
{
    //------------------------------------------------------------------
    // Constant
    //------------------------------------------------------------------
    private const string IMOBILE_INTERSTITIAL_PID = "YOUR_PUBLISHER_ID";  // your publisher ID
    /// <summary>
    /// The media and spot IDs go with the publisher ID into registerFullScreen; the spot ID alone
    /// is reused by start and show.
    /// </summary>
    private const string IMOBILE_INTERSTITIAL_MID = "YOUR_MEDIA_ID"; // your media ID
    private const string IMOBILE_INTERSTITIAL_SID = "YOUR_SPOT_ID"; // your spot ID

    //------------------------------------------------------------------
    // Defined
    //------------------------------------------------------------------
    [SerializeField] private UIButton other_bgm_change_button_label;
    /// <summary>
    /// These buttons, like the BGM one above, carry no text: ShowButtonLabel swaps all four of
    /// their state sprites between toggle_on and toggle_off.
    /// </summary>
    [SerializeField] private UIButton other_se_change_button_label;
    [SerializeField] private UIButton other_recording_change_button_label;
    [SerializeField] private UIButton other_honobono_change_button_label;
    [SerializeField] private UIButton other_effect_change_button_label;
    [SerializeField] private UIButton other_capture_cut_button_label;
    [SerializeField] private UIButton other_30fps_button_label;
    [SerializeField] private UILabel other_base_label;
    /// <summary>
    /// Opened and closed by the history buttons; the open handler rebuilds other_history_label's
    /// text each time.
    /// </summary>
    [SerializeField] private GameObject other_history_panel;
    [SerializeField] private UILabel other_history_label;
    /// <summary>
    /// Backing sprite of the ad popup: Init hides it, and the show and close handlers switch it on
    /// and off.
    /// </summary>
    [SerializeField] private GameObject extra_advertisement_back_sprite;

    public Text AdTitle = null;
    public Text AdDescription = null;
    public Text AdSponcered = null;
    public RawImage AdImage = null;

    void Start()
    {
        Init();
    }

    public void Init()
    {
        // Empties the message so no text from an earlier toggle survives a re-run of Init.
        other_base_label.text = string.Empty;
        ShowButtonLabel();

        // 広告ポップアップ関連初期化
        extra_advertisement_back_sprite.SetActive(false);

        // Unity Ads初期化
        InitUnityAds();

        // アイモバ動画広告初期化
        IMobileSdkAdsUnityPlugin.registerFullScreen(IMOBILE_INTERSTITIAL_PID, IMOBILE_INTERSTITIAL_MID, IMOBILE_INTERSTITIAL_SID);
        // Registers this object's name with the plugin, so renaming the game object changes which
        // name the plugin is given.
        IMobileSdkAdsUnityPlugin.addObserver(gameObject.name);
        // Uses the same spot ID as registerFullScreen above and as show in dispImobileKoukoku.
        IMobileSdkAdsUnityPlugin.start(IMOBILE_INTERSTITIAL_SID);
    }


    /// <summary>
    /// Re-reads every setting from SaveManager and gives each button's normal, hover, pressed and
    /// disabled sprites the same name, so a toggle shows one image in every state. Any stored value
    /// other than 0 counts as on.
    /// </summary>
    private void ShowButtonLabel()
    {
        // Each starts as on; only a stored 0 switches it to toggle_off.
        string bgm_string = "toggle_on";
        string se_string = "toggle_on";
        string recording_string = "toggle_on";
        string honobono_string = "toggle_on";
        string effect_string = "toggle_on";
        string capture_string = "toggle_on";
        string fps_string = "toggle_on";

        if (SaveManager.LoadBgm() == 0)
        {
            bgm_string = "toggle_off";
        }
        if (SaveManager.LoadSe() == 0)
        {
            se_string = "toggle_off";
        }
        if (SaveManager.LoadRecording() == 0)
        {
            recording_string = "toggle_off";
        }
        if (SaveManager.LoadHonobono() == 0)
        {
            honobono_string = "toggle_off";
        }
        if (SaveManager.LoadEffect() == 0)
        {
            effect_string = "toggle_off";
        }
        if (SaveManager.LoadCapture() == 0)
        {
            capture_string = "toggle_off";
        }
        if (SaveManager.Load30Fps() == 0)
        {
            fps_string = "toggle_off";
        }

        other_bgm_change_button_label.normalSprite = bgm_string;
        other_bgm_change_button_label.hoverSprite = bgm_string;
        other_bgm_change_button_label.pressedSprite = bgm_string;
        other_bgm_change_button_label.disabledSprite = bgm_string;

        other_se_change_button_label.normalSprite = se_string;
        other_se_change_button_label.hoverSprite = se_string;
        other_se_change_button_label.pressedSprite = se_string;
        other_se_change_button_label.disabledSprite = se_string;

        other_recording_change_button_label.normalSprite = recording_string;
        other_recording_change_button_label.hoverSprite = recording_string;
        other_recording_change_button_label.pressedSprite = recording_string;
        other_recording_change_button_label.disabledSprite = recording_string;

        other_honobono_change_button_label.normalSprite = honobono_string;
        other_honobono_change_button_label.hoverSprite = honobono_string;
        other_honobono_change_button_label.pressedSprite = honobono_string;
        other_honobono_change_button_label.disabledSprite = honobono_string;

        other_effect_change_button_label.normalSprite = effect_string;
        other_effect_change_button_label.hoverSprite = effect_string;
        other_effect_change_button_label.pressedSprite = effect_string;
        other_effect_change_button_label.disabledSprite = effect_string;

        other_capture_cut_button_label.normalSprite = capture_string;
        other_capture_cut_button_label.hoverSprite = capture_string;
        other_capture_cut_button_label.pressedSprite = capture_string;
        other_capture_cut_button_label.disabledSprite = capture_string;

        other_30fps_button_label.normalSprite = fps_string;
        other_30fps_button_label.hoverSprite = fps_string;
        other_30fps_button_label.pressedSprite = fps_string;
        other_30fps_button_label.disabledSprite = fps_string;
    }

    /// <summary>
    /// Toggle pattern shared by all the handlers below: a stored 0 becomes 1, and any other stored
    /// value becomes 0. For example, a stored 1 gives set_num 0, so 0 is saved, the sprite turns to
    /// toggle_off and the closing message is shown.
    /// </summary>
    public void SelectOtherBgmChangeButton()
    {
        SoundManager.Instance.PlaySE(SoundManager.SE.TAP);

        int set_num = 0;
        if (SaveManager.LoadBgm() == 0)
        {
            set_num = 1;
        }

        // Must be saved before ShowButtonLabel, which reads from SaveManager rather than from
        // set_num.
        SaveManager.SaveBgm(set_num);

        ShowButtonLabel();

        // The message follows the new value, not the one read before the flip.
        if (set_num == 1)
        {
            other_base_label.text = "已打开BGM";
        }
        else
        {
            other_base_label.text = "已关闭BGM";
        }
    }

    public void SelectOtherSeChangeButton()
    {
        SoundManager.Instance.PlaySE(SoundManager.SE.TAP);

        int set_num = 0;
        if (SaveManager.LoadSe() == 0)
        {
            set_num = 1;
        }

        SaveManager.SaveSe(set_num);

        ShowButtonLabel();

        if (set_num == 1)
        {
            other_base_label.text = "已打开音效";
        }
        else
        {
            other_base_label.text = "已关闭音效";
        }
    }

    public void SelectOtherRecordingChangeButton()
    {
        SoundManager.Instance.PlaySE(SoundManager.SE.TAP);

        int set_num = 0;
        if (SaveManager.LoadRecording() == 0)
        {
            set_num = 1;
        }

        SaveManager.SaveRecording(set_num);

        ShowButtonLabel();

        // The plain assignment resets the label, and the += below appends the on or off result
        // after the newline.
        other_base_label.text = "关闭录制功能有助于提升运行速度。画面卡顿时建议关闭\n";

        if (set_num == 1)
        {
            other_base_label.text += "已打开视频录制";
        }
        else
        {
            other_base_label.text += "已关闭视频录制";
        }
    }

    public void SelectOtherHonobonoChangeButton()
    {
        SoundManager.Instance.PlaySE(SoundManager.SE.TAP);

        int set_num = 0;
        if (SaveManager.LoadHonobono() == 0)
        {
            set_num = 1;
        }

        SaveManager.SaveHonobono(set_num);

        ShowButtonLabel();

        // Same two-step message as the recording toggle: the description first, then the result
        // for the new value.
        other_base_label.text = "将BGM固定为温暖的神社\n";

        if (set_num == 1)
        {
            other_base_label.text += "已打开BGM固定";
        }
        else
        {
            other_base_label.text += "已关闭BGM固定";
        }
    }

    public void SelectOtherEffectChangeButton()
    {
        SoundManager.Instance.PlaySE(SoundManager.SE.TAP);

        int set_num = 0;
        if (SaveManager.LoadEffect() == 0)
        {
            set_num = 1;
        }

        SaveManager.SaveEffect(set_num);

        ShowButtonLabel();

        // The description replaces any earlier text, and the result line is chosen from set_num
        // after saving.
        other_base_label.text = "关闭关卡中的特效显示。有助于提升运行速度。画面不流畅时建议关闭\n";

        if (set_num == 1)
        {
            other_base_label.text += "特效已关闭";
        }
        else
        {
            other_base_label.text += "特效正常显示";
        }
    }

    public void SelectOther30fpsChangeButton()
    {
        SoundManager.Instance.PlaySE(SoundManager.SE.TAP);

        int set_num = 0;
        if (SaveManager.Load30Fps() == 0)
        {
            set_num = 1;
        }

        SaveManager.Save30Fps(set_num);

        ShowButtonLabel();

        // The text is set before CheckFps, and the message follows the value just saved.
        other_base_label.text = "将fps设定为30。设定为30后画面会不太流畅，但可以减轻手机的负荷\n";

        if (set_num == 1)
        {
            other_base_label.text += "fps已设置为30";
        }
        else
        {
            other_base_label.text += "fps已设置为60";
        }

        // Runs after Save30Fps, so anything it reads from the saved flag sees the new value.
        SaveManager.CheckFps();
    }

    public void SelectOtherCaptureCutButton()
    {
        SoundManager.Instance.PlaySE(SoundManager.SE.TAP);

        int set_num = 0;
        if (SaveManager.LoadCapture() == 0)
        {
            set_num = 1;
        }

        SaveManager.SaveCapture(set_num);

        ShowButtonLabel();

        // The result line below depends only on set_num, read before the label is rebuilt.
        other_base_label.text = "用于twitter的截图会在关卡过关时自动保存。不使用twitter，或不希望截图占用空间时请选择打开。每次截图时会覆盖上一次截图，因此图片不会越积越多\n";

        if (set_num == 1)
        {
            other_base_label.text += "关闭截图功能";
        }
        else
        {
            other_base_label.text += "开启截图功能";
        }
    }

    /// <summary>
    /// Only replaces the message with fixed credit lines; nothing is saved or toggled.
    /// </summary>
    public void SelectOtherCopyrightChangeButton()
    {
        SoundManager.Instance.PlaySE(SoundManager.SE.TAP);

        other_base_label.text = "插画:ひなたぼっこ工房，そらいろスケッチ，mika" + "\n" +
        "BGM:もも缶" + "\n" +
        "SE:魔王魂,零式マテリアル";
    }

    /// <summary>
    /// Builds the history text: best combo and damage from SaveManager, then owned-unit counts per
    /// rarity. Each owned ID is marked once in have_unit_db and then bucketed by the C rarity upper
    /// bounds, checked in ascending order.
    /// </summary>
    public void SelectOtherHistoryButtonSpriteButton()
    {
        SoundManager.Instance.PlaySE(SoundManager.SE.TAP);
        other_history_panel.SetActive(true);
        string dispstring = string.Empty;
        dispstring += "最高连消数:" + SaveManager.LoadMaxCombo() + "\n";
        dispstring += "造成的最大伤害:" + SaveManager.LoadMaxDamege() + "\n";

        // One slot per ID from 0 through C.rare_7_max inclusive, hence the +1.
        int[] have_unit_db = new int[C.rare_7_max + 1];
        for (int i = 0; i <= C.rare_7_max; i++)
        {
            have_unit_db[i] = 0;
        }
        // Writing 1 rather than adding means several owned units with the same Id count once.
        foreach (Unit iter in PlayerManager.have_unit)
        {
            have_unit_db[iter.Id] = 1;
        }
        int one = 0;
        int two = 0;
        int three = 0;
        int four = 0;
        int five = 0;
        int six = 0;
        int seven = 0;
        for (int i = 0; i <= C.rare_7_max; i++)
        {
            // Each marked ID falls into the first bucket whose max it does not exceed. For
            // example, if rare_1_max is N, ID N counts as one star and ID N+1 moves on to the
            // rare_2_max check.
            if (have_unit_db[i] == 1)
            {
                if (i <= C.rare_1_max)
                {
                    one++;
                }
                else if (i <= C.rare_2_max)
                {
                    two++;
                }
                else if (i <= C.rare_3_max)
                {
                    three++;
                }
                else if (i <= C.rare_4_max)
                {
                    four++;
                }
                else if (i <= C.rare_5_max)
                {
                    five++;
                }
                else if (i <= C.rare_6_max)
                {
                    six++;
                }
                else if (i <= C.rare_7_max)
                {
                    seven++;
                }
            }
        }

        dispstring += "角色收集率" + "\n";
        // The totals after each slash are fixed literals and are not derived from the C rarity
        // bounds.
        dispstring += "稀有度:★" + "\n" + one + "/" + 70 + "\n";
        dispstring += "稀有度:★★" + "\n" + two + "/" + 22 + "\n";
        dispstring += "稀有度:★★★" + "\n" + three + "/" + 11 + "\n";
        dispstring += "稀有度:★★★★" + "\n" + four + "/" + 11 + "\n";
        dispstring += "稀有度:★★★★★" + "\n" + five + "/" + 9 + "\n";
        dispstring += "稀有度:★★★★★★" + "\n" + six + "/" + 8 + "\n";
        dispstring += "稀有度:★★★★★★★" + "\n" + seven + "/" + 32;

        // The text is built in full before it is assigned, so the label is updated once.
        other_history_label.text = dispstring;

    }

    /// <summary>
    /// Only hides the panel; the label keeps its text until the next open rebuilds it.
    /// </summary>
    public void SelectOtherHistoryCloseButtonButton()
    {
        SoundManager.Instance.PlaySE(SoundManager.SE.TAP);
        other_history_panel.SetActive(false);
    }

    public void SelectOtherAdvertisementButton()
    {
        SoundManager.Instance.PlaySE(SoundManager.SE.TAP);

        dispGameFeatKoukoku();
    }

    /// <summary>
    /// Random.Range with int arguments excludes the upper bound, so it returns 0 or 1. A 1 shows
    /// the interstitial and a 0 shows nothing, so about half of the taps show an ad.
    /// </summary>
    public void SelectOtherKoukokuButton()
    {
        SoundManager.Instance.PlaySE(SoundManager.SE.TAP);

        if (0 != Random.Range(0, 2))
        {
            dispImobileKoukoku();
        }
    }

    /// <summary>
    /// Shows the interstitial for the spot that Init registered and started.
    /// </summary>
    private void dispImobileKoukoku()
    {
        IMobileSdkAdsUnityPlugin.show(IMOBILE_INTERSTITIAL_SID);
    }
    
    /// <summary>
    /// Creates the Java controller through Unity's Android bridge on each call and passes it the
    /// current activity. This works only on the Android player with that Java class present.
    /// </summary>
    private void dispGameFeatKoukoku()
    {
        AndroidJavaObject controller = new AndroidJavaObject("jp.basicinc.gamefeat.android.sdk.controller.GameFeatAppController");
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        // currentActivity is the static field that Unity's Android player class exposes for the
        // running activity.
        AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        controller.Call("show", currentActivity);
    }

    /// <summary>
    /// Only reveals the popup; its top and bottom buttons then choose Unity Ads or the plugin
    /// interstitial.
    /// </summary>
    public void SelectOtherAdvertisementShowButtonSprite()
    {
        SoundManager.Instance.PlaySE(SoundManager.SE.TAP);
        extra_advertisement_back_sprite.SetActive(true);
    }

    public void SelectExtraAdvertisementTopButtonSprite()
    {
        SoundManager.Instance.PlaySE(SoundManager.SE.TAP);
        // If no Unity ad is ready, the tap only plays the sound.
        if (Advertisement.IsReady())
        {
            Advertisement.Show();
        }
    }

    public void SelectExtraAdvertisementBottomButtonSprite()
    {
        SoundManager.Instance.PlaySE(SoundManager.SE.TAP);
        dispImobileKoukoku();
    }

    public void SelectExtraAdvertisementCloseButtonSprite()
    {
        SoundManager.Instance.PlaySE(SoundManager.SE.TAP);
        extra_advertisement_back_sprite.SetActive(false);
    }

    private void InitUnityAds()
    {
        // Unity Ads is initialized here, from Init; IsReady in the popup's top button reports on
        // this initialization.
        Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");
    }

}
