/*
 * Records game statistics to the NCMB cloud data store and reads rankings and unit ratings back
 * from it, reached through the scene-wide Instance. Most save methods query a class for a row
 * keyed by an id, then inside the FindAsync callback either create that row with starting counts
 * or increment the row found. Loads are asynchronous too: LoadDangeonRanking and GetEvaluationDate
 * reset shared fields and return at once. Callers then poll CheckRankingFetch or
 * CheckEvaluationFetch until the callback has filled those fields, and only then read
 * GetDangeonRanking, GetDangeonRankingUnitId, GetStar or GetOldEvaluation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using NCMB; //NCMBの機能を使用するため

public class DataBaseManager : MonoBehaviour
{
	/// <summary>
	/// Each sampled SaveUseUnit call adds this much, so a stored count is 100 times the number of
	/// calls that passed the sampling.
	/// </summary>
	private const int save_use_unit_rate = 100; //100倍で保存
	private const int save_dangeo_clear_check_rate = 100;
	/// <summary>
	/// Each sampled dungeon result raises the matching counter by 1000.
	/// </summary>
	private const int save_dangeo_clear_rate = 1000; //1000倍で保存
	/// <summary>
	/// Caps ranking queries at 30 rows; the arrays below are sized query_max+1 so ranks index 1 to
	/// 30 directly and index 0 stays unused.
	/// </summary>
	private const int query_max = 30; //ランキング最大値

	protected static DataBaseManager instance;

	private static Entity_UnitDataScript unit_data;
	private static Entity_UnitDataScript.Sheet member_data_param;
	
	/// <summary>
	/// Indexed [type, rank]; LoadDangeonRanking fills one type row at a time and sets ranks with no
	/// data to a placeholder text.
	/// </summary>
	private string[,] rankind_text = new string[3,query_max+1];
	// [type,ranking]
	// type = 0 : なし
	// type = 1 : カード耗
	// type = 2 : ターン数
	// ranking 最大30位表示
	private int[,] unit_1_id = new int[3,query_max+1];
	private int[,] unit_2_id = new int[3,query_max+1];
	private int[,] unit_3_id = new int[3,query_max+1];
	private int[,] unit_4_id = new int[3,query_max+1];
	private int[,] unit_5_id = new int[3,query_max+1];
	private int[,] unit_6_id = new int[3,query_max+1];
	
	/// <summary>
	/// Counts completed ranking callbacks; each LoadDangeonRanking call resets it to 0, and
	/// CheckRankingFetch needs 2.
	/// </summary>
	private int ranking_fetch = 0;
	
	//リアクション関連
	private bool evaluation_fetch = false;
	/// <summary>
	/// Has no initializer, so it is null until GetEvaluationDate has run once; GetEvaluationDate's
	/// callback fills it and GetOldEvaluation iterates it.
	/// </summary>
	private ArrayList evaluation_list;
	/// <summary>
	/// The rounded average that CheckEvaluationFetch works out from evaluation_list.
	/// </summary>
	private int get_star = 0;
	
	/// <summary>
	/// GetEvaluationDate clears entries 1 to 4, and GetEvaluation returns this same array object.
	/// </summary>
	private Evaluation[] get_evaluation = new Evaluation[5];
	
	public DataBaseManager () {}

	/// <summary>
	/// Finds the component in the scene on first use and caches it; if none exists it logs an error
	/// and returns null, and the search repeats on the next access.
	/// </summary>
	public static DataBaseManager Instance {
		get {
			if (instance == null) {
				instance = (DataBaseManager)FindObjectOfType(typeof(DataBaseManager));	

				if (instance == null) {
					Debug.LogError("DataBaseManager Instance Error");
				}
			}
			
			return instance;
		}
	}
	
	//保存
	public void TestSave()
	{
		//新規オブジェクト
		NCMBObject testClass = new NCMBObject("TestClass");

		//データストアに保存を実行
		testClass["message"] = "TestSave";
		// The save result is not checked.
		testClass.SaveAsync();
	}
	
	/// <summary>
	/// Keeps one row per unit_id in tutorial_clear_bonus, created with count 1 and a display label
	/// and raised by 1 on each later call. A query error records nothing for that call.
	/// </summary>
	public void SaveTutorialClearBonus(int unit_id)
	{
		string class_name = "tutorial_clear_bonus";
		NCMBQuery<NCMBObject> query = new NCMBQuery<NCMBObject>(class_name);
		query.WhereEqualTo ("unit_id", unit_id);
		
		query.FindAsync ((List<NCMBObject> objList ,NCMBException e) => {
			if (e == null) {
				if(objList.Count == 0)
				{
					NCMBObject game = new NCMBObject(class_name);
					game["unit_id"] = unit_id;
					game["count"] = 1;
					// Ids 151 to 156 and 158 get their own label; any other id, 157 included,
					// keeps this default.
					string name = "其他";
					if(unit_id == 151)
					{
						name = "灵梦";
					}
					else if(unit_id == 152)
					{
						name = "魔理沙";
					}
					else if(unit_id == 153)
					{
						name = "妖梦";
					}
					else if(unit_id == 154)
					{
						name = "幽幽子";
					}
					else if(unit_id == 155)
					{
						name = "蓝";
					}
					else if(unit_id == 156)
					{
						name = "紫";
					}
					else if(unit_id == 158)
					{
						name = "早苗";
					}
					
					game["message"] = name;
					game.SaveAsync();

				}
				else
				{
					// When several rows share the unit_id, only the first one returned is updated.
					objList[0].Increment("count");
					objList[0].SaveAsync();
				}
			}
		});
	}

	//使ているユニットの保存
	public void SaveUseUnit(int unit_id)
	{
		// Random.Range with ints excludes the upper bound, so it yields 0 to 100; only the value
		// 0, about one call in 101, continues to the save.
		if(Random.Range(0,101) > 0)
		{
			return;
		}

		// The unit sheet is loaded once and kept in static fields; its list is indexed directly by
		// unit_id to get the label.
		if(unit_data == null)
		{
			unit_data = Resources.Load ("Xls/unit_data") as Entity_UnitDataScript;
			member_data_param = unit_data.sheets [0];
		}
		
		string class_name = "use_unit";
		NCMBQuery<NCMBObject> query = new NCMBQuery<NCMBObject>(class_name);
		query.WhereEqualTo ("unit_id", unit_id);
		
		query.FindAsync ((List<NCMBObject> objList ,NCMBException e) => {
			if (e == null) {
				if(objList.Count == 0)
				{
					NCMBObject game = new NCMBObject(class_name);
					game["unit_id"] = unit_id;
					// A new row starts at 100, the same weight that each later sampled call adds.
					game["count"] = save_use_unit_rate;
					game["message"] = member_data_param.list[unit_id].name;
					game.SaveAsync();
				}
				else
				{
					objList[0].Increment("count",save_use_unit_rate);
					objList[0].SaveAsync();
				}
			}
		});
	}
	
	//クエスト成功保存
	public void SaveDangeonResult(int dangeon_id, int success)
	{
		// Uses the same 1-in-101 sampling as SaveUseUnit.
		if(Random.Range(0,101) > 0)
		{
			return;
		}

		string class_name = "dangeon_result";
		NCMBQuery<NCMBObject> query = new NCMBQuery<NCMBObject>(class_name);
		query.WhereEqualTo ("dangeon_id", dangeon_id);
		
		query.FindAsync ((List<NCMBObject> objList ,NCMBException e) => {
			if (e == null) {
				if(objList.Count == 0)
				{
					NCMBObject game = new NCMBObject(class_name);
					game["dangeon_id"] = dangeon_id;
					
					int success_count=0;
					int failed_count=0;
					int givup_count=0;
					int reasonable_success_count=0;
					int reasonable_failed_count=0;
					int reasonable_givup_count=0;
					
					// Values 1 to 5 map to the first five counters; any other value, 0 and 6
					// included, lands in reasonable_givup_count. Example: success 2 on a new
					// dungeon stores failed_count 1000 and the other five counters as 0.
					if(success == 1)
					{
						success_count = save_dangeo_clear_rate;
					}
					else if(success == 2)
					{
						failed_count = save_dangeo_clear_rate;
					}
					else if(success == 3)
					{
						givup_count = save_dangeo_clear_rate;
						
					}
					else if(success == 4)
					{
						reasonable_success_count = save_dangeo_clear_rate;
					}
					else if(success == 5)
					{
						reasonable_failed_count = save_dangeo_clear_rate;
					}
					else
					{
						reasonable_givup_count = save_dangeo_clear_rate;
					}
					
					
					// All six counters are written, so later Increment calls on this row start
					// from a stored number.
					game["success_count"] = success_count;
					game["failed_count"] = failed_count;
					game["givup_count"] = givup_count;
					game["reasonable_success_count"] = reasonable_success_count;
					game["reasonable_failed_count"] = reasonable_failed_count;
					game["reasonable_givup_count"] = reasonable_givup_count;
					game.SaveAsync();
				}
				else
				{
					// Applies the same mapping from success to counter, this time to the existing
					// row.
					if(success == 1)
					{
						objList[0].Increment("success_count",save_dangeo_clear_rate);
					}
					else if(success == 2)
					{
						objList[0].Increment("failed_count",save_dangeo_clear_rate);
					}
					else if(success == 3)
					{
						objList[0].Increment("givup_count",save_dangeo_clear_rate);
					}
					else if(success == 4)
					{
						objList[0].Increment("reasonable_success_count",save_dangeo_clear_rate);
					}
					else if(success == 5)
					{
						objList[0].Increment("reasonable_failed_count",save_dangeo_clear_rate);
					}
					else
					{
						objList[0].Increment("reasonable_givup_count",save_dangeo_clear_rate);
					}
					objList[0].SaveAsync();
				}
			}
		});
	}
	
	//ランキング
	public void SaveDangeonRanking(int dangeon_id, int cost, int turn, int unit_1_id, int unit_2_id, int unit_3_id, int unit_4_id, int unit_5_id, int unit_6_id){
		// Each dungeon has its own ranking class named from its id, so dungeon 12 uses
		// dangen_12_ranking. Every call inserts a new row, so one player can appear several times.
		string tableName = "dangen_" + dangeon_id + "_ranking";
		NCMBObject game = new NCMBObject (tableName);
		game.Add("cost", cost);
		game.Add("turn", turn);
		game.Add("name", SaveManager.LoadUserName());
		game.Add("user_id", SaveManager.LoadUserId());
		game.Add("create", C.GetGameTime());
		game.Add("unit_1_id", unit_1_id);
		game.Add("unit_2_id", unit_2_id);
		game.Add("unit_3_id", unit_3_id);
		game.Add("unit_4_id", unit_4_id);
		game.Add("unit_5_id", unit_5_id);
		game.Add("unit_6_id", unit_6_id);
		game.Add("version", C.version);
		game.SaveAsync();
	}
	
	/// <summary>
	/// Refills the display text and team ids for one type row. With muken set it orders by turn
	/// descending; otherwise type 1 orders by cost ascending and type 2 by turn ascending, and any
	/// other type keeps the server's order. type must be 0 to 2 to index the arrays.
	/// </summary>
	public void LoadDangeonRanking(int dangeon_id, int type, bool muken = false)
	{	
		string tableName = "dangen_" + dangeon_id + "_ranking";
		NCMBQuery<NCMBObject> query = new NCMBQuery<NCMBObject>(tableName);
		// Ranks 1 to 30 are reset first, so ranks beyond the returned rows show the placeholder
		// instead of data from an earlier load.
		for(int i = 1; i <= query_max; i++)
		{
			rankind_text[type,i] = "尚无排名";
			unit_1_id[type,i] = 0;
			unit_2_id[type,i] = 0;
			unit_3_id[type,i] = 0;
			unit_4_id[type,i] = 0;
			unit_5_id[type,i] = 0;
			unit_6_id[type,i] = 0;
		}
		
		// Because of this reset, CheckRankingFetch counts only the callbacks that arrive after the
		// latest call. Issuing loads for types 1 and 2 back to back makes it true once both have
		// answered.
		ranking_fetch = 0;
		string user_id = SaveManager.LoadUserId();
		
		if(muken)
		{
			query.OrderByDescending("turn");
		}
		else
		{
			if(type == 1)
			{
				query.OrderByAscending("cost");
			}else if(type == 2){
				query.OrderByAscending("turn");
			}
		}
		
		query.Limit = query_max;
		// Rows with this fixed user_id are left out of every ranking.
		query.WhereNotEqualTo("user_id", "user0000x");
		
		// A failed load counts too, with its rows left empty, so CheckRankingFetch still turns true.
		query.FindAsync ((List<NCMBObject> objList ,NCMBException e) => {
			if (e != null) {
				ranking_fetch++;
			}else{
				if(objList.Count > 0)
				{
					// Limit keeps objList at 30 rows or fewer, so ranking stays within 1 to 30.
					int ranking = 1;
					foreach (NCMBObject obj in objList){
						string text = string.Empty;
						string name = System.Convert.ToString(obj ["name"]);
						string data = string.Empty;
						
						// With muken set, only type 1 shows a battle count and other types show
						// just name and time. Without muken, type 1 shows the total cost and type
						// 2 the turn count.
						if(muken)
						{
							if(type == 1)
							{
								data = "战斗数:" + System.Convert.ToString(obj ["turn"]);
							}
						}
						else
						{
							if(type == 1)
							{
								data = "总卡耗:" + System.Convert.ToString(obj ["cost"]);
							}
							if(type == 2)
							{
								data = System.Convert.ToString(obj ["turn"]) + "回合";
							}
						}
						string create = System.Convert.ToString(obj ["create"]);
						string qiery_user_id = System.Convert.ToString(obj ["user_id"]);
						// The player's own rows are wrapped in a color tag and marked as theirs;
						// [-] at the end of the second line closes the tag.
						if(user_id == qiery_user_id)
						{
							text = text + "[CC1111]" +ranking + "名" + data + " 名字:" + name + "\n";
							text = text + create + " 你的记录![-]";
							
						}else{
							text = text + ranking + "名" + data + " 名字:" + name + "\n";
							text = text + create;
						}
						rankind_text[type,ranking] = text;
						unit_1_id[type,ranking] = System.Convert.ToInt16(obj ["unit_1_id"]);
						unit_2_id[type,ranking] = System.Convert.ToInt16(obj ["unit_2_id"]);
						unit_3_id[type,ranking] = System.Convert.ToInt16(obj ["unit_3_id"]);
						unit_4_id[type,ranking] = System.Convert.ToInt16(obj ["unit_4_id"]);
						unit_5_id[type,ranking] = System.Convert.ToInt16(obj ["unit_5_id"]);
						unit_6_id[type,ranking] = System.Convert.ToInt16(obj ["unit_6_id"]);
						ranking++;
					}
				}
				// Incremented once per load, even with zero rows.
				ranking_fetch++;
			}
		});
	}
	
	/// <summary>
	/// Returns the text that LoadDangeonRanking stored; number runs 1 to 30, and a slot is null
	/// before any load of that type.
	/// </summary>
	public string GetDangeonRanking(int type ,int number)
	{
		return rankind_text[type,number];
	}
	
	
	/// <summary>
	/// unit_id here is the team slot 1 to 6, not a unit id; any other value returns 0, and so do
	/// empty ranks.
	/// </summary>
	public int GetDangeonRankingUnitId(int type, int ranking ,int unit_id)
	{
		int get_id = 0;
		if(unit_id == 1)
		{
			get_id = unit_1_id[type,ranking];
		}
		if(unit_id == 2)
		{
			get_id = unit_2_id[type,ranking];
		}
		if(unit_id == 3)
		{
			get_id = unit_3_id[type,ranking];
		}
		if(unit_id == 4)
		{
			get_id = unit_4_id[type,ranking];
		}
		if(unit_id == 5)
		{
			get_id = unit_5_id[type,ranking];
		}
		if(unit_id == 6)
		{
			get_id = unit_6_id[type,ranking];
		}
		return get_id;
	}

	
	/// <summary>
	/// Turns true after two callbacks whatever their results, so a single load alone never makes it
	/// true.
	/// </summary>
	public bool CheckRankingFetch()
	{
		return ranking_fetch >= 2;
	}

	//データベースを作成する　レコードゼロを入れるだけ
	public void CreateDangeonRanking(){
		Debug.Log("CreateDangeonRanking");
		// Inserts one zeroed row into each ranking class for dungeons 36 to 39.
		for(int i = 36; i <= 39; i++)
		{
			if(i == 27 || i == 28){
				continue;
			}
			
			string tableName = "dangen_" + i + "_ranking";
			NCMBObject game = new NCMBObject (tableName);
			game.Add("cost", 0);
			game.Add("turn", 0);
			game.Add("name", string.Empty);
			game.Add("user_id", string.Empty);
			game.Add("create", string.Empty);
			game.Add("unit_1_id", 0);
			game.Add("unit_2_id", 0);
			game.Add("unit_3_id", 0);
			game.Add("unit_4_id", 0);
			game.Add("unit_5_id", 0);
			game.Add("unit_6_id", 0);
			game.Add("version", 0);
			game.SaveAsync();
		}
	}

	//プレイヤー名称保存
	public void SavePlayer(){
		//名前,OS,デバイスを保存する
		string class_name = "player";
		// Keeps one row per user_id. A new player gets name, OS, device model and creation time,
		// while an existing row only has its name replaced.
		NCMBQuery<NCMBObject> query = new NCMBQuery<NCMBObject>(class_name);
		
		string user_id = SaveManager.LoadUserId();
		query.WhereEqualTo("user_id", user_id);
		query.Limit = 1;
		
		query.FindAsync ((List<NCMBObject> objList ,NCMBException e) => {
			if (e == null) {
				if(objList.Count == 0)
				{
					NCMBObject game = new NCMBObject(class_name);
					game.Add("name", SaveManager.LoadUserName());
					game.Add("user_id", user_id);
					game.Add("os", SystemInfo.operatingSystem);
					game.Add("device", SystemInfo.deviceModel);
					game.Add("create", C.GetGameTime());
					game.SaveAsync();
				}
				else
				{
					objList[0]["name"] = SaveManager.LoadUserName();
					objList[0].SaveAsync();
					//既に入ってた
				}
			}
		});
	}
	
	//リアクション関連
	public void GetEvaluationDate(int unit_id){
		// Starts an asynchronous fetch of up to 300 ratings for the unit. The shared fields are
		// reset before FindAsync, so polling sees false and an empty list until the callback runs.
		Debug.Log("GetEvaluationDate:"+unit_id);
		string tableName = "unit_evaluation";
		NCMBQuery<NCMBObject> query = new NCMBQuery<NCMBObject>(tableName);
		
		evaluation_fetch = false;
		query.Limit = 300;
		query.WhereEqualTo("unit_id", unit_id);
		evaluation_list = new ArrayList();
		// Index 0 of get_evaluation is not cleared here.
		get_evaluation[1] = null;
		get_evaluation[2] = null;
		get_evaluation[3] = null;
		get_evaluation[4] = null;
		
		get_star = 0;
		
		query.FindAsync ((List<NCMBObject> objList ,NCMBException e) => {
			if (e != null) {
				evaluation_fetch = true;
			}else{
				if(objList.Count > 0)
				{
					
					foreach (NCMBObject obj in objList){
						
						Evaluation evaluation = new Evaluation();
						int star = System.Convert.ToInt16(obj ["star"]);
						evaluation.star = star;
						evaluation.user_id = System.Convert.ToString(obj ["user_id"]);
						evaluation_list.Add(evaluation);
						// star and user_id are copied, so GetOldEvaluation can find the player's own rating.
					}
				}
				evaluation_fetch = true;
			}
		});
	}
	
	/// <summary>
	/// When true, converts the fetched stars into an average clamped to 1 to 5.
	/// </summary>
	public bool CheckEvaluationFetch()
	{
		if(evaluation_fetch)
		{
			// An empty list raises count to 1 so the division is by 1; the average is then 0 and
			// the result is 1.
			int count = evaluation_list.Count;
			if(count < 1)
			{
				count = 1;
			}
			// The average comes from the fetched list, so a second call gives the same stars.
			float star_avarage = 0;
			foreach(Evaluation evaluation in evaluation_list)
			{
				star_avarage += evaluation.star;
			}
			star_avarage /= count;
			
			// Averages below 1.7 become 1 and those above 4.3 become 5; in between,
			// Mathf.RoundToInt rounds halves to even. Example: stars 4, 5, 5 average 4.67 and give
			// 5, while stars 2 and 3 average 2.5 and give 2.
			if(star_avarage < 1.7f)
			{
				get_star = 1;
			}
			else if(star_avarage > 4.3f)
			{
				get_star = 5;
			}
			else
			{
				get_star = Mathf.RoundToInt(star_avarage);
			}
		}
		return evaluation_fetch;
	}

	public Evaluation[] GetEvaluation()
	{
		return get_evaluation;
	}
	
	public int GetStar()
	{
		return get_star;
	}
	
	/// <summary>
	/// Keeps one rating per user and unit: an existing row has its text, star and time overwritten,
	/// otherwise a new row is created. evaluation_list is not refreshed, so GetStar and
	/// GetOldEvaluation show the old data until GetEvaluationDate runs again.
	/// </summary>
	public void SaveEvaluation(int unit_id, string about, int star){
		string class_name = "unit_evaluation";
		NCMBQuery<NCMBObject> query = new NCMBQuery<NCMBObject>(class_name);
		
		string user_id = SaveManager.LoadUserId();
		query.WhereEqualTo("user_id", user_id);
		query.WhereEqualTo("unit_id", unit_id);
		query.Limit = 1;
		
		query.FindAsync ((List<NCMBObject> objList ,NCMBException e) => {
			if (e == null) {
				if(objList.Count == 0)
				{
					NCMBObject game = new NCMBObject(class_name);
					game.Add("unit_id", unit_id);
					game.Add("name", SaveManager.LoadUserName());
					game.Add("user_id", user_id);
					game.Add("about", about);
					game.Add("star", star);
					game.Add("create", C.GetGameTime());
					game.SaveAsync();
				}
				else
				{
					//既に入ってた
					objList[0]["unit_id"] = unit_id;
					objList[0]["about"] = about;
					objList[0]["star"] = star;
					objList[0]["create"] = C.GetGameTime();
					objList[0].SaveAsync();
				}
			}
		});
	}
	
	/// <summary>
	/// Returns the first fetched rating whose user_id is the current player's, or null when none
	/// matches; GetEvaluationDate must have created the list first.
	/// </summary>
	public Evaluation GetOldEvaluation()
	{
		Evaluation oldEvaluation = null;
		string my_user_id = SaveManager.LoadUserId();
		foreach(Evaluation evaluation in evaluation_list)
		{
			if(evaluation.user_id == my_user_id)
			{
				oldEvaluation = evaluation;
				break;
			}
		}
		return oldEvaluation;
	}
	
	
	/// <summary>
	/// Inserts a new row on every call, with no lookup for earlier rows.
	/// </summary>
	public void SaveCheatUser(int dangeon_id, int type){
		
		string class_name = "cheat_user";
		NCMBObject game = new NCMBObject(class_name);
		game.Add("name", SaveManager.LoadUserName());
		game.Add("user_id", SaveManager.LoadUserId());
		game.Add("type", type);
		game.Add("dangeon_id", dangeon_id);
		game.Add("create", C.GetGameTime());
		game.Add("version", C.version);
		game.SaveAsync();
	}
	
	
	/// <summary>
	/// Counts per enemy_id with no sampling: a new row starts at 1 and each later call adds 1.
	/// </summary>
	public void SaveMukenResult(int enemy_id)
	{
		string class_name = "muken_result";
		NCMBQuery<NCMBObject> query = new NCMBQuery<NCMBObject>(class_name);
		query.WhereEqualTo ("enemy_id", enemy_id);
		
		query.FindAsync ((List<NCMBObject> objList ,NCMBException e) => {
			if (e == null) {
				if(objList.Count == 0)
				{
					NCMBObject game = new NCMBObject(class_name);
					game["enemy_id"] = enemy_id;
					game["count"] = 1;
					
					game.SaveAsync();
					
				}
				else
				{
					objList[0].Increment("count");
					
					objList[0].SaveAsync();
				}
			}
		});
	}
}
