/*
 * Wraps Unity PlayerPrefs in static load and save pairs for persistent game state: progress flags,
 * gold, battle results, placed units and party slots, gacha count, settings, records and user
 * identity. Each pair shares one key. Fixed keys are string constants, while battles, units and
 * parties build keys from their ids, such as "unit:12". Loading a key that was never written
 * returns PlayerPrefs' default of 0 or an empty string, so 0 means not set. The BGM and SE setters
 * also push a volume to SoundManager, CheckFps applies the frame-rate flag, and SaveUserName can
 * forward the player to DataBaseManager.
 */
using UnityEngine;
using System.Text;

public class SaveManager : MonoBehaviour {
	// 永続化する定数
	private const string const_start_game  = "start_game";  // 最初のゲーム起動
	private const string const_gold        = "gold";        // 所持金
	private const string const_shadow_buy_num = "shadow_buy_num"; // 道具庫で購入したアイテム数
	
	// 戦闘ステータス
	private const string const_battle_id = "battle_id";

	// 配置したユニット情報
	private const string const_total_unit_id = "total_unit_id";
	private const string const_unit          = "unit";
	private const string const_party         = "party";
	
	// ガチャ回数
	private const string const_rare_7 = "rare_7";

	// チュートリアルスキップ
	private const string const_tutorial_clear = "tutorial_clear";
	
	// 環境設定情報
	private const string const_bgm       = "bgm"; 
	private const string const_se        = "se";
	private const string const_recording = "recording";
	private const string const_honobono  = "honobono";
	private const string const_effect    = "effect";
	private const string const_capture   = "capture";
	private const string const_30_fps    = "30_fps";
	
	// 最大コンボ数、最大入手ダメージ
	private const string const_max_combo  = "max_combo";
	private const string const_max_damege = "max_damege";
	
	// ユーザ情報
	private const string const_user_name = "user_name";
	private const string const_user_id   = "user_id";
	private const string const_login_day = "login_day";
	
	
    /*
       ゲーム開始判定
   */
	public static int LoadStartGame()
	{
		// Returns 0 until SaveStartGame has run, which tells a first launch apart from later ones.
		return PlayerPrefs.GetInt(const_start_game);
	}
	
    /*
       ゲーム開始判定
   */
	public static void SaveStartGame(int start_game=1)
	{
		PlayerPrefs.SetInt(const_start_game, start_game);
	}

    /*
       所持金取得
   */
	public static int LoadGold()
	{
		return PlayerPrefs.GetInt(const_gold);
	}

   /*
       所持金保存
   */
	public static void SaveGold(int gold)
	{
		PlayerPrefs.SetInt(const_gold, gold);
	}
		
	 /*
		道具屋購入情報
	*/
	public static int LoadShadowBuyNum()
	{
		return PlayerPrefs.GetInt(const_shadow_buy_num);
	}

   /*
    道具屋購入情報保存
	*/
	public static void ShadowBuyNum(int shadow_buy_num)
	{
		// Setter paired with LoadShadowBuyNum for the shop purchase count.
		PlayerPrefs.SetInt(const_shadow_buy_num, shadow_buy_num);
	}
	

	/*
	 戦闘情報取得
	 */
	public static int LoadBattleData(int battle_id)
	{
		// Per-battle keys join the prefix and the id, so battle 5 reads "battle_id:5"; a battle
		// that was never saved yields 0.
		return PlayerPrefs.GetInt("battle_id:" + battle_id);
	}

	/*
	 戦闘情報保存
	 */
	public static void SaveBattleData(int battle_id, int status)
	{
		PlayerPrefs.SetInt("battle_id:" + battle_id, status);
	}

	/*
	 総配置ユニット数ID取得
	 */
	public static int LoadTotalUnitId()
	{
		return PlayerPrefs.GetInt(const_total_unit_id);
	}

	/*
	 総配置ユニット数ID保存
	 */
	public static void SaveTotalUnitId(int total_unit_id)
	{
		PlayerPrefs.SetInt(const_total_unit_id, total_unit_id);
	}

