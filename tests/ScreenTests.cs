/*
 * Starts the game from the title and walks each screen through tap, hold and wait commands, then
 * reads labels, button sprites, saved settings and sound state. Restart between steps drops the
 * scenes but keeps the prefs, which the login-bonus and settings tests use to check that a saved
 * value carries over to the next start.
 */
using System;
using UnityEngine;
using Xunit;

// The screens whose code is complete, run through their scenes as the program runs them.
public class ScreenTests : GameTest
{
	[Fact]
	public void TitleShowsHintAndVersionThenMenu() {
		string shown = StartGame();
		Assert.Contains("scene: title", shown);
		Assert.Contains("hint_label: 提示:", shown);
		Assert.Contains("title_ver_label: Ver:1.10", shown);
		// The menu scene is the last output of StartGame, with party 1 at cost 25.
		Assert.EndsWith("scene: menu\nparty_label: 队伍1 总卡耗:25\n", shown);
	}

	[Fact]
	public void LoginBonusPaysOncePerDayAfterTutorial() {
		StartGame();
		// The first start saves today as the login day and pays nothing.
		Assert.Equal(DateTime.Now.ToString("yyyy/MM/dd"), SaveManager.LoadLoginDay());
		Assert.Equal(0, PlayerManager.Gold);

		// An old login day before the tutorial is cleared still pays no gold.
		SaveManager.SaveLoginDay("2000/01/01");
		Restart();
		StartGame();
		Assert.Equal(0, PlayerManager.Gold);

		// With the tutorial counter at 3 and an old login day, the next start pays 2000 and shows
		// the bonus sprite.
		SaveManager.SaveClearTutorial(3);
		Restart();
		StartGame();
		Assert.Equal(2000, PlayerManager.Gold);
		Assert.True(Shown("login_bonus_back_sprite"));
		Assert.Equal("2000G", Label("stone_label"));

		// A second start on the same day pays nothing more and hides the bonus.
		Restart();
		StartGame();
		Assert.Equal(2000, PlayerManager.Gold);
		Assert.False(Shown("login_bonus_back_sprite"));
	}

	[Fact]
	public void SettingsToggleSavesShowsAndApplies() {
		StartGame();
		UIButton bgm = GameObject.Find("other_bgm_change_button_label").GetComponent<UIButton>();
		Assert.Equal("toggle_on", bgm.normalSprite);

		// The BGM toggle saves 0, turns the button sprite off and sets BGM volume to 0.
		string shown = Run("tap Other SelectOtherBgmChangeButton");
		Assert.Contains("other_base_label: 已关闭BGM", shown);
		Assert.Equal(0, SaveManager.LoadBgm());
		Assert.Equal("toggle_off", bgm.normalSprite);
		Assert.Equal(0f, SoundManager.Instance.volume.BGM);

		Run("tap Other SelectOtherSeChangeButton");
		Assert.Equal(0f, SoundManager.Instance.volume.SE);
		// After a restart, both volumes and the SE button sprite come back from the save as off.
		Restart();
		StartGame();
		Assert.Equal(0f, SoundManager.Instance.volume.BGM);
		Assert.Equal(0f, SoundManager.Instance.volume.SE);
		Assert.Equal("toggle_off", GameObject.Find("other_se_change_button_label").GetComponent<UIButton>().normalSprite);

		// The 30fps toggle sets Application.targetFrameRate to 30.
		Run("tap Other SelectOther30fpsChangeButton");
		Assert.Equal(30, Application.targetFrameRate);
		Assert.Equal("toggle_on", GameObject.Find("other_30fps_button_label").GetComponent<UIButton>().normalSprite);

		// The history panel shows zero records and six owned units.
		shown = Run("tap Other SelectOtherHistoryButtonSpriteButton");
		Assert.Contains("shown: other_history_panel", shown);
		Assert.Contains("最高连消数:0 | 造成的最大伤害:0 | 角色收集率 | 稀有度:★ | 6/70", shown);
	}

	[Fact]
	public void HelpButtonsAndBackToMenu() {
		StartGame();
		// The help scene loads after a one-second wait; each help button sets both speech labels.
		Assert.Contains("scene: help", Run("tap SelectDangeonManager SelectMenuHelpIconSprite", "wait 1"));
		Assert.Equal("这里是对本游戏的说明♪", Label("chen_hukidasi_label"));
		string shown = Run("tap Help SelectHelpButtonButton9");
		Assert.Contains("ran_hukidasi_label: 关卡过关时，若总卡耗低于推荐卡耗，且在50回合以内过关", shown);
		Assert.Contains("chen_hukidasi_label: 不过上榜并不会获得任何奖励♪", shown);
		Assert.Contains("scene: menu", Run("tap Help SelectReturnMenu", "wait 1"));
	}

	[Fact]
	public void DungeonAboutShowsRewards() {
		StartGame();
		string shown = Run("tap SelectDangeonManager OpenBattleAbout 5");
		// The expected gold comes from the same MathGetGold call the screen uses for dungeon 5.
		int gold = PlayerManager.MathGetGold(5, 25, 16, 1);
		Assert.Contains("dangen_about_label: 第5关攻略。过关后可获得以下数额的G | 首次过关奖励 | 500G | 过关奖励 | " + gold + "G", shown);
		Assert.Contains("shown: dangeon_about_ranking_button", shown);
	}

