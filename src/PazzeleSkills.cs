/*
 * Applies player skills, enemy specials and enemy attacks to a board of 30 coloured tiles held in
 * pazzles at indices 1 to 30, which must be filled before any call. Each public method maps an id
 * to a recolour pattern built from a few helpers: ChangeToDrop converts one colour to another,
 * CreateDrops recolours random tiles, and the ButColor helpers reroll a tile to any colour but
 * one. Every change ends in ChangeDrop, which stores the colour, updates the tile's PazzleBlock
 * image and shows an effect at its position.
 */
using UnityEngine;
using System;

public class PazzeleSkills : MonoBehaviour {

	/// <summary>
	/// Slot 0 is never read; a size of 31 lets board positions 1 to 30 index the array directly.
	/// </summary>
	protected Pazzle[] pazzles = new Pazzle[31];

	/// <summary>
	/// Ids with no case do nothing; skill_parameter is only read by cases 103 and 126.
	/// </summary>
	public void UseSkill(int skill_id, int skill_parameter = 0){
		switch( skill_id ){
		case 1:
			// ChangeToDrop(i, from, to) touches only matching tiles, so case 1 turns every colour
			// 6 tile into colour 1 and leaves the rest.
			for(int i=1;i<=30;i++) ChangeToDrop(i, 6, 1);
			break;
		case 2: 	for(int i=1;i<=30;i++) ChangeToDrop(i, 6, 2);break;
		case 3:case 116:for(int i=1;i<=30;i++) ChangeToDrop(i, 6, 3);break;
		case 4: 	for(int i=1;i<=30;i++) ChangeToDrop(i, 6, 4);break;
		case 5:	case 172: for(int i=1;i<=30;i++) ChangeToDrop(i, 6, 5);break;
		case 6: 	for(int i=1;i<=30;i++) ChangeToDrop(i, 4, 6);break;
		case 7: 	for(int i=1;i<=30;i++) ChangeToDrop(i, 5, 6);break;
		case 8: 	for(int i=1;i<=30;i++) ChangeToDrop(i, 1, 6);break;
		case 9:	 	for(int i=1;i<=30;i++) ChangeToDrop(i, 2, 6);break;
		case 10: 	for(int i=1;i<=30;i++) ChangeToDrop(i, 3, 6);break;
		case 76:
			for(int i=1;i<=30;i++) ChangeToDrop(i, 1, 6);
			// Runs after the conversion, so tiles 1 to 6 end as colour 3 even if the line above
			// had just made them colour 6.
			for(int i=1;i<=6;i++) ChangeDrop(i, 3);
			break;
		case 78:
			for(int i=1;i<=30;i++){
				// Random.Range with int arguments excludes the upper bound, so id is 1, 2 or 3.
				int id = UnityEngine.Random.Range(1,4);
				ChangeDrop(i, id);
			}
			break;
		case 128: CreateDrops(1, 2); break;
		case 66:
			// Each run of six positions (1-6, 7-12, ...) holds three tiles of colour 3 and three
			// of colour 4, and the half that gets colour 3 swaps from one run to the next.
			for(int i=1  ;i<=3;  i++) ChangeDrop(i, 3);
			for(int i=4  ;i<=6;  i++) ChangeDrop(i, 4);
			for(int i=7  ;i<=9;  i++) ChangeDrop(i, 4);
			for(int i=10 ;i<=12; i++) ChangeDrop(i, 3);
			for(int i=13 ;i<=15; i++) ChangeDrop(i, 3);
			for(int i=16 ;i<=18; i++) ChangeDrop(i, 4);
			for(int i=19 ;i<=21; i++) ChangeDrop(i, 4);
			for(int i=22 ;i<=24; i++) ChangeDrop(i, 3);
			for(int i=25 ;i<=27; i++) ChangeDrop(i, 3);
			for(int i=28 ;i<=30; i++) ChangeDrop(i, 4);
			break;
		case 68: for(int i=1;i<=30;i++) ChangeToDrop(i, 4, 2);break;
		case 72: case 123: CreateDrops(1, 1); break;
		case 104:
			for(int i=1;i<=30;i++){
				// Range(0,2) yields 0 or 1, giving each tile an even chance of either colour.
				if(UnityEngine.Random.Range(0,2) == 0) ChangeDrop(i, 1);
				else ChangeDrop(i, 6);
			}
			break;
		case 145:
			for(int i=1;i<=30;i++){
				if(UnityEngine.Random.Range(0,2) == 0) ChangeDrop(i, 2);
				else ChangeDrop(i, 6);
			}
			break;
		case 131:
			for(int i=1;i<=30;i++){
				if(UnityEngine.Random.Range(0,2) == 0) ChangeDrop(i, 3);
				else ChangeDrop(i, 6);
			}
			break;
		case 73:
			for(int i=1;i<=30;i++){
				if(UnityEngine.Random.Range(0,2) == 0) ChangeDrop(i, 4);
				else ChangeDrop(i, 6);
			}
			break;
		case 105:
			for(int i=1;i<=30;i++){
				if(UnityEngine.Random.Range(0,2) == 0) ChangeDrop(i, 5);
				else ChangeDrop(i, 6);
			}
			break;
		case 82: CreateDrops(1, 1);break;
		case 86: CreateDrops(2, 4);break;
		case 88: CreateDrops(4, 1);break;
		case 94: 
			for(int i=1;i<=6;i++) ChangeDrop(i, 1); 
			break;
		case 97:
			// The counts include colour 1 and colour 3 tiles only. Each colour is topped up to 3
			// tiles. For example, with 1 white tile, 2 white tiles are created.
			int num_white = 0;
			int num_black = 0;
			for(int i=1;i<=30;i++){
				if (pazzles[i].Color == 1) num_white++;
				if (pazzles[i].Color == 3) num_black++;
			}
			// With exactly 3 tiles the count is 0 and nothing is created; with more than 3 that
			// colour is left alone.
			if(num_white <= 3) CreateDrops(3 - num_white, 1);
			if(num_black <= 3) CreateDrops(3 - num_black, 3);
			break;
		case 98: for(int i=1;i<=6;i++) ChangeDrop(i, 2);break;
		case 99: for(int i=25;i<=30;i++) ChangeDrop(i, 2);break;
		case 101:
			CreateDrops(2, 4);
			CreateDrops(2, 5);
			break;
		case 103:
			// The parameter is the tile count; CreateDrops lowers it if the board cannot hold that
			// many.
			CreateDrops(skill_parameter, 3);
			break;
		case 106:
			// Rerolling every colour 6 tile to another colour first means that afterwards colour 6
			// sits on exactly the twelve positions listed below.
			for(int i=1; i<=30; i++) ChangeToDropFromColorButColor(i, 6);
			ChangeDrop(2,  6);
			ChangeDrop(5,  6);
			ChangeDrop(7,  6);
			ChangeDrop(9,  6);
			ChangeDrop(10, 6);
			ChangeDrop(12, 6);
			ChangeDrop(13, 6);
			ChangeDrop(18, 6);
			ChangeDrop(20, 6);
			ChangeDrop(23, 6);
			ChangeDrop(27, 6);
			ChangeDrop(28, 6);
			break;
		case 121: for(int i=1;i<=30;i++){
				// Both conversions run on each tile, so colours 3 and 8 both end as 6.
				ChangeToDrop(i,3,6);
				ChangeToDrop(i,8,6);
			}break;
		case 126: if(skill_parameter==1) CreateDrops(2, 3);break;
		case 150: for(int i=1;i<=30;i++){
				// Passing the tile's own colour always matches, so every tile not of colour 3 is
				// rerolled to a random colour from 1 to 6 other than its current one; this may be
				// 3.
				if(pazzles[i].Color != 3) ChangeToDropFromColorButColor(i, pazzles[i].Color);
			}break;
		case 182: for(int i=1;i<=30;i++){
				if(pazzles[i].Color != 1) ChangeToDropFromColorButColor(i, pazzles[i].Color);
			}break;
		case 183: for(int i=1;i<=30;i++){
				if(pazzles[i].Color != 2) ChangeToDropFromColorButColor(i, pazzles[i].Color);
			}break;
		case 184: for(int i=1;i<=30;i++){
				if(pazzles[i].Color != 4) ChangeToDropFromColorButColor(i, pazzles[i].Color);
			}break;
		case 185: for(int i=1;i<=30;i++){
				if(pazzles[i].Color != 5) ChangeToDropFromColorButColor(i, pazzles[i].Color);
			}break;
		case 151: for(int i=1;i<=30;i++) ChangeToDropFromColorButColor(i, 6);break;
		case 153:
			int color_a = UnityEngine.Random.Range(1,7);
			int color_b = UnityEngine.Random.Range(1,7);
			while (color_a == color_b) color_b = UnityEngine.Random.Range(1,7);
			for(int i=1;i<=30;i++){
				if(UnityEngine.Random.Range(0,2) == 0) ChangeDrop(i, color_a);
				else ChangeDrop(i, color_b);
			}
			break;
		case 155: for(int i=1;i<=30;i++) ChangeToDrop(i, 5, 2);break;
		case 175: 
			// Positions 1, 7, 13, 19 and 25 are six apart.
			ChangeDrop(1,1);
			ChangeDrop(7,1);
			ChangeDrop(13,1);
			ChangeDrop(19,1);
			ChangeDrop(25,1);
			break;
		case 195:
			for(int i=1;i<=30;i++){
				// The target differs from both sources, so a tile changed by the first call is
				// skipped by the second and the order does not matter.
				ChangeToDrop(i, 3, 1);
				ChangeToDrop(i, 4, 1);
			}
			break;
		case 196:
			for(int i=1;i<=30;i++){
				ChangeToDrop(i, 4, 2);
				ChangeToDrop(i, 5, 2);
			}
			break;
		case 197:
			for(int i=1;i<=30;i++){
				ChangeToDrop(i, 1, 3);
				ChangeToDrop(i, 5, 3);
			}
			break;
		case 198:
			for(int i=1;i<=30;i++){
				ChangeToDrop(i, 1, 4);
				ChangeToDrop(i, 2, 4);
			}
			break;
		case 199:
			for(int i=1;i<=30;i++){
				ChangeToDrop(i, 2, 5);
				ChangeToDrop(i, 3, 5);
			}
			break;
		case 200:
			for(int i=1;i<=30;i++){
				ChangeToDrop(i, 3, 6);
				ChangeToDrop(i, 4, 6);
			}
			break;
		case 201:
			for(int i=1;i<=30;i++){
				ChangeToDrop(i, 4, 6);
				ChangeToDrop(i, 5, 6);
			}
			break;
		case 202:
			for(int i=1;i<=30;i++){
				ChangeToDrop(i, 1, 6);
				ChangeToDrop(i, 5, 6);
			}
			break;
		case 203:
			for(int i=1;i<=30;i++){
				ChangeToDrop(i, 1, 6);
				ChangeToDrop(i, 2, 6);
			}
			break;
		case 204:
			for(int i=1;i<=30;i++){
				ChangeToDrop(i, 4, 6);
				ChangeToDrop(i, 3, 6);
			}
			break;
		case 207: 
			for(int i=1  ;i<=3;  i++) ChangeDrop(i, 2);
			for(int i=4  ;i<=6;  i++) ChangeDrop(i, 3);
			for(int i=7  ;i<=9;  i++) ChangeDrop(i, 3);
			for(int i=10 ;i<=12; i++) ChangeDrop(i, 2);
			for(int i=13 ;i<=15; i++) ChangeDrop(i, 2);
			for(int i=16 ;i<=18; i++) ChangeDrop(i, 3);
			for(int i=19 ;i<=21; i++) ChangeDrop(i, 3);
			for(int i=22 ;i<=24; i++) ChangeDrop(i, 2);
			for(int i=25 ;i<=27; i++) ChangeDrop(i, 2);
			for(int i=28 ;i<=30; i++) ChangeDrop(i, 3);
			break;
		case 216:
			for(int i=1  ;i<=6;  ++i) ChangeDrop(i, 1);
			for(int i=7  ;i<=12; ++i) ChangeDrop(i, 2);
			for(int i=13 ;i<=18; ++i) ChangeDrop(i, 3);
			for(int i=19 ;i<=24; ++i) ChangeDrop(i, 4);
			for(int i=25 ;i<=30; ++i) ChangeDrop(i, 5);
			break;
		case 63: for(int i=1;i<=30;i++) {
				if(UnityEngine.Random.Range(0,2) == 0) ChangeDrop(i, 2);
				else ChangeDrop(i, 6);
			} break;
		case 144: for(int i=1;i<=30;i++) {
				// Gives 2, 3 or 4.
				int color = UnityEngine.Random.Range(2, 5);
				ChangeDrop(i, color);
			} break;
		case 231: for(int i=1;i<=30;i++) ChangeDrop(i, 6); break;
		}
	}

