/*
 * Owns FOOD_MAX food giraffe slots plus the player's giraffe, moving each slot through CHARGE,
 * ENABLE and DOWN. A charging slot wakes once DateTime.Now.Ticks passes food_time + food_limit,
 * both kept in PlayerPrefs so waits outlast restarts. An enabled slot is hit via TouchFoodGiraffe,
 * goes DOWN through Giraffe.SetDown, and is either merged, which recharges it, or restored after
 * RESTORE_MAX frames. Slots from TWEET_GIRAFFE_ID up are special ones switched on through
 * Data.tweet_giraffe_enabled. The manager also turns merges into experience and gauge updates and
 * decides when a video reward is offered.
 */
using UnityEngine;

public class GiraffeManager : MonoBehaviour
{
	/// <summary>
	/// Values are ticks of 100 ns: a charge with CHARGE_MAX waits 600000000 plus up to CHARGE_SUB
	/// more, so 60 s to just under 120 s.
	/// </summary>
	static public int CHARGE_MAX = 600000000;
	static public int CHARGE_SUB = 600000000;
	
	static public int FOOD_MAX = 20;
	static public  int TWEET_GIRAFFE_ID = 10;
	/// <summary>
	/// Frames a downed giraffe stays down before UpdateGiraffe restores it.
	/// </summary>
	static public int RESTORE_MAX = 1000;

	public enum FOOD_STATE
	{
		NONE = 0,
		CHARGE = 1,
		ENABLE = 2,
		DOWN = 3,
	}
	
	public long[] food_time = new long[FOOD_MAX];
	public long[] food_limit = new long[FOOD_MAX];
	public Giraffe[] foods = new Giraffe[FOOD_MAX];
	public FOOD_STATE[] food_state = new FOOD_STATE[FOOD_MAX];

	public GameMain game_main;

	public GiraffeMain giraffe;
	
	public bool running = false;
	
	public Transform area_top_l;
	public Transform area_top_r;
	public Transform area_bottom;
	public int[] down_count = new int[GiraffeManager.FOOD_MAX];

	public long tweet_time = 0;
	public long TWEET_CHARGE_TIME = 1200000000L; // 120s

	public bool tweet_enabled = false;
	public UISprite tweet_spec;
	public bool check_reward = false;
	
	public void Run ()
	{
		running = true;
		
		giraffe.Run ();
		
		for (int n = 0; n < FOOD_MAX; n++) {
			string s = PlayerPrefs.GetString ("FOOD_CHARGE_TIME_" + n);
			if (s != string.Empty) {
				food_time [n] = System.Convert.ToInt64 (s);
			}
			
			if (n < TWEET_GIRAFFE_ID) {
				// A start time of 0, including when nothing is stored, counts as never charged, so
				// the slot is charged now with limit 1 plus the random extra.
				if (food_time [n] == 0) {
					Charge(n, 1);
				} else {
					food_state [n] = FOOD_STATE.CHARGE;
				}
			}

			// Ids equal array indexes, which TouchFoodGiraffe and Charge rely on to index the
			// state arrays.
			foods [n]._id = n;
			foods [n].Stop ();
			
			s = PlayerPrefs.GetString ("FOOD_CHARGE_LIMIT_" + n);
			if (s != string.Empty) {
				food_limit [n] = System.Convert.ToInt64 (s);
			}
			
			// Switched-on special slots restart from time 0, so their wake check compares Ticks
			// with the stored limit alone.
			if (n >= TWEET_GIRAFFE_ID) {
				if (Data.tweet_giraffe_enabled [n - TWEET_GIRAFFE_ID] != Data.YES) {
					foods [n].gameObject.SetActive (false);
				} else {
					food_state [n] = FOOD_STATE.CHARGE;
					food_time [n] = 0;
					foods [n].gameObject.SetActive (true);
				}
				
			}
		}

		tweet_enabled = false;
		tweet_spec.color = new Color (1f, 1f, 1f, 0f);
		
		// The tweet offer first opens after TWEET_CHARGE_TIME.
		tweet_time = System.DateTime.Now.Ticks + TWEET_CHARGE_TIME;

		if (Data.level >= 8) {
			Camera.main.fieldOfView = 40;
		} else {
			Camera.main.fieldOfView = 35;
		}
		
		if (Data.ending != Data.ENDING.NONE) {
			game_main.m.StartEnding ();
		}

	}
	
	void Update ()
	{
		if (running) {
			// Checked every frame: when no reward applies, the fifth icon is hidden and any reward
			// object destroyed.
			if (!ChkVideoReward()) {
				game_main.m.icons[4].SetActive(false);
				if (game_main.m.reward != null) {
					Destroy (game_main.m.reward.gameObject);
					game_main.m.reward = null;
				}
			}
			UpdateGiraffe();
		}
	}
	
