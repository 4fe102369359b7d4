/*
 * Drives the rating screen for the unit recorded in C.last_total_unit_id. Opening the panel clears
 * the star row, asks DataBaseManager to fetch ratings, then polls every 0.2 seconds through Invoke
 * until the fetch is reported done and draws the returned star count. The write panel preloads the
 * player's previous rating (or 3) and saves the chosen stars for the unit id stored by the last
 * fetch, so the view must be opened before saving. Unit status text is loaded once into static
 * fields shared by every instance.
 */
using UnityEngine;

public class EvaluationManager : MonoBehaviour
{
	[SerializeField]
	private GameObject evaluation_panel;
	[SerializeField]
	private GameObject evaluation_input_panel;
	
	/// <summary>
	/// Six slots with index 0 unused: the star loops run from 1 to star_num, so stars 1 to 5 sit at
	/// indices 1 to 5.
	/// </summary>
	[SerializeField]
	private UISprite[] evaluation_input_star_sprite=new UISprite[6];
	
	[SerializeField]
	private UIButton[] evaluation_input_star_sprite_button=new UIButton[6];
	
	[SerializeField]
	private UISprite[] other_evaluation_start_sprite=new UISprite[6];
	
	[SerializeField]
	private UILabel evaluation_other_label;
	
	[SerializeField]
	private UILabel evaluation_about_label;
	
	private const int star_num=5;
	private const int list_num=4;
	private const int max_start_num=20;
	
	/// <summary>
	/// Static, so the asset is loaded on first open and reused by later instances of this
	/// component.
	/// </summary>
	private static Entity_UnitStatusDataScript unit_status_data;
	
	private static Entity_UnitStatusDataScript.Sheet unit_status_data_param;
	
	/// <summary>
	/// Last star count picked in the input panel; it is what gets saved on close.
	/// </summary>
	private int selected_star_num;
	
	/// <summary>
	/// Set by GetEvaluation; saving uses this id, not a fresh read of C.last_total_unit_id.
	/// </summary>
	private int selected_unit_id;
	
	/****************Helpパネルの「評価」ボタンが押された時の処理*******************/
	public void SelectEvaluationButton(){
		SoundManager.Instance.PlaySE(SoundManager.SE.TAP);
		evaluation_panel.SetActive(true);
		
		// Starts the asynchronous fetch before the text is built; the stars are drawn later by
		// ShowEvaluation.
		GetEvaluation();
		
		if(EvaluationManager.unit_status_data == null){
			// Loaded only once; the first sheet is kept as the lookup table for all later calls.
			EvaluationManager.unit_status_data = Resources.Load ("Xls/unit_status_data") as Entity_UnitStatusDataScript;
			EvaluationManager.unit_status_data_param = EvaluationManager.unit_status_data.sheets[0];
		}
		
		// Rows are looked up by position with C.last_total_unit_status_id as the list index.
		string tmp_sentence = EvaluationManager.unit_status_data_param.list[C.last_total_unit_status_id].name+"\n";
		
		tmp_sentence = tmp_sentence + EvaluationManager.unit_status_data_param.list[C.last_total_unit_status_id].about +"\n";
		string tmp_seri = EvaluationManager.unit_status_data_param.list[C.last_total_unit_status_id].serif;
		// A serif of "non" means the unit has no line, so only the name and description are shown.
		if(tmp_seri != "non"){
			tmp_sentence += tmp_seri;
		}
		
		// For status id 82 the whole text built above is replaced by "?".
		if(C.last_total_unit_status_id == 82){
			tmp_sentence = "?";
		}
		evaluation_other_label.text = tmp_sentence;	
	}
	
