// One test a job, played through the scene as the start builds it.
using System.IO;
using UnityEngine;
using Xunit;

public class JobTests : GameTest
{
	[Fact]
	public void StartsFreshThenFromTheSave()
	{
		// Japanese gives the empty prefix, so the icon sprite names carry no language suffix.
		Application.systemLanguage = SystemLanguage.Japanese;
		Start();

		Assert.Equal(0, Data.level);
		// A fresh start is level 0 with 0 exp toward a threshold of 30.
		Assert.Equal("0/30", GaugeText);
		Assert.Equal("icon_giraffe", manager.icons[0].transform.Find("Background").GetComponent<UISprite>().spriteName);
		Assert.Equal("icon_tweet", manager.icons[1].transform.Find("Background").GetComponent<UISprite>().spriteName);
		// icons[4] is the icon the reward test shows after feeding at level 1, and at level 0 it
		// stays hidden.
		Assert.False(manager.icons[4].activeSelf);

		// Restart clears the statics before loading the save, so level 3 and its threshold of 200
		// come only from the file.
		Restart("GIRAFFE_LEVEL=3", "GIRAFFE_EXP=50");

		Assert.Equal(3, Data.level);
		Assert.Equal("50/200", GaugeText);
	}

	[Fact]
	public void FeedingKnocksDownThenAbsorbs()
	{
		// Only food 0 is ready; the others are still charging, so only tap 0 does anything.
		Start(OneFoodReady());

		// The first tap knocks the food down, and three seconds (90 frames) let that play out
		// before the second tap absorbs it.
		Tap(0);
		Frames(3f);
		Assert.Equal(GiraffeManager.FOOD_STATE.DOWN, gm.food_state[0]);
		Tap(0);
		Frames(3f);

		// One food gives 3 exp on turn 0, and 3 of 30 is 10 percent, the frame the gauge sprite
		// animates to.
		Assert.Equal(3, Data.exp);
		Assert.Equal("3/30", GaugeText);
		Assert.Equal(10f, GameScene.game_main.exp_gauge._sprite._endAnimeFrame);
		Assert.Equal(1, Data.total_giraffe_count);
		Assert.Equal(GiraffeManager.FOOD_STATE.CHARGE, gm.food_state[0]);
		// A charge time past 1 shows the charge restarted from the current clock, and the same
		// value is written to the save file.
		Assert.True(gm.food_time[0] > 1);
		Assert.Contains("FOOD_CHARGE_TIME_0=" + gm.food_time[0], File.ReadAllText(Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt")));
	}

	[Fact]
	public void LevelsUp()
	{
		// 27 plus one food's 3 is exactly 30, the level 0 threshold.
		Start(OneFoodReady("GIRAFFE_EXP=27"));

		Feed(0);
		// Ten seconds cover the level-up; level 1 then uses the g_2 animation set and a new
		// threshold of 60.
		Frames(10f);

		Assert.Equal(1, Data.level);
		Assert.Equal(Data.YES, Data.giraffe_enabled[1]);
		Assert.Equal(1, gm.giraffe.level);
		Assert.Equal("g_2_stay_1_run_ssa", GiraffeSsData.stay_1.name);
		Assert.Equal("0/60", GaugeText);
	}

	[Fact]
	public void EndsThenRetries()
	{
		// 597 plus 3 is 600 at level 10, which leads into the ending, and 200 seconds let it run
		// until its buttons appear.
		Start(OneFoodReady("GIRAFFE_LEVEL=10", "GIRAFFE_EXP=597"));

		Feed(0);
		Frames(200f);

		Assert.Equal(Data.ENDING.LAST, Data.ending);
		Assert.Equal(Data.YES, Data.giraffe_enabled[11]);
		Assert.Equal(Data.NO, Data.giraffe_enabled[12]);
		Assert.True(manager.ending.icon_retry.activeSelf);
		Assert.True(manager.ending.icon_giraffe.activeSelf);
		Assert.True(manager.ending.icon_tweet.activeSelf);

		// Retry first asks through the Query dialog, and only Yes resets the game, turns touch
		// back on and hides the tweet giraffe.
		Click("Ending", "OnClickRetry");
		Click("Query", "OnClickYes");
		Frames(3f);

		Assert.False(Open("Ending"));
		Assert.Equal(Data.ENDING.NONE, Data.ending);
		Assert.Equal(0, Data.level);
		Assert.Equal(1, Data.game_turn);
		Assert.True(GameScene.game_main.touch);
		Assert.False(gm.foods[GiraffeManager.TWEET_GIRAFFE_ID].gameObject.activeSelf);

		// A launch with ENDING_PHASE=3 replays the ending, and 40 seconds bring up the second
		// ending text.
		Restart("ENDING_PHASE=3");
		Frames(40f);
		Assert.StartsWith("Sound:", manager.ending.ending_2_text.text);
	}

	[Fact]
	public void BookShowsThePageAndCountsItsVisits()
	{
		Application.systemLanguage = SystemLanguage.Spanish;
		// On Spanish, level 2 shows as "Nivel 3" and turn 1 as "Vuelta 2", so the book shows both
		// counted from one.
		Start("GIRAFFE_LEVEL=2", "GIRAFFE_ENABLED_1=1", "GIRAFFE_ENABLED_2=1", "GAME_TURN=1", "TOTAL_GIRAFFE_COUNT=7");

		Click("Manager", "OnClickGiraffe");
		Book book = manager.book;

		Assert.Equal("Nivel 3\nEstatura : 4.3m\nPeso : 707kg", book.status.text);
		Assert.StartsWith("Parece que aún sigue dando tumbos", book.desc.text);
		Assert.Equal("Vuelta 2", book.turn.text);
		Assert.Equal("7\nabsorbed", book.counter.text);
		Assert.Equal("23%", book.comp.text);
		// The completion gauge's frame matches the percentage shown.
		Assert.Equal(23f, book.comp_gauge._animeFrame);
		Assert.Equal(new Vector3(5f, -5f), book.giraffe.transform.Find("sprite").localPosition);

		Click("Book", "OnClickNext");
		Assert.Equal(2, book.page);

		// The first close shows no interstitial and the second close does.
		Click("Book", "OnClickBack");
		Assert.False(Open("Book"));
		Assert.DoesNotContain("ShowInterstitial", Output);
		Click("Manager", "OnClickGiraffe");
		Click("Book", "OnClickBack");
		Assert.Contains("[ad] ShowInterstitial", Output);
	}

	[Fact]
	public void VolumeButtonPausesAndResumesTheMusic()
	{
		Start();
		// One second lets the music start, so the first click below has something to pause.
		Frames(1f);
		Click("Manager", "OnClickGiraffe");

		// Muting saves VOLUME_OFF=1, pauses the music and switches the button to its "_en" off
		// sprite; a second click turns it back on.
		Click("Book", "OnClickVolume");
		Assert.Contains("VOLUME_OFF=1", File.ReadAllText(Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt")));
		Assert.False(GameScene.game_main.bgm_audio.isPlaying);
		Assert.Equal("b_vol_off_en", manager.book.vol_sprite.spriteName);

		Click("Book", "OnClickVolume");
		Assert.Equal(Data.NO, Data.volume_off);
		Assert.True(GameScene.game_main.bgm_audio.isPlaying);
	}

	[Fact]
	public void ReviewYesOpensTheStoreAndNoOnlyCloses()
	{
		Start();
		Click("Manager", "OnClickGiraffe");

		// No only closes the dialog and gives touch back to the book, with no URL opened.
		Click("Book", "OnClickReview");
		Assert.True(Open("Query"));
		Click("Query", "OnClickNo");
		Assert.False(Open("Query"));
		Assert.DoesNotContain("OpenURL", Output);
		Assert.True(manager.book.touch);

		Click("Book", "OnClickReview");
		Click("Query", "OnClickYes");
		Assert.False(Open("Query"));
		// Carriage returns are removed so the match works whatever line ending the console writes.
		Assert.Contains("OpenURL market://details?id=com.Renlevel.Giraffe\n", Output.Replace("\r", ""));
	}

	[Fact]
	public void InfoViewOpensBothStoresFromTheBookAndTheEnding()
	{
		Start();
		Click("Manager", "OnClickGiraffe");
		// On English both store links carry hl=en.
		Click("Book", "OnClickAlpaca");
		Click("InfoView", "OnClickAlpaca1");
		Click("InfoView", "OnClickAlpaca2");
		Click("InfoView", "OnClickBack");

		Assert.False(Open("InfoView"));
		Assert.Contains("OpenURL market://details?id=com.Renlevel.Alpaca&hl=en", Output);
		Assert.Contains("OpenURL market://details?id=com.Renlevel.Alpaca2&hl=en", Output);

		Application.systemLanguage = SystemLanguage.Portuguese;
		// Portuguese gives hl=pt even though its prefix is "_es", and the ending's button opens
		// the same InfoView after 1.5 seconds.
		Restart("ENDING_PHASE=3");
		Frames(1.5f);
		Click("Ending", "OnClickAlpaca");
		Click("InfoView", "OnClickAlpaca1");
		Click("InfoView", "OnClickAlpaca2");

		Assert.Contains("OpenURL market://details?id=com.Renlevel.Alpaca&hl=pt", Output);
		Assert.Contains("OpenURL market://details?id=com.Renlevel.Alpaca2&hl=pt", Output);
	}

	[Fact]
	public void ShareSendsTheScreenshotAndTheText()
	{
		Start();

		// Sharing needs a frame or more to write screenshot.png, and then it logs the text and the
		// file's size.
		Click("Manager", "OnClickTweet");
		Frames(1f);

		string path = Path.Combine(Application.persistentDataPath, "screenshot.png");
		Assert.True(new FileInfo(path).Length > 0);
		Assert.Contains("[share] I am Giraffe! https://play.google.com/store/apps/details?id=com.Renlevel.Giraffe&hl=en #iamgiraffe", Output);
		Assert.Contains("[share] image " + path + " (" + new FileInfo(path).Length + " bytes)", Output);
	}

	[Fact]
	public void ScreenshotGoesToTheGallery()
	{
		Start();

		// Exactly one png is written, and its path and size go to SaveGallery.
		Click("Manager", "OnClickScreenShot");
		Frames(1f);

		string[] shots = Directory.GetFiles(Application.persistentDataPath, "*.png");
		Assert.Single(shots);
		Assert.Contains("[ad] SaveGallery " + shots[0] + " (" + new FileInfo(shots[0]).Length + " bytes)", Output);
	}

	[Fact]
	public void RewardVideoBringsTheFoodBack()
	{
		// Level 1 with giraffe 1 unlocked is in the range where a video is offered, so feeding
		// asks for a video, and the stub's videoAdLoaded answer shows icons[4].
		Start(OneFoodReady("GIRAFFE_LEVEL=1", "GIRAFFE_ENABLED_1=1"));

		Feed(0);
		Assert.Contains("[ad] LoadVideo", Output);
		Assert.True(manager.icons[4].activeSelf);

		Click("Manager", "OnClickReward");
		// No closes the dialog and leaves food 1 charging.
		Click("Reward", "OnClickNo");
		Assert.False(Open("Reward"));
		Assert.Equal(GiraffeManager.FOOD_STATE.CHARGE, gm.food_state[1]);

		Click("Manager", "OnClickReward");
		// Yes plays the video, and after a second all ten foods are ready and the icon is hidden.
		Click("Reward", "OnClickYes");
		Frames(1f);

		Assert.False(Open("Reward"));
		Assert.False(manager.icons[4].activeSelf);
		for (int n = 0; n < 10; n++)
		{
			Assert.Equal(GiraffeManager.FOOD_STATE.ENABLE, gm.food_state[n]);
		}
	}

	[Fact]
	public void BackKeyQuits()
	{
		Start();

		// 0.1 seconds is three frames, which is enough for Escape to quit.
		Input.PressKey(KeyCode.Escape);
		Frames(0.1f);

		Assert.True(Engine.quit);
	}

	[Fact]
	public void ScreenFitsTallAndWide()
	{
		// On 720x1280 the viewport is 1080 pixels high (0.84375) with 100 pixels (0.078125) above
		// and below, so it is 720 by 1080, a 2:3 area.
		Start();
		Rect tall = Camera.main.rect;
		Assert.Equal(2275, GameObject.Find("UI Root").GetComponent<UIRoot>().manualHeight);
		Assert.Equal(1f, tall.width);
		Assert.Equal(0.078125f, tall.y, 4);
		Assert.Equal(0.84375f, tall.height, 4);

		// On 1280x720 it is 480 pixels wide (0.375) with 400 (0.3125) on each side, so the area is
		// again 2:3, fitted to the height instead.
		Screen.width = 1280;
		Screen.height = 720;
		Restart();
		Rect wide = Camera.main.rect;
		Assert.Equal(720, GameObject.Find("UI Root").GetComponent<UIRoot>().manualHeight);
		Assert.Equal(1f, wide.height);
		Assert.Equal(0.3125f, wide.x, 4);
		Assert.Equal(0.375f, wide.width, 4);
	}
}