	/// <summary>
	/// Only id 205 has an effect here: colour 4 tiles become colour 7.
	/// </summary>
	public void AfterUseSkill(int skill_id, int skill_parameter = 0){
		switch (skill_id){
		case 205: for(int i=1;i<=30;i++) ChangeToDrop(i, 4, 7); break;
		}
	}

	public void UseEnemySpecial(int special_id){
		switch(special_id){
		case 2:
			for(int i=1;i<=6;i++) ChangeDrop(i, 1);
			for(int i=7;i<=12;i++) ChangeDrop(i, 2);
			for(int i=13;i<=18;i++) ChangeDrop(i, 3);
			for(int i=19;i<=24;i++) ChangeDrop(i, 4);
			for(int i=25;i<=30;i++) ChangeDrop(i, 5);
			break;
		case 3: CreateDrops(4, 6); CreateDrops(10, 8); break;
		case 4: CreateDrops(3, 8); break;
		case 5: CreateDrops(7, 8); break;
		case 6: for(int i=1;i<=30;i++) {
				// Gives 1 to 5, so colour 6 is never chosen.
				int color = UnityEngine.Random.Range(1, 6);
				ChangeDrop(i, color);
			} break;
		case 7: CreateDrops(5, 4); break;	//色変化エラー攻撃
		case 8: CreateDrops(5, 2); break;	//うっかりミス
		case 9: CreateDrops(5, 5); break;	//スムーズガード
		case 10: CreateDrops(16, 4); break; //あまちゃん
		case 18: CreateDrops(6, 5); break;
		case 19: CreateDrops(5, 2); break;
		}
	}
	/// <summary>
	/// old_color 99 sets every tile to new_color; 0 picks a random source colour from 1 to 6; any
	/// other value converts only tiles of that colour.
	/// </summary>
	public void EnemySkill(int old_color, int new_color){
		if(old_color == 99){
			for(int i=1;i<=30;i++) ChangeDrop(i, new_color);
			return;
		}
		else if(old_color == 0){
			old_color = UnityEngine.Random.Range(1,7);
		}
		for(int i=1;i<=30;i++) ChangeToDrop(i, old_color, new_color);
	}

