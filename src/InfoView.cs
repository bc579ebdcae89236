/*
 * Drives an info screen that links to two store pages and returns to whichever screen opened it, a
 * Book or an Ending. Start picks language-specific button sprites. Each click plays the click
 * sound through book.manager when book is set, otherwise through ending.m, then opens a page or
 * calls BackFromInfo.
 */
using UnityEngine;

public class InfoView : MonoBehaviour {

	public Book book;
	public Ending ending;

	public UISprite alpaca_1;
	public UISprite alpaca_2;
	public UISprite b_back;

	//Function-----------------------------------------
	// Use this for initialization
	void Start () {

		// Spanish shares the English alpaca images, but the back button keeps the raw prefix, so
		// it uses the _es name.
		string lg = Data.prefix;
		if(lg == "_es")lg = "_en";
		alpaca_1.spriteName = "info_alpaca_1" + lg;
		alpaca_2.spriteName = "info_alpaca_2" + lg;
		b_back.spriteName = "b_back" + Data.prefix;
	
	}


	public void OnClickAlpaca1 (){
		(book != null ? book.manager : ending.m).PlayClickSE();

		//Amazon
		if(Data.amazon){
			if(Application.systemLanguage == SystemLanguage.Japanese){
				Application.OpenURL("http://www.amazon.co.jp/gp/mas/dl/android?p=com.Renlevel.Alpaka");
			}else{
				Application.OpenURL("http://www.amazon.com/gp/mas/dl/android?p=com.Renlevel.Alpaka");
			}
		//Google Play
		}else{
			// The Google Play branch passes the system language as hl, falling back to English for
			// anything other than Japanese, Spanish or Portuguese.
			if(Application.systemLanguage == SystemLanguage.Japanese){
				Application.OpenURL("market://details?id=com.Renlevel.Alpaca&hl=ja");
			}else if(Application.systemLanguage == SystemLanguage.Spanish){
				Application.OpenURL("market://details?id=com.Renlevel.Alpaca&hl=es");
			}else if(Application.systemLanguage == SystemLanguage.Portuguese){
				Application.OpenURL("market://details?id=com.Renlevel.Alpaca&hl=pt");
			}else{
				Application.OpenURL("market://details?id=com.Renlevel.Alpaca&hl=en");
			}
		}
	}

	public void OnClickAlpaca2 (){
		(book != null ? book.manager : ending.m).PlayClickSE();

		//Amazon
		if(Data.amazon){
			if(Application.systemLanguage == SystemLanguage.Japanese){
				Application.OpenURL("http://www.amazon.co.jp/gp/mas/dl/android?p=com.Renlevel.Alpaka2");
			}else{
				Application.OpenURL("http://www.amazon.com/gp/mas/dl/android?p=com.Renlevel.Alpaka2");
			}
		//Google Play
		}else{
			if(Application.systemLanguage == SystemLanguage.Japanese){
				Application.OpenURL("market://details?id=com.Renlevel.Alpaca2&hl=ja");
			}else if(Application.systemLanguage == SystemLanguage.Spanish){
				Application.OpenURL("market://details?id=com.Renlevel.Alpaca2&hl=es");
			}else if(Application.systemLanguage == SystemLanguage.Portuguese){
				Application.OpenURL("market://details?id=com.Renlevel.Alpaca2&hl=pt");
			}else{
				Application.OpenURL("market://details?id=com.Renlevel.Alpaca2&hl=en");
			}
		}
	}

	public void OnClickBack (){

		// Book is checked first; if neither book nor ending is set, the click does nothing.
		if(book != null){
			book.manager.PlayClickSE();
			book.BackFromInfo();
		}else if(ending != null){
			ending.m.PlayClickSE();
			ending.BackFromInfo();
		}

	}
}
