using System.Reflection;
using UnityEngine;

// A battle entered from the menu as a player enters it, with a view of its state.
public abstract class BattleTest : GameTest
{
	protected BattleManager bm;
	protected PazzeleManager pm;

	protected void Enter(int dangeon_id) {
		StartGame();
		SaveManager.SaveClearTutorial(3);
		Run("tap SelectDangeonManager OpenBattleAbout " + dangeon_id, "tap SelectDangeonManager StartBattile", "wait 1");
		bm = Find<BattleManager>();
		pm = Find<PazzeleManager>();
	}

	protected Enemy Enemy { get { return Get<Enemy>(bm, "enemy"); } }
	protected int[] Mana { get { return Get<int[]>(bm, "mana"); } }
	protected Unit Member(int i) { return Get<Unit[]>(bm, "members")[i]; }
	protected int Hp { get { return bm.total_hp; } set { bm.total_hp = value; } }

	protected void EnemyAction(int act_id) {
		typeof(BattleManager).GetMethod("EnemyAction", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(bm, new object[] { act_id });
	}

	// No line anywhere, then white drops at 1, 2 and 9: "drag 9 3" makes a white line.
	protected void LineUpWhite() {
		Pazzle[] board = Get<Pazzle[]>(pm, "pazzles");
		for (int i = 1; i <= 30; i++) {
			int color = i == 1 || i == 2 || i == 9 ? 1 : ((i - 1) % 6 + 2 * ((i - 1) / 6)) % 4 + 2;
			board[i].Color = color;
			board[i].Objecet.GetComponent<PazzleBlock>().SetColorImage(color);
		}
	}
}