	void UpdateGiraffe ()
	{
		for (int n = 0; n < FOOD_MAX; n++) {
			if (foods [n].gameObject.activeInHierarchy) {
				if (food_state [n] == FOOD_STATE.CHARGE) {
					if (System.DateTime.Now.Ticks >= food_time [n] + food_limit [n]) {		
						food_state [n] = FOOD_STATE.ENABLE;
						down_count [n] = 0;
						giraffe.RemoveNextAttackFood (foods [n]._id);
						foods [n].Run ();
						// The break wakes at most one slot per frame, so several due slots appear
						// on successive frames.
						break;
					}
				} else if (food_state [n] == FOOD_STATE.DOWN) {
					
					down_count [n]++;
					// A slot being merged is never restored here, whatever its count.
					if (down_count [n] >= GiraffeManager.RESTORE_MAX && foods [n].state != Giraffe.STATE.MIX) {
						foods [n].Stop ();
						food_state [n] = FOOD_STATE.ENABLE;
						down_count [n] = 0;
						giraffe.RemoveNextAttackFood (foods [n]._id);
						foods [n].Run ();
					}
				} 
				
			}
		}
	}


	/// <summary>
	/// Alternates: after the wait the offer shows for a quarter of TWEET_CHARGE_TIME (30 s), then
	/// hides for twice it (240 s).
	/// </summary>
	void TweetIsValid ()
	{
		
		if (!tweet_enabled) {
			if (System.DateTime.Now.Ticks >= tweet_time) {
				tweet_enabled = true;
				tweet_time = System.DateTime.Now.Ticks + TWEET_CHARGE_TIME / 4;
				tweet_spec.color = new Color (1f, 1f, 1f, 1f);
			}
		} else {
			if (System.DateTime.Now.Ticks >= tweet_time) {
				tweet_enabled = false;
				tweet_time = System.DateTime.Now.Ticks + TWEET_CHARGE_TIME * 2;
				
				tweet_spec.color = new Color (1f, 1f, 1f, 0f);
			}
		}
	}

	void GiraffeStop ()
	{
		for (int n = 0; n < foods.Length; n++) {
			foods [n].Stop ();
			foods [n].gameObject.SetActive (false);
		}
	}

	public bool TouchFoodGiraffe (GameObject food)
	{
		Giraffe g = food.GetComponent <Giraffe> ();
		if (g != null) {
			int i = g._id;
			// ENABLE slots can be attacked and DOWN slots merged; charging slots ignore touches,
			// and the result is the main giraffe's acceptance.
			if (food_state [i] == FOOD_STATE.ENABLE) {
				if (giraffe.Attack (foods[i])) {
					return true;
				}

			} else if (food_state [i] == FOOD_STATE.DOWN) {
				if (giraffe.Mix (foods[i])) {
					return true;
				}
			}
		}

		return false;
	}

	public void UpdateExp ()
	{
		int exp = Data.GIRAFFE_EXP;

		Data.UpdateGiraffeCount ();

		// When this gain fills the bar, the gauge plays to its last frame and shows the full
		// requirement; below LEVEL_NORMAL_MAX a level-up follows, otherwise the ending starts if
		// none has.
		if (Data.CheckGaugeMax (exp)) {

			game_main.exp_gauge.SetGauge (game_main.exp_gauge.max - 1, false, false);
			game_main.exp_gauge.SetExpText (Data.LEVEL_EXP [Data.level], Data.LEVEL_EXP [Data.level]);

			Data.UpdateExp (exp);

			if (Data.level < Data.LEVEL_NORMAL_MAX) {
				giraffe.LevelUp ();
			
			} else if (Data.ending == Data.ENDING.NONE) {
				Debug.Log("ENDING");
				game_main.m.StartEnding ();
			}

		} else {
		
			Data.UpdateExp (exp);

			// Example: 30 of 120 with a gauge max of 300 gives frame 75.
			float value = Data.exp * 1.0f * (game_main.exp_gauge.max * 1.0f / Data.LEVEL_EXP [Data.level] * 1.0f);
		
			game_main.exp_gauge.SetGauge ((int)value, false, false);
			game_main.exp_gauge.SetExpText (Data.exp, Data.LEVEL_EXP [Data.level]);

			ShowVideoReward();
		}
	}

	bool ShowVideoReward()
	{
		bool isdig = false;

		if (Data.level > 0 && Data.level < Data.LEVEL_NORMAL_MAX) {
			for (int i = 0; i < FOOD_MAX &&!isdig; i++) {
				// A collider off layer 2 marks a running food giraffe; if none runs, check_reward
				// lets the video load only once.
				if (foods[i].cldr.gameObject.layer != 2) {
					isdig = true;
				}
			}

			if (!isdig && !check_reward) {
				check_reward = true;
				WebMediator.LoadVideo ();
			}
		}

		return isdig;
	}

