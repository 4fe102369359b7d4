/*
 * Runs battles through the BattleTest helpers: each test enters a dungeon by number, sets enemy
 * and party stats directly, then calls BattleManager methods or script commands through Run and
 * checks HP, mana, save data and labels. Timed steps such as a kill or an enemy turn are followed
 * by a "wait" so the scene finishes them before the asserts. Wins, losses and endless runs check
 * the save data and also the backend ranking, which is loaded, then a frame is run, then it is
 * read.
 */
using UnityEngine;
using Xunit;

public class BattleTests : BattleTest
{
	[Fact]
	public void DragsWinTheDungeonAndPayGold() {
		Enter(1);
		// The gold is computed before the win, while dungeon 1 has no saved clear, because
		// MathGetGold also reads the clear state; the payout asserted later must equal this value.
		int gold = PlayerManager.MathGetGold(1, 25, 30, 1);
		// With enemy HP 1 after LineUpWhite, one drag is enough to kill: the combo label shows 1,
		// enemy 2 comes in with member battalion 2, and the board takes moves again.
		Enemy.Hp = 1;
		LineUpWhite();
		Assert.Contains("combo_label: combo 1", Run("drag 9 3"));
		Assert.Equal(2, Enemy.Id);
		Assert.Equal(2, Member(1).BattalionNum);
		Assert.True(pm.CanMovePazzle());

		// The 50th move: ranked by the moves made.
		Set(bm, "turn", 50);
		// With the private turn counter at 50, the second kill clears the dungeon: the result
		// panel shows the gold computed above, ClearedUnderCost is saved, and the turn ranking row
		// starts with the [CC1111] tag used for the player's own entry and 50.
		Enemy.Hp = 1;
		LineUpWhite();
		string shown = Run("drag 9 3");
		Assert.Contains("shown: result_panel", shown);
		Assert.Contains("result_label: 过关! | 获得" + gold + "G", shown);
		Assert.Equal((int)BattleData.ClearedUnderCost, SaveManager.LoadBattleData(1));
		Assert.Equal(gold, PlayerManager.Gold);
		// One frame is run between loading ranking (1, 2) and reading row (2, 1).
		DataBaseManager.Instance.LoadDangeonRanking(1, 2);
		Player.Frame();
		Assert.StartsWith("[CC1111]1名50回合", DataBaseManager.Instance.GetDangeonRanking(2, 1));
		// Closing the result panel goes back to the menu after a one-second wait.
		Assert.Contains("scene: menu", Run("tap BattleManager SelectResultCloseButton", "wait 1"));
	}

	[Fact]
	public void ClearingTheLastTutorialUnlocksLoginBonus() {
		SaveManager.SaveClearTutorial(0);
		Enter(4);
		// The tutorial counter is reset a second time after Enter, so the count in this battle
		// starts at zero.
		SaveManager.SaveClearTutorial(0);
		for (int i = 0; i < 3; i++) {
			Enemy.Hp = 0;
			bm.EnemyDead();
			// The 1.5-second wait lets the next enemy come in before the next pass sets its HP;
			// three kills leave the counter at 3 and save dungeon 4 as ClearedUnderCost.
			Run("wait 1.5");
		}
		Assert.Equal(3, SaveManager.LoadClearTutorial());
		Assert.Equal((int)BattleData.ClearedUnderCost, SaveManager.LoadBattleData(4));
	}

	[Fact]
	public void ComboRules() {
		Enter(1);
		// With defence 99, a single chain of colour 1 still returns 1 damage.
		Enemy.BaseDef = 99;
		bm.ChainColor(1, 1);
		Assert.Equal(1, bm.SendDamegeEnemy(1));

		// PazzleDamegeReset clears the earlier chains; two chains of colour 6 then take HP from
		// 170 to 176.
		bm.PazzleDamegeReset();
		Hp = 170;
		bm.ChainColor(6, 1);
		bm.ChainColor(6, 2);
		bm.SendDamegeEnemy(2);
		Assert.Equal(176, Hp);

		bm.PazzleDamegeReset();
		// Colours 8, 8 and 7 deal 0 to the enemy and take HP from 20 to 1; the saved best combo
		// becomes 3 and the saved best damage stays 1, from the first step.
		Hp = 20;
		bm.ChainColor(8, 1);
		bm.ChainColor(8, 2);
		bm.ChainColor(7, 3);
		Assert.Equal(0, bm.SendDamegeEnemy(3));
		Assert.Equal(1, Hp);
		Assert.Equal(3, SaveManager.LoadMaxCombo());
		Assert.Equal(1, SaveManager.LoadMaxDamege());
	}

	[Fact]
	public void ManaIsCappedAndKillPaysIt() {
		Enter(1);
		// 120 mana of colour 2 is cut to C.mana_max; the kill then pays 1 mana of colour 1, and
		// the board can't be moved right after EnemyDead.
		bm.addMana(2, 120, true);
		Assert.Equal(C.mana_max, Mana[2]);
		Enemy.Hp = 0;
		Assert.True(bm.EnemyDead());
		Assert.Equal(1, Mana[1]);
		Assert.False(bm.CanMovePazzle());
	}

