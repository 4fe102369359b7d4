/*
 * Runs the drop board of a 6-wide, 5-high match puzzle. The 30 drops live in pazzles[1..30]; slots
 * 1–6 are the top row and 25–30 the bottom row. Update opens a drag on press, ChangeDrop starts
 * the move timer, and release or timeout calls StartPazzle. Resolution then runs as a chain of
 * Invoke calls: pazzleCheck clears one connected group per pass, pazzleChain drops and refills the
 * board, and EndOperation hands damage to the BattleManager set by SetBm. The flags
 * can_move_pazzle, mouse_up and change_drop gate input across these steps.
 */
using UnityEngine;

public class PazzeleManager : PazzeleSkills {

	// 制限時間バーを表示し始める残り時間（秒）
	private const int disp_pazzle_limit_time = 2;
	// ドロップ操作時間
	private const float pazzle_move_limit_time = 5f;

	[SerializeField]
	private GameObject pazzle_block;
	[SerializeField]
	private UISprite pazzle_block_sprite;
	[SerializeField]
	private SphereCollider pazzle_block_sphere_collider;
	[SerializeField]
	private Camera ngui_camera;
	[SerializeField]
	private GameObject pazzle_bottom_panel;
	[SerializeField]
	private UISprite pazzle_front_sprite;
	[SerializeField]
	private UILabel combo_label;

	[SerializeField]
	private GameObject time_bar_sprite_object;
	[SerializeField]
	private UISprite time_bar_sprite;
	[SerializeField]
	private UISlider time_bar_slider;

	[SerializeField]
	private UISprite life_bar_back_sprite;

	// 擬似タッチ座標
	private Vector3 position;
	// スクリーン座標からワールド座標へ変換
	private Vector3 screenToWorldPointPosition;

	/// <summary>
	/// These are in UIRoot units, not pixels. InitDropSize fills them, and Start and Update size
	/// and offset the bars with them.
	/// </summary>
	private float screen_width;
	private float screen_height;

	[SerializeField]
	private GameObject text_panel;
	[SerializeField]
	private UILabel text_label;

	[SerializeField]
	private UIRoot ui_root;

	/// <summary>
	/// hit_combo_count counts the groups found in the current resolution and drives combo_label.
	/// total_combo_count accumulates each pass's result and becomes the damage input.
	/// last_total_combo_count keeps total_combo_count as it stood at the last refill, so
	/// pazzleCheck can tell whether anything new was cleared since then.
	/// </summary>
	private int hit_combo_count;
	private int total_combo_count;
	private int last_total_combo_count;

	// ドロップ操作時間
	private float pazzle_move_time;

	// データを受け渡ししたい場所のオブジェクト
	private BattleManager bm;

	//唯一のクラス変数
	protected static PazzeleManager instance;

	//どの行を移動しているか
	private int move_pazzle_id;
	private int move_position_no;


	/// <summary>
	/// Both arrays are indexed 1–30 like pazzles, leaving element 0 unused. position_list holds
	/// each slot's resting centre; init_position_list holds a start point at the same x.
	/// </summary>
	[HideInInspector]
	public Vector3[] position_list = new Vector3[31];
	[HideInInspector]
	public Vector3[] init_position_list = new Vector3[31];
	[SerializeField]
	public UISprite[] pazzle_top_collider = new UISprite[7];
	/// <summary>
	/// Seven slots let members be addressed 1 to C.member_max (6); StartOperation never touches
	/// element 0.
	/// </summary>
	[SerializeField]
	private BoxCollider[] battle_member_box_collider = new BoxCollider[7];

	// ドロップ操作フラグ
	private bool change_drop = true;
	/// <summary>
	/// change_drop records that a drop has moved in the current drag. can_move_pazzle stays false
	/// from StartPazzle until EndOperation finds the battle over or EndEnemyAction runs.
	/// </summary>
	private bool can_move_pazzle = true;


	// ドロップ操作開始フラグ
	private bool mouse_up = true;

	// Use this for initialization
	void Start () {
		// InitDropSize must run first, because the bar sizes below read the screen_width and
		// screen_height it sets.
		InitDropSize();

		// バーの調整
		time_bar_sprite.width = (int)screen_width / 4;
		// These are integer divisions of UI units: a 540×960 UI gives a 135×26 bar, and the life
		// bar anchor below becomes 34.
		time_bar_sprite.height = (int)screen_height / 36;

		life_bar_back_sprite.topAnchor.absolute = (int)screen_height / 28;
	}