	/// <summary>
	/// The count is capped so that at most all 30 tiles end in the colour; for example, with 28
	/// already of it and num 5, num becomes 2. This cap ensures each redraw loop can still find a
	/// tile of another colour, and each pass recolours one tile. A num of zero or less creates
	/// nothing.
	/// </summary>
	void CreateDrops(int num, int color){
		int same_color_num = 0;
		for(int i=1;i<=30;i++){
			if(pazzles[i].Color == color) same_color_num++;
		}
		if(same_color_num + num > 30) num = 30 - same_color_num;
		for(int i=1;i<=num;i++){
			while (true) {
				int target_drop = UnityEngine.Random.Range(1,31);
				if (pazzles [target_drop].Color != color) {
					ChangeDrop (target_drop, color);
					break;
				}
			}
		}
		
	}

	void ChangeToDropFromColorButColor(int drop_id, int not_color){
		// Acts only when the tile currently has not_color.
		if(pazzles[drop_id].Color != not_color) return;
		ChangeToDropButColor(drop_id, not_color);
	}

	void ChangeToDropButColor(int drop_id, int not_color){
		int target_color = 0;
		while(true){
			// Draws 1 to 6 until the result differs from not_color; a not_color outside that range
			// keeps the first draw.
			target_color = UnityEngine.Random.Range(1,7);
			if(target_color != not_color) break;
		}
		ChangeDrop(drop_id, target_color);
	}

