/*
 * Holds game-wide constants (party, mana, board and id-range limits) and static helpers shared by
 * every caller. The helpers log the size of the class id ranges, decide whether recording must be
 * locked, build a zero-padded local timestamp, and fade NGUI sprites in or out through iTween.
 */
using UnityEngine;
using System;


public class C : MonoBehaviour {

	//メンバー上限
	public const int member_max = 6;
	// MPの上限
	public const int mana_max = 99;

	// ブロックの数
	public const int block_max = 30;
	// ブロックの幅最大
	public const int block_width_max = 6;
	// ブロックの高さ最大
	public const int block_height_max = 5;

	// クラス判定
	public const int rare_1_min = 1;
	public const int rare_1_max = 70;
	public const int rare_2_min = 101;
	public const int rare_2_max = 122;
	public const int rare_3_min = 151;
	public const int rare_3_max = 161;
	public const int rare_4_min = 201;
	public const int rare_4_max = 211;
	public const int rare_5_min = 251;
	public const int rare_5_max = 259;
	public const int rare_6_min = 301;
	public const int rare_6_max = 308;
	public const int rare_7_min = 331;
	public const int rare_7_max = 362;

	// バトル上限数
	public const int battle_max = 39;
	public const int dangeon_battle_max = 8;

	// チュートリアルダンジョン
	public const int tutorial_dangeon_min = 1;
	public const int tutorial_dangeon_max = 4;
	// トレーニングダンジョン
	public const int training_dangeon_min = 27;
	public const int training_dangeon_max = 28;
	// 無償ダンジョン
	public const int dangeon_muken = 39;

	// Android用プラグイン
	public static AndroidJavaClass unityPlayer;
	public static AndroidJavaObject activity;
	public static AndroidJavaObject plugin;

	/// <summary>
	/// Defaults to false; while it is false, CheckEveryPlay returns false without querying
	/// Everyplay at all.
	/// </summary>
	public static bool ready_for_recording;

	// アニメーションで表示・非表示に用いる
	public static UISprite change_alpha_object_sprite;

	// アニメーションの遷移時間
	public static float transition_time = 0.4f;

	// クライアントのバージョン
	public static string version = "1.10";

	public static int last_total_unit_id = 1;
	public static int last_total_unit_status_id = 1;

	public static int select_base_dangeon_type = 1;

	//unitの数
	public static void MuthUnitNum() {
		// Each literal equals max − min + 1 of its range, e.g. rare2 is 122 − 101 + 1 = 22 and
		// rare7 is 362 − 331 + 1 = 32. rare1 uses rare_1_max directly, which matches its width
		// only because rare_1_min is 1. Changing a range constant does not update these literals.
		int rare1 = rare_1_max;
		int rare2 = 22;
		int rare3 = 11;
		int rare4 = 11;
		int rare5 = 9;
		int rare6 = 8;
		int rare7 = 32;

		Debug.Log ("rare1:" + rare1);
		Debug.Log ("rare2:" + rare2);
		Debug.Log ("rare3:" + rare3);
		Debug.Log ("rare4:" + rare4);
		Debug.Log ("rare5:" + rare5);
		Debug.Log ("rare6:" + rare6);
		Debug.Log ("rare7:" + rare7);
		// The logged total is 70 + 22 + 11 + 11 + 9 + 8 + 32 = 163.
		int num = rare1 + rare2 + rare3 + rare4 + rare5 + rare6 + rare7;
		Debug.Log ("MuthUnitNum:" + num);
	}

	// 録画できない環境かチェック
	public static bool CheckEveryPlay () {
		if (ready_for_recording == false) {
			return false;
		}

		// The result is true only when the device is unsupported, or is supported but cannot
		// record.
		bool change_button_lock = false;
		// 録画できるデバイスで実行されているかどうかを最初に確認
		if (!Everyplay.IsSupported ()) {
			Debug.Log ("not IsSupported");
			change_button_lock = true;
		} else if (!Everyplay.IsRecordingSupported ()) {
			Debug.Log ("not IsRecordingSupported");
			change_button_lock = true;
		}
		return change_button_lock;
	}

	public static string GetGameTime () {
		string year = System.DateTime.Now.Year.ToString();
		string month = System.DateTime.Now.Month.ToString();
		string day = System.DateTime.Now.Day.ToString();
		string hour = System.DateTime.Now.Hour.ToString();
		string minute = System.DateTime.Now.Minute.ToString();

		// Each field except the year is left-padded to two digits, so month 3 becomes "03". The
		// result reads year/MM/dd/HH:mm, with a slash before the hour.
		if (month.Length < 2) {
			month = "0" + month;
		}
		if (day.Length < 2) {
			day = "0" + day;
		}
		if (hour.Length < 2) {
			hour = "0" + hour;
		}
		if (minute.Length < 2) {
			minute = "0" + minute;
		}

		return year + "/" + month + "/" + day + "/" + hour + ":" + minute;
	}

	// ここから動きの演出


	// フワッと表示
	public static void AlphaShow (GameObject change_game_object) {
		// Every fade call overwrites this static field, so it holds only the most recent target.
		// iTween tweens from 0 to 1 over 0.25 s and sends each value to a method named SetAlpha on
		// the target object.
		change_alpha_object_sprite = change_game_object.GetComponent<UISprite> ();
		iTween.ValueTo (change_game_object, iTween.Hash ("from", 0f, "to", 1f, "time", 0.25f, "onupdate", "SetAlpha"));
	}

	// フワッと非表示
	public static void AlpheHide (GameObject change_game_object) {
		change_alpha_object_sprite = change_game_object.GetComponent<UISprite> ();
		// Mirrors AlphaShow, going from 1 to 0 over 0.35 s.
		iTween.ValueTo (change_game_object, iTween.Hash ("from", 1f, "to", 0f, "time", 0.35f, "onupdate", "SetAlpha"));
	}

	// フルスクリーンを解除して始める
	public static void ConstStart() {
		Screen.fullScreen = false;
	}

}
