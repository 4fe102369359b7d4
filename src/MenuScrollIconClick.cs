/*
 * Turns input on a menu icon into menu calls: a tap selects the stored unit id, and a hold past
 * 0.6 seconds fires one press call.
 */
using UnityEngine;

public class MenuScrollIconClick : MonoBehaviour {

	int total_unit_id;
	bool is_pressing;
	float press_time;

	public void Click(){	
		SoundManager.Instance.PlaySE( SoundManager.SE.TAP );
		MenuManager.Instance.SelectCharaterIcon( total_unit_id, false );
	}

	public void SetTotalUnitId(int set_total_unit_id){
		total_unit_id = set_total_unit_id;
	}

	public void Update(){
		if (is_pressing) {
			press_time += Time.deltaTime;
			if(press_time > 0.6f){
				// Clearing the flag first makes the hold fire only once per press.
				is_pressing = false;
				MenuManager.Instance.PressCharaterIcon(total_unit_id);
				SoundManager.Instance.PlaySE( SoundManager.SE.TAP );
			}
		}
	}

	public void OnPress(bool pressed){
		is_pressing = pressed;
		if (pressed) {
			press_time = 0.0f;
		}
	}

	public void OnDrag(Vector2 delta){//ホールドしたままスクロールされたらホールドを解除見なす
		press_time = 0.0f;
	}
}