	// ゲーム起動時にドロップを配置
	void InitDropSize () {

		// スクリーンサイズとドロップサイズの決定（NGUIによって画面サイズが不定なので、マニュアルで決める）
		int manual_height = 540;
		// Screen.height * 540 / Screen.width is integer arithmetic, so the value is truncated
		// before FloorToInt; a 1080×1920 portrait screen gives 960. The width comes from
		// UIRoot.manualWidth as configured, and one drop is a sixth of it.
		ui_root.manualHeight = Mathf.FloorToInt (Screen.height * manual_height / Screen.width);
		screen_width = ui_root.manualWidth;
		screen_height = ui_root.manualHeight;

		// With manualWidth 540, each drop is 90 units square.
		float screen_pazzle_size_width = screen_width / 6;
		// ドロップの位置を決定
		for (int i = 1; i <= 30; i++) {
			float px = 0;
			float py = 0;

			// ドロップが何個目かを基準に位置調整
			if(i % 6 == 0){
				// The column number 1–6 is multiplied by the drop size. i % 6 is 0 in the sixth
				// column, hence the special case.
				px = 6 * screen_pazzle_size_width;
			} else {
				px = i % 6 * screen_pazzle_size_width;
			}

			// Lower indices sit higher: slots 1–6 get five drop heights above the bottom edge, and
			// slots 25–30 get one.
			if (i <= 6) {
				py = -(screen_height / 2) + screen_pazzle_size_width * 5;
			} else if (i <= 12) {
				py = -(screen_height / 2) + screen_pazzle_size_width * 4;
			} else if (i <= 18) {
				py = -(screen_height / 2) + screen_pazzle_size_width * 3;
			} else if (i <= 24) {
				py = -(screen_height / 2) + screen_pazzle_size_width * 2;
			} else if (i <= 30) {
				py = -(screen_height / 2) + screen_pazzle_size_width * 1;
			}

			// Subtracting half a drop and 3.5 drops turns these into drop centres around x = 0.
			// With size 90 and height 960, slot 1 lands at (−225, −75) and slot 30 at (225, −435).
			py -= (screen_pazzle_size_width / 2);

			px -= (int)(screen_pazzle_size_width * 3.5f);


			// ドロップの初期位置
			position_list[i].x = px;
			position_list[i].y = py;

			// ゲーム開始時のドロップ表示位置
			init_position_list[i].x = px;
			// Uses Screen.height / 3, an integer division of the pixel height, not the UI height
			// used for y above.
			init_position_list[i].y = Screen.height / 3;
		}

		// ドロップのコライダーサイズの決定
		pazzle_block_sphere_collider.radius = screen_pazzle_size_width / 2;
		pazzle_block_sprite.width = (int)screen_pazzle_size_width;
		pazzle_block_sprite.height = (int)screen_pazzle_size_width;


		// ドロップを表示
		for (int i = 1; i <= 30; i++) {
			// Each slot gets a fresh Pazzle model and an instantiated block, which is told its
			// slot index. Assigning transform.parent keeps world scale, so localScale is reset to
			// 1 afterwards.
			pazzles[i] = new Pazzle ();
			GameObject block = Instantiate (pazzle_block);
			block.GetComponent<PazzleBlock> ().SetPosition (i);
			block.transform.parent = pazzle_bottom_panel.transform;
			block.transform.localScale = new Vector3(1, 1, 1);

			// Setting colour 0 makes Pazzle.Color draw a random colour 1–6.
			pazzles [i].Color = 0;
			block.GetComponent<PazzleBlock> ().SetColorImage (pazzles[i].Color);
			pazzles[i].Objecet = block;
		}

		// Rerolls one random member of any starting triple until a full sweep finds none, so the
		// board never opens with a ready match. A rerolled colour can form a new triple, which is
		// why the sweep repeats.
		bool complete = true;
		while(complete) {
			complete = false;

			// 横３つ
			for (int i = 1; i <= 28; i++) {
				// There is no row-edge check here, so runs that wrap across rows, such as slots 5,
				// 6, 7, are rerolled too.
				if (pazzles [i].Color == pazzles [i + 1].Color && pazzles [i].Color == pazzles [i + 2].Color) {
					complete = true;
					// 対象のドロップを配置しなおし
					int id = Random.Range (0, 3);
					pazzles [i + id].Color = 0;
					pazzles [i + id].Objecet.GetComponent<PazzleBlock> ().SetColorImage (pazzles [i + id].Color);
				}
			}

			// 縦３つ
			for (int i = 1; i <= 18; i++) {
				if (pazzles [i].Color == pazzles [i + 6].Color && pazzles [i].Color == pazzles [i + 12].Color) {
					complete = true;
					int id = Random.Range (0, 3);
					pazzles [i + 6*id].Color = 0;
					pazzles [i + 6*id].Objecet.GetComponent<PazzleBlock> ().SetColorImage (pazzles [i + 6*id].Color);
				}
			}
		}
	}

	public void SelectInformationTestButton() {
	}