	/*
	 ユニット情報取得
	 */
	public static int LoadUnit(int total_unit_id)
	{
		// Slot keys are "unit:" plus the slot number, and the stored value is the unit id written
		// by saveUnit.
		return PlayerPrefs.GetInt("unit:" + total_unit_id);
	}

	/*
	 ユニット保存
	 */
	public static void saveUnit(int unit_id, int total_unit_id)
	{
		// Mind the argument order: unit_id is the stored value and total_unit_id picks the key.
		PlayerPrefs.SetInt("unit:" + total_unit_id, unit_id);
	}

	/*
	 ユニット削除
	 */
	public static void deleteUnit(int total_unit_id)
	{
		// Clearing writes 0 instead of removing the key, so a cleared slot and a never-used slot
		// both load as 0.
		PlayerPrefs.SetInt("unit:" + total_unit_id, 0);
	}

	/*
	 パーティ情報取得
	 */
	public static int LoadParty(int party_id, int party_num)
	{
		// Each party slot key holds the total_unit_id of the unit placed there; party 2, position
		// 3 reads "party:2:3".
		return PlayerPrefs.GetInt("party:" + party_id + ":" + party_num);
	}

	/*
	 パーティ情報保存
	 */
	public static void saveParty(int party_id, int party_num, int total_unit_id)
	{
		PlayerPrefs.SetInt("party:" + party_id + ":" + party_num, total_unit_id);
	}

	/*
	 7レアガチャ回数取得
	 */
	public static int LoadRare7()
	{
		return PlayerPrefs.GetInt(const_rare_7);
	}
	
	/*
	 7レアガチャ回数保存
	 */
	public static void SaveRare7(int rare_7)
	{
		PlayerPrefs.SetInt(const_rare_7, rare_7);
	}

	/*
	 チュートリアラルクリアして戦闘速度UP
	 */
	public static int LoadClearTutorial()
	{
		return PlayerPrefs.GetInt(const_tutorial_clear);
	}
	public static void SaveClearTutorial(int tutorial)
	{
		PlayerPrefs.SetInt(const_tutorial_clear, tutorial);
	}


	/*
	 BGM設定取得
	 */
	public static int LoadBgm()
	{
		return PlayerPrefs.GetInt(const_bgm);
	}
	
	/*
	 BGM設定保存
	 */	
	public static void SaveBgm(int bgm)
	{
		PlayerPrefs.SetInt(const_bgm, bgm);
		// A stored 1 becomes volume 0.8; any other value is used as the volume itself, so 0
		// silences BGM.
		if(bgm == 1)
		{
			SoundManager.Instance.volume.BGM = 0.8f;
		} else {
			SoundManager.Instance.volume.BGM = bgm;
		}
	}

	/*
	 SE設定取得
	 */
	public static int LoadSe()
	{
		return PlayerPrefs.GetInt(const_se);
	}

	/*
	 SE設定保存
	 */
	public static void SaveSe(int se)
	{
		PlayerPrefs.SetInt(const_se, se);
		// SE is either on or off: 0 mutes it and any other value sets volume 0.7.
		if(se == 0)
		{
			SoundManager.Instance.volume.SE = 0.0f;
		} else {
			SoundManager.Instance.volume.SE = 0.7f;
		}
	}
	
	/*
	 ボイス設定取得
	 */
	public static int LoadRecording()
	{
		return PlayerPrefs.GetInt(const_recording);
	}
	
	/*
	 ボイス設定保存
	 */
	public static void SaveRecording(int recording)
	{
		PlayerPrefs.SetInt(const_recording, recording);
	}

	/*
	 ほのぼの設定取得
	 */
	public static int LoadHonobono()
	{
		return PlayerPrefs.GetInt(const_honobono);
	}

	/*
	 ほのぼの設定保存
	 */
	public static void SaveHonobono(int honobono)
	{
		PlayerPrefs.SetInt(const_honobono, honobono);
	}

	/*
	 ビーム演出設定取得
	 */
	public static int LoadEffect()
	{
		return PlayerPrefs.GetInt(const_effect);
	}

