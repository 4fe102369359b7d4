/*
 * Builds the menu from saved data. On a first run Start gives units 1 to 6 and puts each into
 * party 1; otherwise it reloads every saved unit slot. It then makes one icon per owned unit under
 * unit_scroll_panel. Party buttons and icon taps change the current party through party_num, which
 * reads and writes PlayerManager's party id, and each change redraws the slots with ShowParty.
 * PressCharaterIcon opens the unit panel with stats, skills and the unit_status_data entry.
 */
using UnityEngine;

/// <summary>
/// Menu screen: the owned unit icons, the five parties and the unit details. Reads the saved units
/// back at start, and gives a new player the six starter units.
/// </summary>
public class MenuManager : SingletonMonoBehaviour<MenuManager> {
	// 初期ユニット
	private const int start_unit_num = 6;
	/// <summary>
	/// Party buttons outside 1 to party_max are ignored.
	/// </summary>
	private const int party_max = 5;

	[SerializeField]
	private GameObject unit_scroll_panel;
	[SerializeField]
	private UISprite[] party_sprite = new UISprite[7];
	[SerializeField]
	private UILabel party_label;
	[SerializeField]
	private GameObject unit_panel;
	[SerializeField]
	private UILabel unit_name_label, unit_status_label, unit_about_label;
	[SerializeField]
	private UILabel[] skill_name_label = new UILabel[4];
	[SerializeField]
	private UILabel[] skill_text_label = new UILabel[4];
	[SerializeField]
	private UILabel[] skill_cost_label = new UILabel[4];

	/// <summary>
	/// Loaded on the first PressCharaterIcon and kept in a static field afterwards.
	/// </summary>
	private static Entity_UnitStatusDataScript unit_status_data;

	// 選択中のパーティ（PlayerManager のパーティIDと同じ値）
	public static int party_num {
		// Has no field of its own; reads and writes go straight to PlayerManager.
		get {
			return PlayerManager.GetPartyId();
		}
		set {
			PlayerManager.SetPartyId(value);
		}
	}

	void Start() {
		// A saved value of 0 marks a first run. SaveStartGame is called last in this branch, once
		// the starter units and settings are saved.
		if (SaveManager.LoadStartGame() == 0) {
			// 初回起動：初期ユニットをパーティ1に
			PlayerManager.ResetParty();
			for (int i = 1; i <= start_unit_num; i++) {
				PlayerManager.AddUnit(i);
				// After each AddUnit, TotalUnitId - 1 is used as the id of the unit just added, so
				// that unit joins party 1.
				PlayerManager.SetUnitParty(1, PlayerManager.TotalUnitId - 1);
			}
			SaveManager.InitUserId();
			SaveManager.SaveBgm(1);
			SaveManager.SaveSe(1);
			SaveManager.SaveStartGame();
		} else {
			// 保存されたユニットを読み込む
			PlayerManager.ResetHaveUnit();
			// Saved slots run from 1 to TotalUnitId, and a slot whose saved unit id is 0 or less
			// is skipped.
			for (int i = 1; i <= PlayerManager.TotalUnitId; i++) {
				int unit_id = SaveManager.LoadUnit(i);
				if (unit_id > 0) {
					PlayerManager.AddUnit(unit_id, i);
				}
			}
		}

		foreach (Unit unit in PlayerManager.have_unit) {
			// Each icon is named unit_icon_ plus its total unit id and carries that id in
			// MenuScrollIconClick.
			GameObject icon = new GameObject("unit_icon_" + unit.TotalUnitId);
			icon.transform.parent = unit_scroll_panel.transform;
			icon.AddComponent<UISprite>().spriteName = unit.Icon;
			icon.AddComponent<MenuScrollIconClick>().SetTotalUnitId(unit.TotalUnitId);
		}
		ShowParty();
	}

	/*
	 * パーティボタン（1～5）
	 */
	public void SelectPartyButton(int set_party_num) {
		SoundManager.Instance.PlaySE(SoundManager.SE.TAP);
		if (set_party_num < 1 || set_party_num > party_max) {
			return;
		}
		party_num = set_party_num;
		ShowParty();
	}

	/*
	 * アイコンのタップ：パーティに入れる、入っていれば外す
	 */
	public void SelectCharaterIcon(int total_unit_id, bool is_long) {
		// A unit already in the current party is removed instead of added, so tapping it again
		// takes it back out.
		for (int i = 1; i <= C.member_max; i++) {
			Unit member = PlayerManager.GetUnitParty(party_num, i);
			if (member != null && member.TotalUnitId == total_unit_id) {
				PlayerManager.RemoveUnitParty(party_num, total_unit_id);
				ShowParty();
				return;
			}
		}
		PlayerManager.SetUnitParty(party_num, total_unit_id);
		ShowParty();
	}

	/*
	 * アイコンの長押し：ユニットの詳細
	 */
	public void PressCharaterIcon(int total_unit_id) {
		Unit unit = PlayerManager.GetUnit(total_unit_id);
		if (unit == null) {
			return;
		}
		if (unit_status_data == null) {
			unit_status_data = Resources.Load("Xls/unit_status_data") as Entity_UnitStatusDataScript;
		}
		C.last_total_unit_id = unit.Id;
		C.last_total_unit_status_id = unit.StatusId;

		unit_panel.SetActive(true);
		unit_name_label.text = unit.Name + " " + unit.StrRare;
		unit_status_label.text = "HP:" + unit.Hp + " 攻击:" + unit.Atk + " 回复:" + unit.Heal + " 卡耗:" + unit.Cost
			+ "\n" + unit.TypeStr(unit.Type1) + unit.TypeStr(unit.Type2);
		for (int i = 1; i <= 3; i++) {
			Skill skill = unit.GetSkill(i);
			skill_name_label[i].text = skill == null ? string.Empty : skill.Name;
			skill_text_label[i].text = skill == null ? string.Empty : skill.Text;
			skill_cost_label[i].text = skill == null ? string.Empty : skill.HardManaCost();
		}
		// The status row is chosen by StatusId. A serif of "non" means no speech line is shown.
		Entity_UnitStatusDataScript.Param status = unit_status_data.sheets[0].list[unit.StatusId];
		string about = status.name + "\n" + status.about;
		if (status.serif != "non") {
			about += "\n" + status.serif;
		}
		unit_about_label.text = about;
	}

	public void SelectUnitCloseButton() {
		SoundManager.Instance.PlaySE(SoundManager.SE.TAP);
		unit_panel.SetActive(false);
	}

	// パーティの表示
	void ShowParty() {
		// Empty slots show icon_empty and add 0 to the total cost shown with the party number.
		int cost = 0;
		for (int i = 1; i <= C.member_max; i++) {
			Unit member = PlayerManager.GetUnitParty(party_num, i);
			party_sprite[i].spriteName = member == null ? "icon_empty" : member.Icon;
			cost += member == null ? 0 : member.Cost;
		}
		party_label.text = "队伍" + party_num + " 总卡耗:" + cost;
	}
}