	// Update is called once per frame
	void Update () {
		// 操作中
		if (CanMovePazzle () == true && mouse_up == false) {
			// operation becomes true only if the timer was still positive at the start of this
			// frame. That makes the timeout branch below fire once, on the frame the timer reaches
			// zero.
			bool operation = false;
			// ドロップが動いた
			if (pazzle_move_time > 0) {
				// draw marks that the timer was above 2 s before this frame's decrement, so the
				// bar is switched on once as the timer crosses 2 s. With no extension, that is
				// about 3 s into the drag.
				bool draw = false;
				// 残り2秒を切ったかの確認
				if (pazzle_move_time > disp_pazzle_limit_time) {
					draw = true;
				}
				pazzle_move_time -= Time.deltaTime;
				// 残り2秒を切ったら描画
				if (draw == true && pazzle_move_time <= disp_pazzle_limit_time) {
					// バー表示開始
					time_bar_sprite_object.SetActive (true);
				}

				operation = true;

				if (pazzle_move_time <= 0) {
					// バー表示終了
					time_bar_sprite_object.SetActive (false);
				}
			}

			// クリックを離したらか操作時間が終了した時
			if (Input.GetMouseButtonUp (0) || pazzle_move_time <= 0 && operation != false) {
				// 変化しているなら
				if (change_drop == true) {
					// Reached on release, or on timeout, since && binds before ||. If no drop
					// moved, change_drop is still false, nothing resolves and mouse_up stays
					// false.
					bm.ResetText ();

					time_bar_sprite_object.SetActive (false);
					StartPazzle ();
					bm.SpecllCancelButton ();

					if (pazzle_move_time <= 0) {
						// A timeout plays sound effect 6. Zeroing the timer keeps the next drag
						// from counting down before ChangeDrop arms it again.
						SoundManager.Instance.PlaySE (6);
					} else if (last_total_combo_count == 0) {
						SoundManager.Instance.PlaySE (SoundManager.SE.TAP);
					}
					pazzle_move_time = 0;
				}
			}
		} else {
			// ドロップ入れ替え開始
			// クリック時 && 行動中 && クリックを離した状態の場合のみ
			if (Input.GetMouseButtonDown (0) && can_move_pazzle == true && mouse_up == true) {
				// Checks the local can_move_pazzle, not CanMovePazzle(). A press opens the drag by
				// clearing change_drop and mouse_up; the timer starts only when ChangeDrop reports
				// the first move.
				bm.ResetText ();
				change_drop = false;
				mouse_up = false;
			}
		}


		// バー表示の場合は擬似クリック位置の取得
		if (pazzle_move_time <= disp_pazzle_limit_time) {
			// Runs whenever the timer is at or below 2 s, including at rest when it is 0. The
			// pixel mouse position is raised by screen_height / 12, and z = 10 is the distance
			// from Camera.main used by ScreenToWorldPoint. The slider then shows remaining / 2 s,
			// so 1.5 s left gives 0.75.
			position = Input.mousePosition;
			position.y += screen_height / 12;
			position.z = 10;
			screenToWorldPointPosition = Camera.main.ScreenToWorldPoint (position);

			// バーをタッチ座標まで移動
			time_bar_sprite_object.transform.position = screenToWorldPointPosition;

			// バーに残り操作時間を反映
			time_bar_slider.value = pazzle_move_time / disp_pazzle_limit_time;
		}


	}


	// ドロップが移動したか
	public void ChangeDrop() {
		// Only the first move of a drag arms the timer, because change_drop then stays true and
		// later moves do not extend it. With turn_extension_num 2, the drag lasts 7 s.
		if (change_drop == false) {
			pazzle_move_time = pazzle_move_limit_time + bm.turn_extension_num;
			change_drop = true;
		}
	}

	// ドロップ探索＆消滅開始
	void StartPazzle () {
		// A call while drops are still resolving does nothing. Otherwise the counters and combo
		// text are reset, the board gets a 10% black overlay, and the first check runs 0.06 s
		// later.
		if (can_move_pazzle == false) {
			return;
		}
		hit_combo_count = 0;
		total_combo_count = 0;
		last_total_combo_count = 0;
		combo_label.text = string.Empty;
		bm.PazzleDamegeReset ();
		can_move_pazzle = false;
		pazzle_front_sprite.color = new Color (0f, 0f, 0f, 0.1f);
		// Invoke finds methods by name, so renaming pazzleCheck, pazzleChain or EnemyAction breaks
		// the chain without any compile error.
		Invoke ("pazzleCheck", 0.06f);
	}

	// 行動選択された時の処理
	public void StartOperation(int set_move_pazzle_id, int set_move_position_no) {
		move_pazzle_id = set_move_pazzle_id;
		move_position_no = set_move_position_no;

		// move_pazzle_id 0 enables the member colliders for slots 1–6; any other id disables them.
		if (set_move_pazzle_id == 0) {
			for (int i = 1; i <= C.member_max; i++) {
				// メンバーのコライダーを有効化
				battle_member_box_collider [i].enabled = true;
			}
		} else {
			for (int i = 1; i <= C.member_max; i++) {
				// メンバーのコライダーを無効化
				battle_member_box_collider [i].enabled = false;
			}
		}

	}

