/*
 * Both buttons close the screen through Manager.BackToMain; yes first calls WebMediator.PlayVideo.
 */
using UnityEngine;

public class Reward : MonoBehaviour {

	public Manager manager;

	public UISprite yes_sprite;
	public UISprite no_sprite;

	//状態変数
	public bool touch;


	//Function-----------------------------------
	public void Open (Manager m){
		manager = m;
	}

	public void OnClickYes (){

		WebMediator.PlayVideo();
		
		//リワード画面のUI削除
		manager.BackToMain();
	}



	public void OnClickNo (){
		Utils.Log("NO");
		
		manager.BackToMain();
	}









}
