/*
 * One player's rating: author name, text, timestamp, user id and star count, with a display
 * string.
 */
using UnityEngine;

public class Evaluation
{
	public Evaluation (){
		
	}
	/**プレイヤー名*/
	public string name = string.Empty;
	
	/**アンケート文章*/
	public string about = string.Empty;
	
	/**評価時刻*/
	public string create = string.Empty;
	
	public string user_id = string.Empty;
	
	/**評価値*/
	public int star;
	
	public string GetDispText(){
		// Builds the name, the 的评价 suffix and the time in parentheses, then a newline and the
		// text.
		return name + "的评价"+ "(" + create +")" + "\n" + about;
	}
}
