/// <summary>
/// 所持ユニットの並び順。PlayerManager.SortHaveUnit tests them in this order; values after Cost
/// group by colour.
/// </summary>
public enum SortPattern {
	Get,
	Rarity,
	Hp,
	Atk,
	Heal,
	Cost,
}

/// <summary>
/// ダンジョンのクリア状態 (SaveManager.LoadBattleData)。
/// </summary>
public enum BattleData {
	NotCleared = 0,	// 未クリア
	Cleared = 1,	// クリア済
	ClearedUnderCost = 2,	// 推奨コスト以下でクリア済
}

/// <summary>
/// 種族の番号 (Unit.Type1/Type2、Unit.TypeStr: 1 人类, 3 神, 4 魔法师, 5 仙人, 9 灵)。
/// </summary>
public enum TYPE {
	HUMAN = 1,
	GOD = 3,
	MAGICIAN = 4,
	HERMIT = 5,
	SPIRIT = 9,
}

public class PartyDrop {
	// ドロップの色番号 (PazzleBlock: 6 "heart", 8 "toxin")
	public enum Types {
		Heart = 6,
		Poison = 8,
	}
}
