/*
 * Grants a login bonus once per calendar day by comparing today's date string with the last one
 * saved.
 */
using UnityEngine;
using System;

public class LoginBonus : MonoBehaviour
{
	[SerializeField]
	private UILabel stone_label;
	
	[SerializeField]
	private GameObject login_bonus_back_sprite;
	
	void Start(){
		DateTime todayDateTime = DateTime.Now;
		string todayDay = todayDateTime.ToString("yyyy/MM/dd");
		string lastDay = SaveManager.LoadLoginDay();
		
		// On first launch only today's date is stored and no bonus is given.
		if(lastDay == string.Empty){
			SaveManager.SaveLoginDay(todayDay);
			return;
		}
		
		int clearTutorial = SaveManager.LoadClearTutorial();
		// Unless the tutorial value equals 3 the date stays unsaved, so the bonus can still be
		// granted later that day.
		if ((todayDay != lastDay) && (clearTutorial == 3)) {

//先に本日日付を保存
			SaveManager.SaveLoginDay(todayDay);


			login_bonus_back_sprite.SetActive(true);
			// Adds 2000 gold and one ShadowBuyNum, then shows the new balance, e.g. 500 becomes
			// "2500G".
			PlayerManager.Gold += 2000;
			PlayerManager.ShadowBuyNum++;
			stone_label.text = PlayerManager.Gold.ToString () + "G";
		}
	}
	
	public void CloseLoginBonus(){
		SoundManager.Instance.PlaySE(SoundManager.SE.TAP);
		login_bonus_back_sprite.SetActive(false);
	}
	
}