	// 操作終了
	public void EndOperation() {
		// ドロップ非表示
		pazzle_front_sprite.color = new Color32 (0, 0, 0, 0);

		// 敵にダメージ送る
		// ダメージ処理
		int total_damege = bm.SendDamegeEnemy(total_combo_count);
		// Damage is computed from total_combo_count, the groups cleared across every pass and
		// refill, before TurnEnd runs.
		bm.TurnEnd ();

		// 生存しているか
		bool is_living = false;
		// 敵が死んでいないか
		if (bm.EnemyDead() == false) {
			// HPが残っているか
			if (bm.total_hp > 0) {
				// Play continues only while an enemy is alive and total_hp is above 0.
				is_living = true;
			}
		}

		// ゲーム続行できる時
		if (is_living == true) {
			// A turn that dealt no damage waits 0.5 s instead of 1 s before the enemy acts. Input
			// stays closed until EndEnemyAction.
			float wait_time = 1f;
			if (total_damege == 0) {
				wait_time = 0.5f;
			}
			// 待って、敵の攻撃開始
			Invoke("EnemyAction", wait_time);
		} else {
			// When the battle is over, input reopens here; mouse_up is left unchanged.
			can_move_pazzle = true;
			change_drop = false;
		}
	}

	// 敵行動
	void EnemyAction() {
		// 敵攻撃
		bm.StartEnemyAction();
	}

	// ドロップ探索開始
	void pazzleCheck () {
		// 繋がる色があったかをチェック
		int combo_count = 0;
		// Chain flags are cleared at the start of each pass, so only drops marked in this pass are
		// hidden below. Drops hidden earlier keep Hide.
		for (int i = 1; i <= 30; i++) {
			pazzles[i].Chain = false;
		}

		for (int i = 1; i <= 30; i++) {
			// A top-level Compare call acts only while combo_count is 0. A pass therefore marks at
			// most one connected group, combo_count ends as 0 or 1, and the next group waits for
			// the next pass.
			combo_count = CompareCheck (i, combo_count, false);
		}

		// カウント用
		int cw = 0;
		// Per-colour counts (colours 1–6) of drops cleared in this pass, passed to addMana.
		int cb = 0;
		int cbk = 0;
		int cr = 0;
		int cg = 0;
		int cp = 0;

		// 繋がったドロップを消去
		for (int i = 1; i <= 30; i++) {
			if (pazzles [i].Chain) {
				pazzles [i].Hide = true;
				pazzles [i].Objecet.GetComponent<PazzleBlock> ().BlockHide ();

				//消去エフェクト表示
				Vector3 hide_pazzle_pos = pazzles [i].Objecet.transform.position;
				EffectManager.Instance.ShowHideDropEffect (hide_pazzle_pos, pazzles[i].Color);

				if (pazzles [i].Color == 1) {
					cw += 1;
				} else if (pazzles [i].Color == 2) {
					cb += 1;
				} else if (pazzles [i].Color == 3) {
					cbk += 1;
				} else if (pazzles [i].Color == 4) {
					cr += 1;
				} else if (pazzles [i].Color == 5) {
					cg += 1;
				} else if (pazzles [i].Color == 6) {
					cp += 1;
				}
			}
		}

		// マナ追加
		bm.addMana (1, cw, true);
		bm.addMana (2, cb, true);
		bm.addMana (3, cbk, true);
		bm.addMana (4, cr, true);
		bm.addMana (5, cg, true);
		bm.addMana (6, cp, true);

		total_combo_count += combo_count;

		// 数カウント
		if (combo_count > 0) {
			// A found group schedules another pass 0.28 s later for the next group. When a pass
			// finds nothing, a refill follows only if groups were cleared since the last refill;
			// otherwise the turn ends. For example, two separate groups give a pass, another pass,
			// an empty pass, pazzleChain, then a pass on the refilled board.
			SoundManager.Instance.PlaySE (0);

			Invoke ("pazzleCheck", 0.28f);
		} else {
			if (last_total_combo_count != total_combo_count) {
				Invoke ("pazzleChain", 0.03f);
			} else {
				EndOperation ();
			}
		}
	}

	public void SetBm(BattleManager set_bm) {
		bm = set_bm;
	}

