/*
 * A yes/no dialog. RunQuery stores a caller, two method names and two int values; a click then
 * plays the click sound and sends the matching name and value to the caller with SendMessage.
 */
using UnityEngine;

public class Query : MonoBehaviour {
	//Query
	public static int NONE = 0;
	public static int CREATE = 1;
	public static int SEPARATE = 2;
	public static int TRASH = 3;//エンディング
	public static int REVIEW = 4;//アップデート・レビュー
	public static int RESET = 5;//リセット

	private int _query = NONE;
	private UISprite _comment;
	
	private GameObject _caller;
	private string _yesCallbackMethod;
	private int _yesValue;
	private string _noCallbackMethod;
	private int _noValue;

	public UISprite sprite;
	public Book book;
	public Ending ending;


	
	public UISprite b_yes;
	public UISprite b_no;

	//Function-----------------------------------
	public void RunQuery(int query, GameObject caller, string yesCbm, int yesVal, string noCbm, int noVal){
		_query = query;
		_caller = caller;

		_yesCallbackMethod = yesCbm;
		_noCallbackMethod = noCbm;
		_yesValue = yesVal;
		_noValue = noVal;

		string lg = Data.prefix;
		if(lg == "_es")lg = "_en";

		// Only REVIEW and RESET change the message sprite; other queries keep whatever sprite is
		// already set.
		if(query == REVIEW){
			sprite.spriteName = "info_review_str" + lg;
		}else if(query == RESET){
			sprite.spriteName = "info_retry_str" + lg;
		}

		b_yes.spriteName = "b_yes" + lg;
		b_no.spriteName = "b_no" + lg;
	}

	public void OnClickYes (){
		

		if(book != null){
			book.manager.PlayClickSE();
		}else if(ending != null){
			ending.m.PlayClickSE();
		}

		// A null method name makes the button only play the sound; _caller must be set whenever a
		// name is given.
		if(_yesCallbackMethod != null){
			_caller.SendMessage(_yesCallbackMethod, _yesValue);
		}


	}

	public void OnClickNo (){
		
		if(book != null){
			book.manager.PlayClickSE();
		}else if(ending != null){
			ending.m.PlayClickSE();
		}

		if(_noCallbackMethod != null){
			_caller.SendMessage(_noCallbackMethod, _noValue);
		}
		
		
	}
}