	void ChangeToDrop(int drop_id, int from_color, int to_color){
		if(pazzles[drop_id].Color == from_color) ChangeDrop(drop_id, to_color);
	}

	void ChangeDrop(int drop_id, int color){
		// Returning early on an unchanged colour skips both the image update and the effect.
		if (pazzles [drop_id].Color == color)
			return;
		pazzles [drop_id].Color = color;
		pazzles [drop_id].Objecet.GetComponent<PazzleBlock> ().SetColorImage (pazzles [drop_id].Color);
		EffectManager.Instance.ShowDropChangeEffect (pazzles [drop_id].Objecet.transform.position);
	}

	/// <summary>
	/// Colour 6 is skipped; colours 1 to 5 each become one of two values from 7 to 11 with even
	/// odds, e.g. 1 gives 7 or 11 and 3 gives 8 or 9. Any other colour leaves new_color at 0, logs
	/// "error" and passes 0 on to ChangeDrop.
	/// </summary>
	void ConfluxDrops(int drop_id, int rate){//ドロップを合成！
		if (pazzles [drop_id].Color == 6)
			return;
		int new_color = 0;
		if (pazzles [drop_id].Color == 1) {
			if (UnityEngine.Random.Range (0, 2) == 0)
				new_color = 7;
			else
				new_color = 11;
		}
		if (pazzles [drop_id].Color == 2) {
			if (UnityEngine.Random.Range (0, 2) == 0)
				new_color = 7;
			else
				new_color = 8;
		}
		if (pazzles [drop_id].Color == 3) {
			if (UnityEngine.Random.Range (0, 2) == 0)
				new_color = 8;
			else
				new_color = 9;
		}
		if (pazzles [drop_id].Color == 4) {
			if (UnityEngine.Random.Range (0, 2) == 0)
				new_color = 9;
			else
				new_color = 10;
		}
		if (pazzles [drop_id].Color == 5) {
			if (UnityEngine.Random.Range (0, 2) == 0)
				new_color = 10;
			else
				new_color = 11;
		}
		if (new_color == 0)
			Debug.Log ("error");
		ChangeDrop (drop_id, new_color);
	}
	
	/// <summary>
	/// Counts tiles 1 to 30 whose colour equals the argument.
	/// </summary>
	public int DropColorNum(int color){
		int num = 0;
		for(int i=1;i<=30;i++){
			if (pazzles[i].Color == color) num ++;
		}
		return num;
	}
}