	// ドロップを詰める
	void pazzleChain () {
		// Records the total at this refill, so the next empty pass can tell whether the new drops
		// produced matches.
		last_total_combo_count = total_combo_count;
		for (int j = 1; j <= 30; j++) {
			if (pazzles [j].Hide == true) {
				// Hidden slots are handled top row first. Each one shifts the drops above it in
				// its column down one slot and moves its own Pazzle to the column's top slot. With
				// slots 7 and 13 hidden in column 1: after j = 7, slot 1 holds recycled 7 and slot
				// 7 holds old 1. After j = 13, old 1 is at 13 and the recycled drops sit at 1 and
				// 7.
				Pazzle swap_pazzle = pazzles [j];
				for (int i = j; i > 6; i -= 6) {
					pazzles [i] = pazzles [i - 6];
				}

				// 上に上げたドロップの初期化
				int hide_pazzle_id = 0;
				// j % 6 is 0 in column 6, which maps to top slot 6.
				if (j % 6 == 0) {
					hide_pazzle_id = 6;
				} else {
					hide_pazzle_id = j % 6;
				}
				pazzles [hide_pazzle_id] = swap_pazzle;
				pazzles [hide_pazzle_id].Objecet.GetComponent<PazzleBlock> ().InitPositionMove ();


				// 運命の場合は指定のドロップを作る
				if (bm.confirm_drop_num > 0) {
					// Each refill consumes one bm.confirm_drop_num and takes bm.confirm_drop_color
					// until the count reaches 0. This branch skips the remove_color filter.
					bm.confirm_drop_num -= 1;
					pazzles [hide_pazzle_id].Color = bm.confirm_drop_color;
				} else {
					// ドロップランダム生成
					pazzles [hide_pazzle_id].Color = 0;
					// Random.Range(0, 11) gives 0–10, so about 1 in 11 refills takes a destiny
					// colour. When several flags are set, the later check wins, so green beats
					// red, red beats black, and so on.
					int next_drop_random = Random.Range (0, 11);
					if (next_drop_random == 0) {
						if (bm.destiny_white == true) {
							pazzles [hide_pazzle_id].Color = 1;
						}
						if (bm.destiny_blue == true) {
							pazzles [hide_pazzle_id].Color = 2;
						}
						if (bm.destiny_black == true) {
							pazzles [hide_pazzle_id].Color = 3;
						}
						if (bm.destiny_red == true) {
							pazzles [hide_pazzle_id].Color = 4;
						}
						if (bm.destiny_green == true) {
							pazzles [hide_pazzle_id].Color = 5;
						}
					}

					// ドロップの消去が有効になっている場合
					if(bm.remove_color > 0){
						// ドロップが消去ドロップと同じ色になった場合は再度ドロップ生成
						while (pazzles [hide_pazzle_id].Color == bm.remove_color) {
							// Relies on a Color of 0 drawing a new random colour, and repeats
							// until the colour differs from remove_color. This also replaces a
							// destiny colour equal to it.
							pazzles [hide_pazzle_id].Color = 0;
						}

					}
				}

				// 色選択
				pazzles [hide_pazzle_id].Objecet.GetComponent<PazzleBlock> ().SetColorImage (pazzles [hide_pazzle_id].Color);

			}
		}


		// ドロップの位置調整
		for (int i = 1; i <= 30; i++) {
			// Every block gets its new slot index and moves there. Chain and Hide are cleared on
			// all 30 slots so the next pass, 0.55 s later, starts fresh.
			pazzles [i].Objecet.GetComponent<PazzleBlock> ().SetPosition (i);
			pazzles [i].Objecet.GetComponent<PazzleBlock> ().PositionMove (false, true, true);

			pazzles [i].Chain = false;
			pazzles [i].Hide = false;
		}
		Invoke ("pazzleCheck", 0.55f);
	}

	// ドロップどっちか
	int CompareCheck (int count, int combo_count, bool chain) {
		// Tests the slot as the left end of a row triple, then as the top of a column triple,
		// passing combo_count through both.
		combo_count = CompareHorizontal (count, combo_count, chain);
		combo_count = CompareHeight (count, combo_count, chain);

		return combo_count;
	}

	// 横列に同じドロップがあったか
	int CompareHorizontal (int count, int combo_count, bool chain) {
		// Slots in columns 5 and 6 cannot start a triple within their row; slot 5 would reach slot
		// 7 on the next row.
		if (count % 6 == 5 || count % 6 == 0) {
			return combo_count;
		}

		// Only the starting drop's Hide flag is checked.
		bool hit = pazzles [count].Color == pazzles [count + 1].Color && pazzles [count].Color == pazzles [count + 2].Color;


		// チェックを行ったか
		if (hit == true && pazzles [count].Hide == false) {
			// Recursive calls (chain true) add drops to the current group and return combo_count
			// unchanged. A top-level call counts the group once (+1) and fires HitCombo. Each
			// newly marked drop is tested for column triples, so L, T and cross shapes merge into
			// one group. Marking a drop before recursing stops it from being expanded twice.
			if (combo_count == 0 || chain == true) {
				bool combo_hit = false;
				if (pazzles [count].Chain == false) {
					SetChain (count);
					combo_count = CompareHeight (count, combo_count, true);
					combo_count = CompareHeightCross (count, combo_count, true);
					combo_hit = true;
				}

				if (pazzles [count + 1].Chain == false) {
					SetChain (count + 1);
					combo_count = CompareHeight (count + 1, combo_count, true);
					combo_count = CompareHeightCross (count + 1, combo_count, true);
					combo_hit = true;
				}

				if (pazzles [count + 2].Chain == false) {
					SetChain (count + 2);
					combo_count = CompareHeight (count + 2, combo_count, true);
					combo_count = CompareHeightCross (count + 2, combo_count, true);
					combo_hit = true;
				}

				// 繋がってるか
				for (int i = count + 3; i <= 30; i++) {
					// 枠を超えていないか
					if ((i - 1) % 6 == 0) {
						// The run extends right from count + 3. (i − 1) % 6 == 0 means i is column
						// 1 of the next row, so from slot 1 it checks 4, 5, 6 and stops at 7.
						break;
					}

					if (CheckComboColor (pazzles [count].Color, pazzles [i].Color) == true) {
						if (pazzles [i].Chain == false) {
							SetChain (i);
							combo_count = CompareHeight (i, combo_count, true);
							combo_count = CompareHeightCross (i, combo_count, true);
							combo_hit = true;
						}
					} else {
						break;
					}
				}

				if (combo_hit == true && chain == false) {
					HitCombo (count, pazzles [count].Color);
				}
					
				if (chain == true) {
					return combo_count;
				}
				return combo_count + 1;
			}
		}

		return combo_count;
	}