	[Fact]
	public void DungeonEntryRefusedWithCaution() {
		StartGame();
		// Before the tutorial is cleared, any entry opens the tutorial caution panel.
		Assert.Contains("shown: tutorial_caution_panel", Run("tap SelectDangeonManager OpenBattleAbout 5", "tap SelectDangeonManager StartBattile"));
		// After the tutorial counter reaches 3, each refused dungeon shows its own caution text
		// and the scene stays the menu.
		SaveManager.SaveClearTutorial(3);
		Assert.Contains("dangeon_caution_label: 此关卡在第5关过关后方能解锁", Run("tap SelectDangeonManager OpenBattleAbout 6", "tap SelectDangeonManager StartBattile"));
		Assert.Contains("dangeon_caution_label: 不满足限制关卡的入场条件(必须要2人才能进入!)", Run("tap SelectDangeonManager OpenBattleAbout 9", "tap SelectDangeonManager StartBattile"));
		Assert.Contains("dangeon_caution_label: 卡耗20以下才能进入", Run("tap SelectDangeonManager OpenBattleAbout 39", "tap SelectDangeonManager StartBattile"));
		Run("tap MenuManager SelectPartyButton 2");
		Assert.Contains("dangeon_caution_label: 尚未完成编队", Run("tap SelectDangeonManager OpenBattleAbout 5", "tap SelectDangeonManager StartBattile"));
		Assert.Equal("menu", Player.SceneName);
	}

	[Fact]
	public void DungeonEntryLoadsBattle() {
		StartGame();
		string shown = Run("tap SelectDangeonManager OpenBattleAbout 1", "tap SelectDangeonManager StartBattile", "wait 1");
		Assert.Contains("scene: dangeon", shown);
		Assert.Equal(1, PlayerManager.GetDangeonId());
		Assert.Contains("enemy_name_label: 小毛球", shown);
	}

	[Fact]
	public void SavedRankingShowsOnFirstPageAndPagesTurn() {
		StartGame();
		SaveManager.SaveUserName("Mika");
		// The own record is saved under the name Mika at cost 16, and another row at cost 12 and
		// turn 30: by cost Aya is first and the own record is second with the [CC1111] tag.
		Run("tap DataBaseManager SaveDangeonRanking 5 16 10 1 2 0 0 0 0");
		new NCMB.NCMBObject("dangen_5_ranking") { ["cost"] = 12, ["turn"] = 30, ["name"] = "Aya", ["user_id"] = "x", ["create"] = "t", ["unit_1_id"] = 3, ["unit_2_id"] = 0, ["unit_3_id"] = 0, ["unit_4_id"] = 0, ["unit_5_id"] = 0, ["unit_6_id"] = 0 }.SaveAsync();
		string shown = Run("tap SelectDangeonManager OpenBattleAbout 5", "tap SelectDangeonManager SelectDangeonAboutRankingButton", "wait 0.5");
		Assert.Contains("dangeon_ranking_title_label: 第5关排行榜", shown);
		Assert.StartsWith("1名总卡耗:12 名字:Aya", Label("dangeon_cost_ranking_list_label[1]"));
		Assert.StartsWith("[CC1111]2名总卡耗:16 名字:Mika", Label("dangeon_cost_ranking_list_label[2]"));
		Assert.EndsWith("你的记录![-]", Label("dangeon_turn_ranking_list_label[1]"));
		Assert.Equal("icon_unit_1", GameObject.Find("dangeon_turn_ranking_sprite[1]").GetComponent<UISprite>().spriteName);
		// Nine next taps reach ranks 28 to 30 and one more wraps to 1 to 3, so the list has ten
		// pages of three ranks.
		for (int i = 0; i < 9; i++) { Run("tap SelectDangeonManager SelectDangenRankingNextButton"); }
		Assert.Equal("28名～30名", Label("dangeon_ranking_sub_title_label"));
		Run("tap SelectDangeonManager SelectDangenRankingNextButton");
		Assert.Equal(" 1名～ 3名", Label("dangeon_ranking_sub_title_label"));
	}

	[Fact]
	public void SoundPlaysOnIdleSourceAndLoopsBgm() {
		StartGame();
		SoundManager sound = SoundManager.Instance;
		AudioSource[] se = Get<AudioSource[]>(sound, "SEsources");
		// After StopSE each PlaySE takes the next idle source: se_3 goes to source 0 and TAP plays
		// se_1 on source 1.
		sound.StopSE();
		sound.PlaySE(3);
		sound.PlaySE(SoundManager.SE.TAP);
		Assert.Equal("se_3", se[0].clip.name);
		Assert.Equal("se_1", se[1].clip.name);

		AudioSource bgm = Get<AudioSource>(sound, "BGMsource");
		sound.PlayBGM(0);
		// After 33 seconds bgm_0 is still the clip, at 6.25 to 8 seconds, so it looped; PlayBGM(2)
		// switches the clip and keeps playing.
		Player.Wait(33f);
		Assert.Equal("bgm_0", bgm.clip.name);
		Assert.InRange(bgm.time, 6.25f, 8f);
		sound.PlayBGM(2);
		Assert.Equal("bgm_2", bgm.clip.name);
		Assert.True(bgm.isPlaying);
	}
}