	[Fact]
	public void EnemyActionColumns() {
		Enter(1);
		Enemy e = Enemy;
		e.BaseAtk = 10;
		// Starting HP 176 minus 9 after row 1 with base attack 10; row 4 then sets Atk to 12, row
		// 5 sets Def 2 and Act 0, and row 6 sets PureAtk and Atk to 11 and Act to 2.
		EnemyAction(1);
		Assert.Equal(176 - 9, Hp);
		EnemyAction(4);
		Assert.Equal(12, e.Atk);
		EnemyAction(5);
		Assert.Equal(2, e.Def);
		Assert.Equal(0, e.Act);
		EnemyAction(6);
		Assert.Equal(11, e.PureAtk);
		Assert.Equal(11, e.Atk);
		Assert.Equal(2, e.Act);
		e.Hp = 10;
		// Rows 3 and 15 raise enemy HP from 10 to 19, then to 30; row 14 takes party HP from 100
		// to 70.
		EnemyAction(3);
		Assert.Equal(19, e.Hp);
		EnemyAction(15);
		Assert.Equal(30, e.Hp);
		Hp = 100;
		EnemyAction(14);
		Assert.Equal(70, Hp);
		// Row 7 removes every drop of colours 2 and 6; row 8 adds at least 3 drops of colour 8.
		EnemyAction(7);
		Assert.Equal(0, pm.DropColorNum(2));
		Assert.Equal(0, pm.DropColorNum(6));
		EnemyAction(8);
		Assert.True(pm.DropColorNum(8) >= 3);
		// With 7 mana of colour 2, row 9 leaves 2.
		bm.addMana(2, 7, true);
		EnemyAction(9);
		Assert.Equal(2, Mana[2]);
		// Row 10 swaps the enemy's pattern: ElseAct, TurnFirstAct and the text label come from the
		// new pattern; rows 12, 13 and 11 set EndAct, the BGM clip and NextAct.
		EnemyAction(10);
		Assert.Equal("2;12", e.ElseAct);
		Assert.Equal(4, e.TurnFirstAct);
		Assert.Equal("敌人的样子变了!", Label("text_label"));
		EnemyAction(12);
		Assert.Equal(1, e.EndAct);
		EnemyAction(13);
		Assert.Equal("bgm_2", Get<AudioSource>(SoundManager.Instance, "BGMsource").clip.name);
		EnemyAction(11);
		Assert.Equal(2, e.NextAct);
	}

	[Fact]
	public void EnemyTurnUsesNextActThenGivesControlBack() {
		Enter(1);
		// Row 11 queues NextAct 2; the enemy turn runs that action, clears NextAct to 0, costs 3
		// HP and gives the board back after one second.
		EnemyAction(11);
		bm.StartEnemyAction();
		Assert.False(bm.CanMovePazzle());
		Run("wait 1");
		Assert.Equal("敌人发动了重击!", Label("text_label"));
		Assert.Equal(0, Enemy.NextAct);
		Assert.Equal(176 - 3, Hp);
		Assert.True(bm.CanMovePazzle());

		// A turn-first action goes before the 75% one, which waits for the next action.
		Enemy e = Enemy;
		e.TurnFirstAct = 4;
		e.Life75Act = 3;
		e.Hp = 1;
		// With enemy HP at 1, the call with true returns TurnFirstAct 4, and the call with false
		// returns Life75Act 3.
		Assert.Equal(4, e.GetEnemyAction(true, 1));
		Assert.Equal(3, e.GetEnemyAction(false, 0));
	}

	[Fact]
	public void LosingEndsTheBattle() {
		Enter(1);
		// HP 1 against base attack 50 wipes the party in the enemy turn: the result panel shows,
		// the board locks and dungeon 1 is saved as NotCleared.
		Hp = 1;
		Enemy.BaseAtk = 50;
		bm.StartEnemyAction();
		string shown = Run("wait 1");
		Assert.Contains("shown: result_panel", shown);
		Assert.Contains("result_label: 全灭…", shown);
		Assert.False(bm.CanMovePazzle());
		Assert.Equal((int)BattleData.NotCleared, SaveManager.LoadBattleData(1));
	}

	[Fact]
	public void EndlessDrawsEnemiesAndRanksBattlesWon() {
		StartGame();
		// Units 5 and 6 leave party 1 so that it meets dungeon 39's cost limit; Player.Reset drops
		// the scenes and keeps the save.
		Run("tap MenuManager SelectCharaterIcon 5 false", "tap MenuManager SelectCharaterIcon 6 false");
		Player.Reset();
		Enter(39);
		// Dungeon 39 draws every enemy from ids 192 to 194; after one kill the next enemy is from
		// the same set, the label shows battle 2, and its max HP is above 60.
		int[] endless = { 192, 193, 194 };
		Assert.Contains(Enemy.Id, endless);
		Enemy.Hp = 0;
		bm.EnemyDead();
		Run("wait 1.5");
		Assert.Contains(Enemy.Id, endless);
		Assert.Equal("战斗2", Label("battle_num_label"));
		Assert.True(Enemy.MaxHp > 60);

		Hp = 1;
		Enemy.BaseAtk = 99;
		// The loss saves this last enemy id in a muken_result row, and the ranking lists one
		// battle won.
		int last_enemy = Enemy.Id;
		bm.StartEnemyAction();
		Run("wait 1");
		Assert.Contains("result_label: 全灭…", Run("show"));
		DataBaseManager.Instance.LoadDangeonRanking(39, 1, true);
		new NCMB.NCMBQuery<NCMB.NCMBObject>("muken_result").FindAsync((list, e) => Assert.Equal(last_enemy, System.Convert.ToInt32(list[0]["enemy_id"])));
		Player.Frame();
		Assert.Contains("1名战斗数:1", DataBaseManager.Instance.GetDangeonRanking(1, 1));
	}
}