	// 横列に同じドロップがあったか(縦軸の繋げるドロップをチェック)
	int CompareHorizontalCross (int count, int combo_count, bool chain) {
		// First tests the slot as the middle of a row triple, which needs column 2–5, and extends
		// the run both ways. If that does not return, it tests the slot as the right end (count −
		// 2 to count), which needs column 3–6.
		if (count % 6 != 1 && count % 6 != 0) {
			bool hit = pazzles [count].Color == pazzles [count - 1].Color && pazzles [count].Color == pazzles [count + 1].Color;


			// チェックを行ったか
			if (hit == true && pazzles [count].Hide == false) {
				if (combo_count == 0 || chain == true) {
					bool combo_hit = false;
					if (pazzles [count].Chain == false) {
						SetChain (count);
						combo_count = CompareHeight (count, combo_count, true);
						combo_count = CompareHeightCross (count, combo_count, true);
						combo_hit = true;
					}

					if (pazzles [count - 1].Chain == false) {
						SetChain (count - 1);
						combo_count = CompareHeight (count - 1, combo_count, true);
						combo_count = CompareHeightCross (count - 1, combo_count, true);
						combo_hit = true;
					}

					if (pazzles [count + 1].Chain == false) {
						SetChain (count + 1);
						combo_count = CompareHeight (count + 1, combo_count, true);
						combo_count = CompareHeightCross (count + 1, combo_count, true);
						combo_hit = true;
					}

					// 繋がってるか
					for (int i = count + 2; i <= 30; i++) {
						// 枠を超えていないか
						if ((i - 1) % 6 == 0) {
							break;
						}

						if (CheckComboColor (pazzles [count].Color, pazzles [i].Color) == true) {
							if (pazzles [i].Chain == false) {
								SetChain (i);
								combo_count = CompareHeight (i, combo_count, true);
								combo_count = CompareHeightCross (i, combo_count, true);
								combo_hit = true;
							}
						} else {
							break;
						}
					}

					// マイナス方向にも探索
					for (int i = count - 1; i >= 0; i--) {
						// 枠を超えていないか
						if (i % 6 == 0) {
							// The leftward scan stops when i % 6 == 0, i.e. column 6 of the row
							// above. Reaching 0 also stops it, since 0 % 6 == 0.
							break;
						}
						if (CheckComboColor (pazzles [count].Color, pazzles [i].Color) == true) {
							if (pazzles [i].Chain == false) {
								SetChain (i);
								combo_count = CompareHeight (i, combo_count, true);
								combo_count = CompareHeightCross (i, combo_count, true);
								combo_hit = true;
							}
						} else {
							break;
						}
					}

					if (combo_hit == true && chain == false) {
						HitCombo (count, pazzles [count].Color);
					}

					if (chain == true) {
						return combo_count;
					}
					return combo_count + 1;
				}
			}
		}

		// 繋げ計算を終えるか
		if (count <= 2) {
			return combo_count;
		}
		if (count % 6 == 1 || count % 6 == 2) {
			return combo_count;
		}

		bool judge = pazzles [count].Color == pazzles [count - 1].Color && pazzles [count].Color == pazzles [count - 2].Color;

		// チェックを行ったか
		if (judge == true && pazzles [count].Hide == false) {
			if (combo_count == 0 || chain == true) {
				bool combo_hit = false;
				if (pazzles [count].Chain == false) {
					SetChain (count);
					combo_count = CompareHeight (count, combo_count, true);
					combo_count = CompareHeightCross (count, combo_count, true);
					combo_hit = true;
				}

				if (pazzles [count - 1].Chain == false) {
					SetChain (count - 1);
					combo_count = CompareHeight (count - 1, combo_count, true);
					combo_count = CompareHeightCross (count - 1, combo_count, true);
					combo_hit = true;
				}

				if (pazzles [count - 2].Chain == false) {
					SetChain (count - 2);
					combo_count = CompareHeight (count - 2, combo_count, true);
					combo_count = CompareHeightCross (count - 2, combo_count, true);
					combo_hit = true;
				}

				// マイナス方向にも探索
				for (int i = count - 1; i >= 0; i--) {
					// 枠を超えていないか
					if (i % 6 == 0) {
						break;
					}
					if (CheckComboColor (pazzles [count].Color, pazzles [i].Color) == true) {
						if (pazzles [i].Chain == false) {
							SetChain (i);
							combo_count = CompareHeight (i, combo_count, true);
							combo_count = CompareHeightCross (i, combo_count, true);
							combo_hit = true;
						}
					} else {
						break;
					}
				}

				if (combo_hit == true && chain == false) {
					HitCombo (count, pazzles [count].Color);
				}

				if (chain == true) {
					return combo_count;
				}
				return combo_count + 1;
			}
		}

		return combo_count;
	}

