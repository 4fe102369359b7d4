/*
 * Casts member skills in battle through the select-member and use-skill commands and checks mana,
 * enemy stats, party HP, board drops and BattleManager flags. Mana is set directly per colour
 * before each cast. Refill runs the board's private refill so that drops marked hidden show what a
 * spell makes the refill produce, and several tests end the turn with EndOperation or TurnEnd to
 * see which effects last.
 */
using UnityEngine;
using Xunit;

public class SpellTests : BattleTest
{
	/// <summary>
	/// The first tap opens the member's skill panel; the second uses the given skill slot.
	/// </summary>
	string Cast(int member, int skill) {
		return Run("tap BattleManager SelectMemberButton " + member, "tap BattleManager UseSkillButton " + skill);
	}

	// The board's refill of the hidden drops (PazzeleManager.pazzleChain).
	void Refill() {
		// pazzleChain is private, so it is found by reflection and invoked with no arguments on
		// the current board.
		typeof(PazzeleManager).GetMethod("pazzleChain", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(pm, null);
	}

	[Fact]
	public void CastingPaysManaAndChangesTheBoard() {
		Enter(1);
		// 5 mana against cost 4 leaves 1; the spell takes the enemy from 30 to 15, removes colour
		// 6 drops and sets bloodrush on members 4 and 6 only.
		Mana[4] = 5;
		string shown = Run("tap BattleManager SelectMemberButton 4");
		Assert.Contains("shown: skill_panel", shown);
		Assert.Contains("skill_name_label[1]: 火焰冲击", shown);
		Assert.Contains("skill_cost_label[1]: 消耗：红魔力:4", shown);
		shown = Run("tap BattleManager UseSkillButton 1");
		Assert.Contains("hidden: skill_panel", shown);
		Assert.Contains("mana_label[4]: 1", shown);
		Assert.Equal(15, Enemy.Hp);
		Assert.Equal(0, pm.DropColorNum(6));
		Assert.True(Member(4).bloodrush);
		Assert.True(Member(6).bloodrush);
		Assert.False(Member(1).bloodrush);
	}

	[Fact]
	public void NothingIsSpentWithoutManaOrWhenTheMemberCannotAct() {
		Enter(1);
		// 3 mana against cost 4 is refused and nothing is spent; with 4 mana but ApraxiaTurn 1 the
		// member can't act, and mana stays 4.
		Mana[4] = 3;
		Assert.Contains("skill_caution_label: 魔力不足", Cast(4, 1));
		Assert.Equal(3, Mana[4]);
		Assert.Equal(30, Enemy.Hp);
		Mana[4] = 4;
		Member(4).ApraxiaTurn = 1;
		Assert.Contains("skill_caution_label: 该角色无法行动", Cast(4, 1));
		Assert.Equal(4, Mana[4]);
	}

	[Fact]
	public void XCostSpendsAllItsColourAsX() {
		Enter(1);
		// The X cost takes all 5 of mana 3 and adds 5 drops of colour 3.
		Mana[3] = 5;
		int black = pm.DropColorNum(3);
		Cast(3, 2);
		Assert.Equal(0, Mana[3]);
		Assert.Equal(black + 5, pm.DropColorNum(3));
	}

	[Fact]
	public void EnemyStatSpellsLastThroughTheEnemysTurn() {
		Enter(1);
		Enemy e = Enemy;
		e.BaseDef = 4;
		Mana[3] = 3;
		// Def goes from 4 to 2 and party HP becomes 171; the next casts set Atk 1 and Act 0.
		Cast(3, 1);
		Assert.Equal(2, e.Def);
		Assert.Equal(171, Hp);
		Mana[4] = 4;
		Cast(6, 2);
		Assert.Equal(1, e.Atk);
		Mana[4] = 2;
		Mana[5] = 2;
		Cast(6, 1);
		Assert.Equal(0, e.Act);
		pm.EndOperation();
		Assert.Equal(0, e.Act);
		Assert.Equal(2, e.Def);
		// After the enemy turn HP is still 171 and the bubble is empty, then Def 3, Atk 2 and act
		// label 1 show.
		Run("wait 1");
		Assert.Equal(171, Hp);
		Assert.Equal("", Label("hukidasi_label[0]"));
		Assert.Equal(3, e.Def);
		Assert.Equal(2, e.Atk);
		Assert.Equal("1", Label("enemy_act_label"));

		Mana[1] = 5;
		Hp = 100;
		e.Hp = 10;
		// Cast(1, 2) heals 100 to 120; with NextAct 3 the enemy shows the 回复 bubble, yet its HP
		// stays 10 and skullcrack is false.
		Cast(1, 2);
		Assert.Equal(120, Hp);
		e.NextAct = 3;
		pm.EndOperation();
		Run("wait 1.5");
		Assert.Equal("回复", Label("hukidasi_label[0]"));
		Assert.Equal(10, e.Hp);
		Assert.False(e.skullcrack);
	}

	[Fact]
	public void BoardSpellsReachTheDragAndTheRefill() {
		Enter(1);
		Mana[2] = 4;
		Cast(2, 1);
		// With change_drop set false, ChangeDrop gives a move time of 8 after the spell.
		Set(pm, "change_drop", false);
		pm.ChangeDrop();
		Assert.Equal(8f, Get<float>(pm, "pazzle_move_time"));

		Mana[2] = 6;
		Cast(2, 3);
		Pazzle[] board = Get<Pazzle[]>(pm, "pazzles");
		// Hidden drop 1 refills as colour 6, and confirm_drop_num becomes 5.
		board[1].Hide = true;
		Refill();
		Assert.Equal(6, board[1].Color);
		Assert.Equal(5, bm.confirm_drop_num);

		bm.confirm_drop_num = 0;
		Mana[1] = 2;
		Cast(1, 3);
		// With all 30 drops hidden, the refill after Cast(1, 3) makes no colour 6.
		for (int i = 1; i <= 30; i++) { board[i].Hide = true; }
		Refill();
		Assert.Equal(0, pm.DropColorNum(6));

		Mana[5] = 5;
		Cast(5, 1);
		Assert.True(bm.destiny_green);
		Assert.False(bm.destiny_red);
		// TurnEnd clears remove_color, destiny_green and turn_extension_num.
		bm.TurnEnd();
		Assert.Equal(0, bm.remove_color);
		Assert.False(bm.destiny_green);
		Assert.Equal(0, bm.turn_extension_num);
	}

	[Fact]
	public void PercentAndDrainSpells() {
		Enter(1);
		Mana[4] = 6;
		// Cast(4, 3) takes the enemy from 30 to 24; Cast(5, 2) takes 10 more and heals the party
		// from 100 to 110.
		Cast(4, 3);
		Assert.Equal(24, Enemy.Hp);
		Mana[5] = 6;
		Hp = 100;
		Cast(5, 2);
		Assert.Equal(14, Enemy.Hp);
		Assert.Equal(110, Hp);
	}

	[Fact]
	public void BloodrushAndFatefulHourRaiseDamageForTheTurn() {
		Enter(1);
		Mana[2] = 4;
		// Bloodrush takes member 2 from 4 to 6 damage; pressing a block at HP 88 gives member 6
		// damage 9, and TurnEnd sets them back to 4 and 7.
		Cast(2, 1);
		Assert.Equal(6, Member(2).MathDamege(false));
		Hp = 88;
		GameObject block = GameObject.Find("PazzleBlock_1");
		Player.Press(block.transform.position);
		block.SendMessage("OnPress", true);
		Player.Frame();
		Assert.Equal(9, Member(6).MathDamege(false));
		bm.TurnEnd();
		Assert.Equal(4, Member(2).MathDamege(false));
		Assert.Equal(7, Member(6).MathDamege(false));
	}

	[Fact]
	public void DefenceLowersOnlyTheFirstHitOfTheTurn() {
		Enter(1);
		// With base attack 3 the first hit costs 2 and shows the 防卫 bubble, the second costs 3,
		// and after TurnEnd the first hit again costs 2.
		Enemy.BaseAtk = 3;
		EnemyAction(1);
		Assert.Equal(174, Hp);
		Assert.Equal("防卫", Label("hukidasi_label[1]"));
		EnemyAction(1);
		Assert.Equal(171, Hp);
		bm.TurnEnd();
		EnemyAction(1);
		Assert.Equal(169, Hp);
	}
}
