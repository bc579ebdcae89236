// The rules under the jobs in GiraffeMain's food queue, GiraffeManager's timers and the Query dialog.
using UnityEngine;
using Xunit;

public class RuleTests : GameTest
{
	/// <summary>
	/// Records which method SendMessage called, and with which value.
	/// </summary>
	public class Receiver : MonoBehaviour
	{
		public string got;

		void Yes(int value) { got = "yes " + value; }

		void No(int value) { got = "no " + value; }
	}

	[Fact]
	public void FoodQueueKeepsItsOrderAndRefusesAQueuedFood()
	{
		Start();
		GiraffeMain main = gm.giraffe;
		Giraffe[] f = gm.foods;

		// The first food becomes current_food and the next two are queued, then Attack refuses
		// f[1] because it is already queued and appends f[3]; the null marks the end of the queue.
		Assert.True(main.SetAttackFood(f[0]));
		main.SetAttackFood(f[1]);
		main.SetAttackFood(f[2]);
		Assert.False(main.Attack(f[1]));
		Assert.True(main.Attack(f[3]));

		Assert.Same(f[0], main.current_food);
		Assert.Equal(new Giraffe[] { f[1], f[2], f[3], null }, main.next_food[0..4]);

		// This moves the head of the queue into current_food and shifts the rest forward.
		main.SetNextAttackFood();
		Assert.Same(f[1], main.current_food);
		Assert.Equal(new Giraffe[] { f[2], f[3], null }, main.next_food[0..3]);
	}

	[Fact]
	public void RemovingAQueuedFoodShiftsTheRest()
	{
		Start();
		GiraffeMain main = gm.giraffe;
		Giraffe[] f = gm.foods;
		for (int n = 0; n < 4; n++)
		{
			main.SetAttackFood(f[n]);
		}

		// Removing by id takes f[2] out of the queue and closes the gap, and current_food is left
		// as it was.
		main.RemoveNextAttackFood(f[2]._id);

		Assert.Equal(new Giraffe[] { f[1], f[3], null }, main.next_food[0..3]);
		Assert.Same(f[1], main.current_food);
	}

	[Fact]
	public void ChargeTimerSurvivesARestart()
	{
		Start();
		gm.Charge(3, GiraffeManager.CHARGE_MAX);
		long time = gm.food_time[3], limit = gm.food_limit[3];
		// The limit can come out anywhere from CHARGE_MAX up to CHARGE_MAX + CHARGE_SUB.
		Assert.InRange(limit, GiraffeManager.CHARGE_MAX, GiraffeManager.CHARGE_MAX + GiraffeManager.CHARGE_SUB);

		// After the restart the same time and limit are read back from PlayerPrefs, and the food
		// is still charging.
		Restart();

		Assert.Equal(time, gm.food_time[3]);
		Assert.Equal(limit, gm.food_limit[3]);
		Assert.Equal(GiraffeManager.FOOD_STATE.CHARGE, gm.food_state[3]);
	}

	[Fact]
	public void DownedFoodGetsUpAfterRestoreMaxFrames()
	{
		Start(OneFoodReady());
		gm.Down(0);

		// The food stays down through RESTORE_MAX - 1 frames and is up on the next frame, so the
		// timer counts frames, not seconds.
		for (int i = 1; i < GiraffeManager.RESTORE_MAX; i++)
		{
			Engine.Frame(GameScene.FrameTime);
		}
		Assert.Equal(GiraffeManager.FOOD_STATE.DOWN, gm.food_state[0]);

		Engine.Frame(GameScene.FrameTime);
		Assert.Equal(GiraffeManager.FOOD_STATE.ENABLE, gm.food_state[0]);
	}

	[Fact]
	public void VideoRewardIsOfferedOnlyBetweenTheFirstAndTheNormalTopLevel()
	{
		Start();

		// Level 0 gets no offer and level 1 does, but setting exp to LEVEL_EXP[2] at level 1
		// removes it, so exp matters as well as the level; the offer also stops at
		// LEVEL_NORMAL_MAX.
		Assert.False(gm.ChkVideoReward());
		Data.level = 1;
		Assert.True(gm.ChkVideoReward());
		Data.exp = Data.LEVEL_EXP[2];
		Assert.False(gm.ChkVideoReward());
		Data.exp = 0;
		Data.level = Data.LEVEL_NORMAL_MAX - 1;
		Assert.True(gm.ChkVideoReward());
		Data.level = Data.LEVEL_NORMAL_MAX;
		Assert.False(gm.ChkVideoReward());
	}

	[Fact]
	public void QueryAnswersTheCallerWithEachButtonsValue()
	{
		Start();
		Query query = ((GameObject)Object.Instantiate(Resources.Load("prefab/Query"))).GetComponent<Query>();
		Receiver receiver = new GameObject("caller").AddComponent<Receiver>();

		// RunQuery takes the kind of question, the object to answer, and a method name and value
		// for each button; the sprites get the "_en" suffix.
		query.RunQuery(Query.RESET, receiver.gameObject, "Yes", 4, "No", 9);
		Assert.Equal("info_retry_str_en", query.sprite.spriteName);
		Assert.Equal("b_yes_en", query.b_yes.spriteName);

		// Each button sends its own method and value to the caller.
		query.OnClickYes();
		Assert.Equal("yes 4", receiver.got);
		query.OnClickNo();
		Assert.Equal("no 9", receiver.got);
	}

	[Fact]
	public void QueryWithoutAMethodOnlyClicks()
	{
		Start();
		Click("Manager", "OnClickGiraffe");
		Query query = ((GameObject)Object.Instantiate(Resources.Load("prefab/Query"))).GetComponent<Query>();
		query.book = manager.book;

		// With no caller or methods, the buttons only play the touch sound. Stopping the audio
		// first means isPlaying proves that a click started it.
		query.RunQuery(Query.REVIEW, null, null, 0, null, 0);
		Assert.Equal("info_review_str_en", query.sprite.spriteName);
		GameScene.game_main._audio.Stop();
		query.OnClickYes();
		query.OnClickNo();

		Assert.Same(GameScene.game_main.clip_touch, GameScene.game_main._audio.clip);
		Assert.True(GameScene.game_main._audio.isPlaying);
	}
}