	// 高さに同じドロップがあったか
	int CompareHeight (int count, int combo_count, bool chain) {
		// それ以上あるなら計算しない
		if (count > 18) {
			return combo_count;
		}

		bool hit = pazzles [count].Color == pazzles [count + 6].Color && pazzles [count].Color == pazzles [count + 12].Color;

		// チェックを行ったか
		if (hit == true && pazzles [count].Hide == false) {
			if (combo_count == 0 || chain == true) {
				bool combo_hit = false;
				if (pazzles [count].Chain == false) {
					// Each newly marked drop is tested as a row triple's left end and as its
					// middle or right end, joining crossing rows to this group.
					SetChain (count);
					combo_count = CompareHorizontal (count, combo_count, true);
					combo_count = CompareHorizontalCross (count, combo_count, true);
					combo_hit = true;
				}

				if (pazzles [count + 6].Chain == false) {
					SetChain (count + 6);
					combo_count = CompareHorizontal (count + 6, combo_count, true);
					combo_count = CompareHorizontalCross (count + 6, combo_count, true);
					combo_hit = true;
				}

				if (pazzles [count + 12].Chain == false) {
					SetChain (count + 12);
					combo_count = CompareHorizontal (count + 12, combo_count, true);
					combo_count = CompareHorizontalCross (count + 12, combo_count, true);
					combo_hit = true;
				}

				// 繋がってるか
				for (int i = count + 12; i <= 30; i += 6) {
					// The scan starts at count + 12, which is already marked, and walks down the
					// column in steps of 6 up to slot 30.
					if (CheckComboColor (pazzles [count].Color, pazzles [i].Color) == true) {
						if (pazzles [i].Chain == false) {
							SetChain (i);
							combo_count = CompareHorizontal (i, combo_count, true);
							combo_count = CompareHorizontalCross (i, combo_count, true);
							combo_hit = true;
						}
					} else {
						break;
					}
				}

				if (combo_hit == true && chain == false) {
					HitCombo (count, pazzles [count].Color);
				}

				if (chain == true) {
					return combo_count;
				}
				return combo_count + 1;
			}
		}

		return combo_count;
	}
			
	// 高さに同じドロップがあったか(横軸の繋げるドロップをチェック)
	int CompareHeightCross (int count, int combo_count, bool chain) {
		bool hit = false;

		// The middle test needs rows 2–4 (slots 7–24), lying between count − 6 and count + 6. If
		// it does not return, the slot is tested as the bottom of count − 12, count − 6, count.
		if(count > 6 && count <= 24){
			hit = pazzles [count].Color == pazzles [count - 6].Color && pazzles [count].Color == pazzles [count + 6].Color;


			// チェックを行ったか
			if (hit == true && pazzles [count].Hide == false) {
				if (combo_count == 0 || chain == true) {
					bool combo_hit = false;
					if (pazzles [count].Chain == false) {
						SetChain (count);
						combo_count = CompareHorizontal (count, combo_count, true);
						combo_count = CompareHorizontalCross (count, combo_count, true);
						combo_hit = true;
					}

					if (pazzles [count - 6].Chain == false) {
						SetChain (count - 6);
						combo_count = CompareHorizontal (count - 6, combo_count, true);
						combo_count = CompareHorizontalCross (count - 6, combo_count, true);
						combo_hit = true;
					}

					if (pazzles [count + 6].Chain == false) {
						SetChain (count + 6);
						combo_count = CompareHorizontal (count + 6, combo_count, true);
						combo_count = CompareHorizontalCross (count + 6, combo_count, true);
						combo_hit = true;
					}

					// 繋がってるか
					for (int i = count + 6; i <= 30; i += 6) {
						if (CheckComboColor (pazzles [count].Color, pazzles [i].Color) == true) {
							if (pazzles [i].Chain == false) {
								SetChain (i);
								combo_count = CompareHorizontal (i, combo_count, true);
								combo_count = CompareHorizontalCross (i, combo_count, true);
								combo_hit = true;
							}
						} else {
							break;
						}
					}

					// 下も見る
					for (int i = count - 12; i >= 1; i -= 6) {
						// 枠を超えていないか
						if (i < 1) {
							// Walks upward from count − 12; lower indices are higher rows.
							break;
						}
						if (CheckComboColor (pazzles [count].Color, pazzles [i].Color) == true && pazzles [i].Chain == false) {
							if (pazzles [i].Chain == false) {
								SetChain (i);
								combo_count = CompareHorizontal (i, combo_count, true);
								combo_count = CompareHorizontalCross (i, combo_count, true);
								combo_hit = true;
							}
						} else {
							break;
						}
					}

					if (combo_hit == true && chain == false) {
						HitCombo (count, pazzles [count].Color);
					}

					if (chain == true) {
						return combo_count;
					}
					return combo_count + 1;
				}
			}
		}

		// Slots 1–12 have fewer than two slots above them, so they stop here.
		if (count - 12 < 1) {
			return combo_count;
		}

		hit = pazzles [count].Color == pazzles [count - 6].Color && pazzles [count].Color == pazzles [count - 12].Color;
			

		// チェックを行ったか
		if (hit == true && pazzles [count].Hide == false) {
			if (combo_count == 0 || chain == true) {
				bool combo_hit = false;
				if (pazzles [count].Chain == false) {
					SetChain (count);
					combo_count = CompareHorizontal (count, combo_count, true);
					combo_count = CompareHorizontalCross (count, combo_count, true);
					combo_hit = true;
				}

				if (pazzles [count - 6].Chain == false) {
					SetChain (count - 6);
					combo_count = CompareHorizontal (count - 6, combo_count, true);
					combo_count = CompareHorizontalCross (count - 6, combo_count, true);
					combo_hit = true;
				}

				if (pazzles [count - 12].Chain == false) {
					SetChain (count - 12);
					combo_count = CompareHorizontal (count - 12, combo_count, true);
					combo_count = CompareHorizontalCross (count - 12, combo_count, true);
					combo_hit = true;
				}

				// 繋がってるか
				for (int i = count + 18; i <= 30; i += 6) {
					if (CheckComboColor (pazzles [count].Color, pazzles [i].Color) == true) {
						if (pazzles [i].Chain == false) {
							SetChain (i);
							combo_count = CompareHorizontal (i, combo_count, true);
							combo_count = CompareHorizontalCross (i, combo_count, true);
							combo_hit = true;
						}
					} else {
						break;
					}
				}

				// 下も見る
				for (int i = count - 18; i >= 1; i -= 6) {
					// 枠を超えていないか
					if (i < 1) {
						break;
					}
					if (CheckComboColor (pazzles [count].Color, pazzles [i].Color) == true && pazzles [i].Chain == false) {
						if (pazzles [i].Chain == false) {
							SetChain (i);
							combo_count = CompareHorizontal (i, combo_count, true);
							combo_count = CompareHorizontalCross (i, combo_count, true);
							combo_hit = true;
						}
					} else {
						break;
					}
				}

				if (combo_hit == true && chain == false) {
					HitCombo (count, pazzles [count].Color);
				}

				if (chain == true) {
					return combo_count;
				}
				return combo_count + 1;
			}
		}

		return combo_count;
	}


