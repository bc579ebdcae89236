/*
 * Top-level controller of the game scene. It sets up data and ads, lays out the menu icons for the
 * screen's aspect ratio, and opens or closes the overlay screens (Book, Reward, Ending) created
 * from prefabs. Opening an overlay clears game_main.touch, and BackToMain or finishEnding sets it
 * back, so no click handler opens another overlay while one is up. It also shares or saves
 * screenshots through coroutines that poll for the captured file, and handles ad callbacks that
 * toggle the reward icon and the giraffe's recovery.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class Manager : MonoBehaviour {

	public bool debug_ads = false;

	/// <summary>
	/// Indices matter: 0 to 4 pair with the sprite names in Awake, 3 and 4 are hidden in Start, and
	/// 4 is the reward icon that the ad callbacks show and hide.
	/// </summary>
	public GameObject[] icons = new GameObject[5];

	public enum STATE{
		NONE,
		GAME_MAIN,
	}
	
	public STATE state;
	//Other Objects
	public GameMain game_main;
	public Book book;
	public Reward reward;
	public Ending ending;
	public GameObject screenshot;


	/// <summary>
	/// Set while Share runs, so a second tweet click cannot start another share.
	/// </summary>
	private bool m_ImageSaving = false;

	//Function-----------------------------------------
	// Use this for initialization
	void Awake () {
		//データ初期化
		Data.Init();
		//広告用MONOBI読み込み
		WebMediator.Install(debug_ads);
		WebMediator.ShowBanner();

		//アプリ配布場所(false : Google Play/true : Amazon Appstore)
		Data.amazon = false;
		
		//ゲームメインに移行
		state = STATE.GAME_MAIN;


		//アイコン画像切り替え
		UISprite sp;
		// Needs at least as many entries as icons; a name such as icon_tweet_en serves both
		// English and Spanish.
		string[] str = {"icon_giraffe", "icon_tweet", "screenshot", "tweet_spec", "bt_g_reward"};
		
		for(int i=0; i<icons.Length; i++){
			sp = icons[i].transform.Find("Background").GetComponent<UISprite>();
			string lg = Data.prefix;
			if(lg == "_es")lg = "_en";
			sp.spriteName = str[i] + lg;
		}
		//---
	}

	void Start (){
		
		//スマートフォンカメラ調整
		float aspectWH = Screen.height;
		float aspectHW = Screen.width;
		// Swapping makes aspectWH the long side and aspectHW the short one, so portrait and
		// landscape give the same ratio.
		if(aspectHW > aspectWH){
			float t = aspectHW;
			aspectHW = aspectWH;
			aspectWH = t;
		}
		
		float aspect = aspectWH / aspectHW;
		// Example: 4:3 gives 1.333, so the camera moves up by (1.5 - 1.333) * 15, about 2.5 units.
		if(aspect<1.5f)
		{
			float aa = 1.5f-aspect;
			Camera.main.transform.localPosition = new Vector3(Camera.main.transform.localPosition.x,Camera.main.transform.localPosition.y+(aa*15),Camera.main.transform.localPosition.z);
		}
		Utils.Log("ASPECT: " + aspect);
		// Example: 16:9 gives 1.778, so each icon moves down by 0.278 * 140, about 38.9 units;
		// exactly 1.5 moves nothing.
		if(aspect>1.5f)
		{
			for(int i=0; i<icons.Length; i++){
				icons[i].transform.localPosition = new Vector3(icons[i].transform.localPosition.x, icons[i].transform.localPosition.y - (aspect-1.5f)*140f, icons[i].transform.localPosition.z);
			}
		}
		//---
	
		//Android "広場"
		icons[3].gameObject.SetActive(false);
		
		//Rewardアイコン
		icons[4].gameObject.SetActive(false);
		
	}
	
	// Update is called once per frame
	void Update () {
		if(Application.platform == RuntimePlatform.Android){
			if(Input.GetKeyUp(KeyCode.Escape) || Input.GetKey(KeyCode.Menu)){
				Application.Quit();
			}
		}
	}

	public void OnClickGiraffe (){
		//タッチ有効な場合
		if(game_main.touch){
			//キリンがレベルアップON以外の場合
			if(game_main.gm.giraffe.state != Giraffe.STATE.LEVEL_UP){
				//エンディングの場合は操作不可
				if(ending == null || (ending != null && ending.touch)){
				
					// Clearing touch blocks the other menu buttons until BackToMain restores it.
					game_main.touch = false;
					PlayClickSE();
					GameObject o = (GameObject)Instantiate( Resources.Load("prefab/Book") );
					book = o.GetComponent<Book>();
					book.Open( this );
				}
			}
		}
	}

	public void OnClickTweet (){
		//タッチ有効な場合
		if(game_main.touch){
			//エンディングの場合は操作不可
			if(ending == null || (ending != null && ending.touch)){
				if (!m_ImageSaving) {
					PlayClickSE();
					StartCoroutine (Share ());
				}
			}
		}
	}

	IEnumerator Share()
	{
		// Deletes any previous screenshot so the polls below can tell a new capture from an old
		// file.
		m_ImageSaving = true;
		string file = "screenshot.png";
		string path = Application.persistentDataPath + "/" + file;
		System.IO.File.Delete(path);
		
		yield return new WaitForEndOfFrame();
		
		// 画像を保存し終えるまで待つ
		float time = 0;
		// This loop ends as soon as the file is gone; the share gives up only if the file still
		// exists after 5 seconds of frames.
		while (time < 5.0f) {
			yield return null;
			FileInfo fi = new FileInfo (path);
			if (fi == null || !fi.Exists) {
				Utils.Log ("[SHARE] time=" + time + " : " + fi + " " + (fi != null ? "" + fi.Exists : "not Exist"));
				break;
			}
			time += Time.deltaTime;
		}
		
		if (time >= 5.0f) {
			Utils.Log ("[SHARE] Timeover Failed");
		} else {
			// CaptureScreenshot gets a bare file name while path adds persistentDataPath, so the
			// polls assume the capture is written there.
			Application.CaptureScreenshot (file);
			
			long filesize = 0;
			time = 0;
			
			// 画像を保存し終えるまで待つ
			while (filesize == 0 && time < 5.0f) {
				yield return null;
				FileInfo fi = new FileInfo (path);
				if (fi != null && fi.Exists) {
					filesize = fi.Length;
				}
				time += Time.deltaTime;
			}
		
			string socialstr = Data.GetTweetStr ();

			// SNS投稿
			SWorker.SocialWorker.CreateChooser (socialstr, path, null);
			Utils.Log("[SHARE] : " + socialstr);
		}
		
		m_ImageSaving = false;
	}
	
	public void OnClickReward (){
		//タッチ有効な場合
		if(game_main.touch){
			//キリンがレベルアップON以外の場合
			if(game_main.gm.giraffe.state != Giraffe.STATE.LEVEL_UP){
				//エンディングの場合は操作不可
				if(ending == null || (ending != null && ending.touch)){
					
					game_main.touch = false;
					PlayClickSE();
					GameObject o = (GameObject)Instantiate( Resources.Load("prefab/Reward") );
					reward = o.GetComponent<Reward>();
					reward.Open( this );
				}
			}
		}
	}




	
//アクション関数------------------------------
	
	//Menu-------------------------------------
	public void FinishedTweet(){
	}




	
	//Other-------------------------------------
	public void OnClickScreenShot (){
		//タッチ有効な場合
		if(game_main.touch){
			//エンディングの場合は操作不可
			if(ending == null || (ending != null && ending.touch)){
				
				PlayClickSE();
				// Ticks give each capture its own file name.
				string fileName = System.DateTime.Now.Ticks + ".png";
				Application.CaptureScreenshot(fileName);
				string path = Application.persistentDataPath + "/" + fileName;
				Utils.Log("GIRAFFE : " + path);
				// The capture writes at the end of the frame, so the save waits for the file.
				StartCoroutine(SaveGallery(path));
			}
		}
	}

	IEnumerator SaveGallery(string path){
		long filesize = 0;
		float time = 0;
		// 画像を保存し終えるまで待つ
		while (filesize == 0 && time < 5.0f) {
			yield return null;
			FileInfo fi = new FileInfo (path);
			if (fi.Exists) {
				filesize = fi.Length;
			}
			time += Time.deltaTime;
		}
		WebMediator.SaveGallery(path);
	}



	
	
	//Transition
	public void BackToMain (){
	
		PlayClickSE();
		
		//図鑑画面
		if(book != null){
			// Destroying the overlays before UnloadUnusedAssets lets their assets be freed.
			Destroy(book.gameObject);
			book = null;
		}
		
		//リワード
		if(reward != null){
			Destroy(reward.gameObject);
			reward = null;
		}
		

		//Unload
		Resources.UnloadUnusedAssets();

		//タッチを有効化
		game_main.touch = true;

		//エンディングの場合(エンディングで押された場合)
		if(ending != null){ //エンディング
			// When an overlay was opened over the ending, the ending takes clicks again.
			ending.touch = true;
		}
	}

	//Ending-------------------------------------
	public void StartEnding (){
		GameObject o = (GameObject)Instantiate( Resources.Load("prefab/Ending") );
		ending = o.GetComponent<Ending>();
		ending.StartEnding( this );
	}
	
	public void FinishEnding (){
		StartCoroutine( finishEnding() );
	}

	IEnumerator finishEnding (){
		// The ending is hidden first and destroyed one second later; then touch and the main BGM
		// come back.
		ending.gameObject.SetActive(false);
		yield return new WaitForSeconds(1.0f);


		PlayClickSE();
		
		Destroy(ending.gameObject);
		ending = null;
		
		//Unload
		Resources.UnloadUnusedAssets();
		//タッチを有効化
		game_main.touch = true;
		
		//ゲームメインのBGM再生
		game_main.PlayBGM();
	}


	public void PlayClickSE (){
		game_main.PlayClick();
	}
	//----------------------------リワード-----------------------------------
	public void videoAdLoaded(string str){
		// The string argument is ignored; a loaded ad shows the reward icon, and every other
		// outcome hides it and clears check_reward.
		Utils.Log("rvAdLoaded");
		icons[4].gameObject.SetActive(true); 
	}
	
	public void videoAdFailedToLoad(string str){
		Utils.Log("rvAdFailedToLoad");
		
		game_main.gm.check_reward = false;
		
		icons[4].gameObject.SetActive(false);
	}
	
	public void videoAdPlayed(string str){
		Utils.Log("rvAdPlayed");
		
		game_main.gm.check_reward = false;
		
		icons[4].gameObject.SetActive(false);
		
		// Only a played video grants the recovery.
		game_main.gm.GiraffeRecover();
		
	}
	
	public void videoAdFailedToPlay(string str){
		Utils.Log("rvAdFailedToPlay");
		
		game_main.gm.check_reward = false;
		
		icons[4].gameObject.SetActive(false);
	}

	//-----------------------インターステシャル-------------------------
	public bool _interstitial_showed = false;

	/// <summary>
	/// Every interstitial callback sets _interstitial_showed back to false, whatever the outcome.
	/// </summary>
	public void interstitialAdLoaded(string str){
		Utils.Log("interstitialAdLoaded <Call From Native.>");
		_interstitial_showed = false;
	}
	
	public void interstitialAdFailedToLoad(string str){
		Utils.Log("interstitialAdFailedToLoad <Call From Native.>");
		_interstitial_showed = false;
	}
	
	public void interstitialAdShowed(string str){
		Utils.Log("interstitialAdShowed <Call From Native.>");
		_interstitial_showed = false;
	}
	
	public void interstitialAdFailedToShow(string str){
		Utils.Log("interstitialAdFailedToShow <Call From Native.>");
		_interstitial_showed = false;
	}

}