	public void Charge (int index, int charge_max)
	{
		// Normal slots restart their timer from now and save both values; special slots instead go
		// DOWN, are hidden and switched off in Data, so UpdateGiraffe skips them.
		if (index < TWEET_GIRAFFE_ID) {	
			food_state [index] = FOOD_STATE.CHARGE;
			food_time [index] = System.DateTime.Now.Ticks;
			food_limit [index] = charge_max + Random.Range (0, CHARGE_SUB);
			
			PlayerPrefs.SetString ("FOOD_CHARGE_TIME_" + index, food_time [index].ToString ());
			PlayerPrefs.SetString ("FOOD_CHARGE_LIMIT_" + index, food_limit [index].ToString ());
			PlayerPrefs.Save ();
			
			foods [index].Stop ();
		} else {
			food_state [index] = FOOD_STATE.DOWN;
			foods [index].gameObject.SetActive (false);
			foods [index].Stop ();
			
			Data.ChangeTweetGiraffe (index - TWEET_GIRAFFE_ID, Data.NO);
		}
	}
	
	public void Down (int index)
	{
		food_state [index] = FOOD_STATE.DOWN;
		down_count [index] = 0;
	}
	
	/// <summary>
	/// Returns the lowest-index downed slot, or null.
	/// </summary>
	public Giraffe GetDownGiraffe ()
	{
		for (int n = 0; n < FOOD_MAX; n++) {
			if (food_state [n] == FOOD_STATE.DOWN) {
				return foods [n];
			}
		}
		
		return null;
	}
	
	public bool FoodGiraffeEnable (bool enable)
	{

		for (int n = 0; n < FOOD_MAX; n++) {
			// With enable set, only ENABLE slots run; every other slot is stopped.
			if (enable && food_state [n] == FOOD_STATE.ENABLE) {
				foods [n].Run ();
			} else {
				foods [n].Stop ();
			}
		}


		return false;
	}
	
	public void AllGiraffeControl (bool enable)
	{
		for (int n = 0; n < FOOD_MAX; n++) {
			if (enable) {
				running = true;
				// Special slots come back only while switched on, as in Run.
				foods [n].gameObject.SetActive (n < TWEET_GIRAFFE_ID || Data.tweet_giraffe_enabled [n - TWEET_GIRAFFE_ID] == Data.YES);
			} else {
				running = false;
				foods [n].gameObject.SetActive (false);
			}
		}
	}
	
	public void TweetGiraffeActive ()
	{
		// Using the offer zeroes each charging normal slot's start so it wakes next update,
		// revives switched-off special slots, then hides the offer for twice TWEET_CHARGE_TIME.
		if (tweet_enabled) {
			for (int n = 0; n < FOOD_MAX; n++) {
				if (n < TWEET_GIRAFFE_ID) {
					if (food_state [n] == FOOD_STATE.CHARGE) {
						food_time [n] = 0;
					}
				} else {
					if (Data.tweet_giraffe_enabled [n - TWEET_GIRAFFE_ID] == Data.NO) {
						Data.ChangeTweetGiraffe (n - TWEET_GIRAFFE_ID, Data.YES);
						
						food_state [n] = FOOD_STATE.CHARGE;
						food_time [n] = 0;

						foods [n].Stop ();
						foods [n].gameObject.SetActive (true);
					}
				}
			}
			
			tweet_enabled = false;
			tweet_time = System.DateTime.Now.Ticks + TWEET_CHARGE_TIME * 2;
			
			tweet_spec.color = new Color (1f, 1f, 1f, 0f);
		}
		
	}

	public void GiraffeRecover ()
	{
		Debug.Log ("rvAdPlayed");
		if (Data.level > 0 && Data.level < Data.LEVEL_NORMAL_MAX) {
			for (int n = 0; n < FOOD_MAX; n++) {
				if (foods[n].gameObject.activeSelf && food_state [n] == FOOD_STATE.CHARGE) {
					// Stored as 1, not 0: on the next Run the slot stays in CHARGE and wakes at
					// once, while 0 would make Run start a fresh charge.
					food_time [n] = 1;
					
					PlayerPrefs.SetString ("FOOD_CHARGE_TIME_" + n, food_time [n].ToString ());
					PlayerPrefs.SetString ("FOOD_CHARGE_LIMIT_" + n, food_limit [n].ToString ());				
				}
			}
		}
		PlayerPrefs.Save ();
	}

	public bool ChkVideoReward()
	{
		// Update hides the reward icon whenever this returns false.
		if (Data.level > 0 && Data.level < Data.LEVEL_NORMAL_MAX && Data.exp < Data.LEVEL_EXP[Data.level + 1]) {
			return true;
		}
		return false;
	}
}