	void SetChain (int chain) {
		pazzles [chain].Chain = true;
	}

	bool CheckComboColor (int color_1, int color_2) {
		if (color_1 == color_2) {
			return true;
		} else {
			return false;
		}
	}

	void HitCombo (int count, int color) {
		// Incremented once per group. Single digits are padded with a space, giving "combo 3" and
		// later "combo12". bm.ChainColor receives the group's colour and the running count.
		hit_combo_count += 1;

		string s = "combo";
		if (hit_combo_count < 10) {
			s += " ";
		}
		s += hit_combo_count;
		combo_label.text = s;

		bm.ChainColor (color, hit_combo_count);
	}

	// 唯一のインスタンスを返す静的メソッド
	public static PazzeleManager Instance
	{
		get
		{
			// Caches the first PazzeleManager found in the scene. If none exists, it logs an
			// error, returns null and searches again on the next access.
			if (instance == null)
			{
				// インスタンスを探す
				instance = (PazzeleManager)FindObjectOfType (typeof(PazzeleManager));

				if (instance == null)
				{
					Debug.LogError ("PazzeleManager Instance Error");
				}
			}

			return instance;
		}
	}

	// 動かしている行の情報
	public int GetMovePazzleId() {
		return move_pazzle_id;
	}
	public int GetMovePositionNo() {
		return move_position_no;
	}
	public void SetMovePositionNo(int set_move_position_no) {
		move_position_no = set_move_position_no;
	}

	// カメラを返してもらう
	public Camera GetCamera () {
		return ngui_camera;
	}

	// 座標のドロップを入れ替え
	public void ChangePosition(int position_1, int position_2) {
		// Swaps only the Pazzle references in the array; the block objects are not moved here.
		Pazzle change_pazzle = pazzles [position_1];
		pazzles [position_1] = pazzles [position_2];
		pazzles [position_2] = change_pazzle;
	}

	public bool CanMovePazzle () {
		// Movement needs both the BattleManager and this board to allow it.
		if (bm.CanMovePazzle () == false) {
			return false;
		}

		return can_move_pazzle;
	}

	public bool MouseUp () {
		return mouse_up;
	}

	public void MoveDrop () {
		bm.ResetText ();
	}

	public void EndEnemyAction () {
		// Reopens input after the enemy acts; resetting mouse_up lets the next press start a drag.
		can_move_pazzle = true;
		mouse_up = true;
	}

	public void ShowText(string set_text) {
		text_panel.SetActive (true);
		text_label.text = set_text;
	}

	public void SelectTextCloseSprite () {
		SoundManager.Instance.PlaySE (SoundManager.SE.TAP);
		text_panel.SetActive (false);
	}

}
