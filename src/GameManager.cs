/*
 * Links the battle and puzzle managers on this GameObject to each other, then starts the battle
 * for the player's saved dungeon id.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
	private void Start(){
		BattleManager bm = GetComponent<BattleManager>();
		PazzeleManager pm = GetComponent<PazzeleManager>();
		// Both references are set before StartBattle, so battle start-up code can already reach
		// the puzzle side.
		bm.SetPm(pm);
		pm.SetBm(bm);
		
		int dangeon_id = PlayerManager.GetDangeonId();
		bm.StartBattle(dangeon_id);
		
	}
}