	public void SelectEvaluationBackButton(){
		SoundManager.Instance.PlaySE(SoundManager.SE.TAP);
		evaluation_panel.SetActive(false);
	}
	
	
	/****************評価パネルの「書き込む」ボタンが押された時の処理*******************/
	public void SelectEvaluationWriteButton(){
		evaluation_input_panel.SetActive(true);
		
		// Used when DataBaseManager returns no earlier rating, so a first rating starts at three
		// stars.
		int oldStar = 3;
		Evaluation oldEvaluation = DataBaseManager.Instance.GetOldEvaluation();
		if(oldEvaluation != null){
			oldStar = oldEvaluation.star;
		}
		
		// Also plays the tap sound, so this button needs no separate SE call.
		SelectEvaluationInputStar(oldStar);
	}

	
	/****************入力パネルの「戻る」ボタンが押された時の処理*******************/
	public void SelectEvaluationInputNameEndButton(){
		SoundManager.Instance.PlaySE(SoundManager.SE.TAP);
		
		evaluation_input_panel.SetActive(false);
		//入力されたデータの保存
		DataBaseManager.Instance.SaveEvaluation(selected_unit_id,string.Empty,selected_star_num);
	}
	
	/**評価入力時のスター選択*/
	/************スター１が選択された時******************/
	public void SelectEvaluationInputStar1(){
		SelectEvaluationInputStar(1);
	}
	
	/************スター２が選択された時******************/
	public void SelectEvaluationInputStar2(){
		SelectEvaluationInputStar(2);
	}
	
	/************スター３が選択された時******************/
	public void SelectEvaluationInputStar3(){
		SelectEvaluationInputStar(3);
	}
	
	/************スター４が選択された時******************/
	public void SelectEvaluationInputStar4(){
		SelectEvaluationInputStar(4);
	}
	
	/************スター５が選択された時******************/
	public void SelectEvaluationInputStar5(){
		SelectEvaluationInputStar(5);
	}
	
	/*******評価画面での星の数を変化させるメソッド*******************/
	private void SelectEvaluationInputStar(int star_num){
		SoundManager.Instance.PlaySE(SoundManager.SE.TAP);
		this.selected_star_num = star_num;
		 
		for(int i=1;i<=EvaluationManager.star_num;i++){
			string sprite_name = "star_big_bg";
			// Stars up to the choice are filled; with 3 chosen, indices 1–3 get star_big_center
			// and 4–5 star_big_bg.
			if(i <= selected_star_num){
				sprite_name = "star_big_center";
			}
			this.evaluation_input_star_sprite[i].spriteName = sprite_name;
			
			// All four button states get the same sprite so hovering or pressing does not change
			// how the star looks.
			this.evaluation_input_star_sprite_button[i].normalSprite = sprite_name;
			this.evaluation_input_star_sprite_button[i].hoverSprite = sprite_name;
			this.evaluation_input_star_sprite_button[i].pressedSprite = sprite_name;
			this.evaluation_input_star_sprite_button[i].disabledSprite = sprite_name;
			
		}
	}
	
	
	/****************パネルの「更新」ボタンが押された時の処理*******************/
	public void SelectEvaluationUpdateButton(){
		SoundManager.Instance.PlaySE(SoundManager.SE.TAP);
		GetEvaluation();
	}
	
	
	/*******評価情報の取得*******************/
	private void GetEvaluation(){
		
		// Clears the other players' star row so stale stars are not shown while the new fetch
		// runs.
		for(int i=1;i<=star_num;i++){
			this.other_evaluation_start_sprite[i].spriteName = "star_big_bg";
		}
		
		selected_unit_id = C.last_total_unit_id;
		DataBaseManager.Instance.GetEvaluationDate(selected_unit_id);
		ShowEvaluation();
	}
	
	
	/// <summary>
	/// Draws the fetched average as filled stars; if data is not ready it reschedules itself by
	/// name every 0.2 seconds, with no limit on retries.
	/// </summary>
	private void ShowEvaluation(){
		if(DataBaseManager.Instance.CheckEvaluationFetch()){
			int tmp_star_num = DataBaseManager.Instance.GetStar();
			for(int i=1;i<=star_num;i++){
				string sprite_name = "star_big_bg";
				if(i <= tmp_star_num){
					sprite_name = "star_big_center";
				}
				this.other_evaluation_start_sprite[i].spriteName = sprite_name;
			}
			
		}
		else {
			// Invoke takes the method name as a string, so renaming ShowEvaluation would silently
			// stop the retry.
			this.Invoke("ShowEvaluation",0.2f);
		}
		
	}

}
