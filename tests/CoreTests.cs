/*
 * Builds skills and units straight from data ids and checks computed values, then works on
 * PlayerManager statics, which GameTest resets before each test. As a result, party, gold and sort
 * checks start from an empty or new-game state.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Jobs that need no scene: costs, damage, gold, parties, the notify rule, the time format.
public class CoreTests : GameTest
{
	/// <summary>
	/// init must run before any member is read; both helpers construct and init in one call.
	/// </summary>
	static Skill SkillOf(int id) { Skill s = new Skill(); s.init(id); return s; }
	static Unit UnitOf(int id) { Unit u = new Unit(); u.init(id); return u; }

	[Fact]
	public void SkillCostTextAndReduction() {
		Assert.Equal("消耗：红魔力:2 绿魔力:2", SkillOf(101).HardManaCost());
		Assert.Equal("消耗：黑魔力:X", SkillOf(103).HardManaCost());
		// Skill 13 has no mana cost, so its cost text is empty.
		Assert.Equal(string.Empty, SkillOf(13).HardManaCost());
		Skill heal = SkillOf(5);
		// CostGain(2) brings skill 5's green cost to 4, and TextReplaca(2) appends 2 to skill 13's
		// name.
		heal.CostGain(2);
		Assert.Equal(4, heal.CostGreen);
		Skill passive = SkillOf(13);
		passive.TextReplaca(2);
		Assert.Equal("防卫2", passive.Name);
	}

	[Fact]
	public void UnitDamageCountsPassivesByCondition() {
		Unit blue = UnitOf(2);
		// Unit 2 counts two of passive 16 and deals 4, or 6 with bloodrush; unit 4 at battalion 3
		// deals 11.
		Assert.Equal(2, blue.CheckPassiveNum(16));
		Assert.Equal(4, blue.MathDamege(false));
		blue.bloodrush = true;
		Assert.Equal(6, blue.MathDamege(false));
		Unit red = UnitOf(4);
		red.BattalionNum = 3;
		Assert.Equal(11, red.MathDamege(false));
		Assert.True(red.CanAttack(4));
		Assert.False(red.CanAttack(6));
	}

	[Fact]
	public void GoldDependsOnClearStateAndCost() {
		// Worked: 500 + 20·3·75 = 5000; for 21 against 20 with 6, 20·6·75·5/16 is 45000/16 = 2812
		// in integer division, plus 500 = 3312; after ClearedUnderCost is saved, 20·3·75/5 = 900
		// with no 500.
		Assert.Equal(500 + 20 * 3 * 75, PlayerManager.MathGetGold(5, 20, 20, 3));
		Assert.Equal(20 * 6 * 75 * 5 / 16 + 500, PlayerManager.MathGetGold(5, 21, 20, 6));
		SaveManager.SaveBattleData(5, (int)BattleData.ClearedUnderCost);
		Assert.Equal(20 * 3 * 75 / 5, PlayerManager.MathGetGold(5, 20, 20, 3));
	}

	[Fact]
	public void PartySlotsFillRemoveAndSave() {
		// No id counter saved yet: the first unit still gets id 1.
		PlayerManager.ResetHaveUnit();
		PlayerManager.AddUnit(1);
		PlayerManager.AddUnit(4);
		// Calling SetUnitParty(2, 1) twice still leaves one entry: slot 1 holds total id 1, slot 2
		// holds unit 4, and slot 3 stays null.
		PlayerManager.SetUnitParty(2, 1);
		PlayerManager.SetUnitParty(2, 1);
		PlayerManager.SetUnitParty(2, 2);
		Assert.Equal(1, PlayerManager.GetUnitParty(2, 1).TotalUnitId);
		Assert.Equal(4, PlayerManager.GetUnitParty(2, 2).Id);
		Assert.Null(PlayerManager.GetUnitParty(2, 3));
		// After slot 1 is removed, slot 2 is still saved as 2.
		PlayerManager.RemoveUnitParty(2, 1);
		Assert.Null(PlayerManager.GetUnitParty(2, 1));
		Assert.Equal(2, SaveManager.LoadParty(2, 2));
	}

	[Fact]
	public void NotifiesOnlyOnChange() {
		NotificationObject<int> value = new NotificationObject<int>(1);
		int heard = 0;
		value.action += v => heard++;
		// Setting the value it already holds fires nothing; only the change to 2 is heard.
		value.Value = 1;
		value.Value = 2;
		Assert.Equal(1, heard);
	}

	[Fact]
	public void GameTimeHasFixedWidth() {
		// Fixed width means every field after the four-digit year has exactly two digits.
		Assert.Matches(new Regex(@"^\d{4}/\d\d/\d\d/\d\d:\d\d$"), C.GetGameTime());
	}

	[Fact]
	public void SortingByStatAndByColour() {
		StartGame();
		// For the new-game units, Atk order is 4,6,3,5,1,2, while the pattern after Cost and the
		// Get pattern keep id order.
		PlayerManager.SortHaveUnit((int)SortPattern.Atk);
		Assert.Equal(new[] { 4, 6, 3, 5, 1, 2 }, Ids());
		PlayerManager.SortHaveUnit((int)SortPattern.Cost + 1);
		Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, Ids());
		PlayerManager.SortHaveUnit((int)SortPattern.Get);
		Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, Ids());
	}

	static int[] Ids() {
		// Maps the owned unit list to ids so that order can be compared.
		return System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(System.Linq.Enumerable.Cast<Unit>(PlayerManager.have_unit), u => u.Id));
	}
}