    /*
     ビーム演出設定保存
    */
	public static void SaveEffect(int effect)
	{
		PlayerPrefs.SetInt(const_effect, effect);
	}

	/*
	 画面横演出設定取得
	 */
	public static int LoadCapture()
	{
		return PlayerPrefs.GetInt(const_capture);
	}
	
	/*
	 画面横演出設定保存
	 */
	public static void SaveCapture(int capture)
	{
		PlayerPrefs.SetInt(const_capture, capture);
	}

	/*
	 FPS設定
	 */
	public static int Load30Fps()
	{
		return PlayerPrefs.GetInt(const_30_fps);
	}

	public static void Save30Fps(int fps)
	{
		PlayerPrefs.SetInt(const_30_fps, fps);
	}
	
	// FPSチェック
	public static void CheckFps()
	{
		// The rate stays 60 unless the saved flag is exactly 1; a missing key loads 0, which also
		// keeps 60.
		int fps = 60;
		if(Load30Fps() == 1){ fps = 30; }
		
		Application.targetFrameRate = fps;
	}
	
	/*
	 マックスコンボ数を取得
	 */
	public static int LoadMaxCombo()
	{
		return PlayerPrefs.GetInt(const_max_combo);
	}

	/*
     マックスコンボ数を保存
    */
	public static void SaveMaxCombo(int max_combo)
	{
		PlayerPrefs.SetInt(const_max_combo, max_combo);
	}
	
	/*
     最大ダメージ数を取得
     */
	public static int LoadMaxDamege()
	{
		return PlayerPrefs.GetInt(const_max_damege);
	}
	
	/*
     最大ダメージ数を保存
     */
	public static void SaveMaxDamege(int max_damege)
	{
		PlayerPrefs.SetInt(const_max_damege, max_damege);
	}

    /*
     * ユーザ名取得
	 */
	public static string LoadUserName()
	{
		return PlayerPrefs.GetString(const_user_name);
	}
	
   /*
	 ユーザ名保存
	 */
	public static void SaveUserName(string user_name, bool save_db = false)
	{
		// An empty name returns before anything is written, so both the stored name and the
		// database call are skipped.
		if(user_name == string.Empty){ return; }
		
		PlayerPrefs.SetString(const_user_name, user_name);
		
		// The name is written to PlayerPrefs before SavePlayer is called.
		if(save_db){
			DataBaseManager.Instance.SavePlayer();
		}
	}

	/*
     ユーザID取得
	 */
	public static string LoadUserId()
	{
		return PlayerPrefs.GetString(const_user_id);
	}
	
   /*
	 ユーザID保存
	 */
	public static void SaveUserId(string user_id)
	{
		PlayerPrefs.SetString(const_user_id, user_id);

	}
	public static void InitUserId()
	{
		// Six random characters followed by a literal "9" give a seven-character id.
		SaveUserId(GeneratePassword(6)+"9");
	}
    /*
     * パスワード生成
	 */
	public static string GeneratePassword(int length)
	{
		// 0-9 と英小文字の一部から任意の文字をランダムで返却する

		// テンプレート
		string passwordChars = "0123456789" + "acefghijklmnorstuvwxyz";

		// 生成した文字列を格納するStringBuilder
		StringBuilder builder = new StringBuilder(length);

		// Random.Range with int arguments excludes the upper bound, so each index runs from 0 to
		// 31; a length of 0 or less returns an empty string.
		for (int i = 0; i < length; i++)
		{
			// テンプレートの文字数未満の数値を生成する
			int index = UnityEngine.Random.Range(0, passwordChars.Length);
			// 1文字ずつ追加していく
			char c = passwordChars[index];
			builder.Append(c);
		}
			
		return builder.ToString();
	}
	
	
    /*
     * ログイン
	 */
	public static string LoadLoginDay()
	{
		// Returns an empty string when no login day has been saved.
		return PlayerPrefs.GetString(const_login_day);
	}
	
    /*
     * ログイン保存
	 */
	public static void SaveLoginDay(string login_day)
	{
		PlayerPrefs.SetString(const_login_day, login_day);
	}
}
