/*
 * Holds the game's progress and settings in static fields, loads them from PlayerPrefs in Init and
 * writes changes back through small methods, most of which call PlayerPrefs.Save at once. Init
 * must run before anything else is used: it picks the language prefix, sums EXP_MAX, reads every
 * saved key and applies the per-turn feeding bonus. Experience comes in through UpdateExp, which
 * levels up and unlocks giraffes. SaveEndingState and SetLevel unlock the two giraffes beyond
 * LEVEL_NORMAL_MAX. GameRetry starts a new turn but keeps unlocks, totals and the turn count.
 * Flags are ints compared against YES and NO.
 */
using UnityEngine;

public class Data
{
	/// <summary>
	/// Stored as its int value under ENDING_PHASE. NONE is 0, so a fresh install with no saved key
	/// reads as no ending in progress.
	/// </summary>
	public enum ENDING
	{
		NONE,
		PHASE_1,
		PHASE_2,
		LAST,
	}

	public static int YES = 1,
					  NO = 0;
	/// <summary>
	/// Init fills this by adding up LEVEL_EXP, so it is a usable cap for UpdateExp only after Init
	/// has run.
	/// </summary>
	public static int EXP_MAX = 0;

	public static int TWEET_GIRAFFE = 10;
	/// <summary>
	/// Food giraffes plus tweet giraffes: 10 + 10 = 20.
	/// </summary>
	public static int GIRAFFE_FOOD_MAX = 10 + TWEET_GIRAFFE;
	public static int LEVEL_NORMAL_MAX = 11;
	/// <summary>
	/// Two slots past the normal levels, 13 in all. They hold the giraffes unlocked by the two
	/// endings, at indices 11 and 12, and giraffe_enabled is sized by this value.
	/// </summary>
	public static int LEVEL_MAX = LEVEL_NORMAL_MAX + 2;
	/// <summary>
	/// Experience needed to leave each level, indexed by the current level. It has 13 entries, so
	/// LEVEL_EXP[level] is valid for levels 0 to 12.
	/// </summary>
	public static int[] LEVEL_EXP = new int[] {30, 60, 100, 200, 400, 500,
											   500, 500, 600, 600, 600, 600,
											   600};
	/// <summary>
	/// Experience per feeding. Init and GameRetry double it on later turns: 3 on turn 0, 6 on turn
	/// 1 and 12 from turn 2 on.
	/// </summary>
	public static int GIRAFFE_EXP = 3;
	public static int TOTAL_GIRAFFE_MAX = 999999;

	public static float[] LEVEL_H = new float[] { 4.2f, 6.8f, 4.3f, 8.1f, 14.9f, 11.5f,
												  15.1f, 13.9f, 7.5f, 7.2f, 5.4f, 3.3f,
												  9.1f};
	public static int[] LEVEL_W =   new int[] {527, 631, 707, 962, 1217, 2281,
											   2459, 2104, 1442, 1910, 2509, 711,
											   1169};

	public static int level = 0,
					  exp = 0,
					  total_exp = 0;
	public static int total_giraffe_count = 0;
	public static int game_turn = 0;

	public static int volume_off = NO;
	public static int review_no = NO;

	public static int[] giraffe_enabled = new int[LEVEL_MAX];
	public static int[] tweet_giraffe_enabled = new int[TWEET_GIRAFFE];
	/// <summary>
	/// Keys GameRetry deletes at a new turn. Only the level and the current exp are reset, so
	/// totals, unlocks and settings survive.
	/// </summary>
	public static string[] INIT_DATA_STR = new string[] 
																{"GIRAFFE_LEVEL",  	
																 "GIRAFFE_EXP", 
																 };
	public static ENDING ending = ENDING.NONE;
	public static ENDING ENDING_BAD = ENDING.NONE;

	public static bool amazon = false;
	/// <summary>
	/// Language suffix set by Init: empty for Japanese, "_es" for Spanish and Portuguese, "_en" for
	/// every other language. GetTweetStr and Ending use it to pick text and sprite names.
	/// </summary>
	public static string prefix = string.Empty;

	public static string TITLE_JP = "[僕きりん] ";
	public static string TITLE_EN = "I am Giraffe! ";

	//	iPhone

	public static string APP_IOS = "iPhoneアプリ ";
	public static string LINK_IOS_JP = "https://itunes.apple.com/jp/app/idYOUR_APP_STORE_ID";
	public static string LINK_IOS_EN = "https://itunes.apple.com/en/app/idYOUR_APP_STORE_ID";
	public static string LINK_IOS_ES = "https://itunes.apple.com/es/app/idYOUR_APP_STORE_ID";
	public static string LINK_IOS_PT = "https://itunes.apple.com/pt/app/idYOUR_APP_STORE_ID";
	public static string TAG_IOS_JP = " #bokukirin";
	public static string TAG_IOS_EN = " #iamgiraffe";

	// Android

	public static string APP_ANDROID = "Androidアプリ ";
	public static string LINK_ANDROID_JP = "https://play.google.com/store/apps/details?id=com.Renlevel.Giraffe&hl=ja";
	public static string LINK_ANDROID_EN = "https://play.google.com/store/apps/details?id=com.Renlevel.Giraffe&hl=en";
	public static string LINK_ANDROID_ES = "https://play.google.com/store/apps/details?id=com.Renlevel.Giraffe&hl=es";
	public static string LINK_ANDROID_PT = "https://play.google.com/store/apps/details?id=com.Renlevel.Giraffe&hl=pt";
	public static string TAG_ANDROID_JP = " #bokukirin";
	public static string TAG_ANDROID_EN = " #iamgiraffe";

	/* Game Init */
	public static void Init()
	{
		if (Application.systemLanguage == SystemLanguage.Spanish
			|| Application.systemLanguage == SystemLanguage.Portuguese)
		{
			prefix = "_es";
		}
		else if (Application.systemLanguage != SystemLanguage.Japanese)
		{
			prefix = "_en";
		}

		for (int i = 0; i < LEVEL_EXP.Length; i++)
		{
			EXP_MAX += LEVEL_EXP[i];
		}

		// PlayerPrefs.GetInt returns 0 for a missing key, so a first launch starts at level 0 with
		// no experience, sound on and no ending.
		level = PlayerPrefs.GetInt("GIRAFFE_LEVEL");
		exp = PlayerPrefs.GetInt("GIRAFFE_EXP");
		total_exp = PlayerPrefs.GetInt("GIRAFFE_TOTAL_EXP");
		total_giraffe_count = PlayerPrefs.GetInt("TOTAL_GIRAFFE_COUNT");
		game_turn = PlayerPrefs.GetInt("GAME_TURN");
		volume_off = PlayerPrefs.GetInt("VOLUME_OFF");
		review_no = PlayerPrefs.GetInt("REVIEW_NO");
		ending = (ENDING)PlayerPrefs.GetInt("ENDING_PHASE");

		for (int i = 0; i < LEVEL_MAX; i++)
		{
			giraffe_enabled[i] = PlayerPrefs.GetInt("GIRAFFE_ENABLED_" + i);
		}

		for (int i = 0; i < TWEET_GIRAFFE; i++)
		{
			tweet_giraffe_enabled[i] = PlayerPrefs.GetInt("TWEET_GIRAFFE_ENABLED_" + i);
		}
		
		// The first giraffe is always available, even on a first launch where no GIRAFFE_ENABLED_
		// key exists.
		giraffe_enabled[0] = YES;

		// Rebuilds the bonus GameRetry applied before the app closed: turn 1 doubles 3 to 6, and
		// turn 2 or later doubles again to 12.
		if (game_turn > 0)
		{
			GIRAFFE_EXP *= 2;

			if (game_turn > 1)
			{
				GIRAFFE_EXP *= 2;			
			}
		}
	}

	/// <summary>
	/// Records the phase in memory and in storage. Reaching LAST also unlocks this turn's extra
	/// giraffe: index 11 on even turns and 12 on odd ones, matching the A and B finales chosen in
	/// Ending.
	/// </summary>
	public static void SaveEndingState(ENDING phase)
	{
		ending = phase;
		PlayerPrefs.SetInt("ENDING_PHASE", (int)phase);

		if (ending == ENDING.LAST)
		{
			if (game_turn % 2 == 0)
			{
				giraffe_enabled[LEVEL_NORMAL_MAX] = YES;
				PlayerPrefs.SetInt("GIRAFFE_ENABLED_" + LEVEL_NORMAL_MAX, YES);
			}
			else
			{
				giraffe_enabled[LEVEL_NORMAL_MAX + 1] = YES;
				PlayerPrefs.SetInt("GIRAFFE_ENABLED_" + (LEVEL_NORMAL_MAX + 1), YES);
			}
			
		}

		PlayerPrefs.Save();
	}

	public static void RefuseReview()
	{
		review_no = YES;
		PlayerPrefs.SetInt("REVIEW_NO", YES);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Toggles mute, saves it and returns true when sound is now off.
	/// </summary>
	public static bool ChangeVolume()
	{
		bool result = true;

		if (volume_off == YES)
		{
			volume_off = NO;
			result = false;
		}
		else
		{
			volume_off = YES;
			result = true;
		}

		PlayerPrefs.SetInt("VOLUME_OFF", volume_off);
		PlayerPrefs.Save();

		return result;
	}

	/// <summary>
	/// Reports, without changing state, whether adding m would fill the current level's bar.
	/// Example: level 0, exp 25, m 5 gives 30 &gt;= 30, so true. At level 12 it is always false.
	/// </summary>
	public static bool CheckGaugeMax(int m)
	{
		if (level + 1 < LEVEL_MAX
			 && exp + m >= LEVEL_EXP[level])
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// index must be below TWEET_GIRAFFE (10). value is stored as given, normally YES or NO.
	/// </summary>
	public static void ChangeTweetGiraffe(int index, int value)
	{
		tweet_giraffe_enabled[index] = value;
		PlayerPrefs.SetInt("TWEET_GIRAFFE_ENABLED_" + index, value);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Adds m to the current level and to the clamped total. On reaching LEVEL_EXP[level] the level
	/// rises, exp restarts at 0 and any surplus is dropped. For example, level 0, exp 28 and m 3
	/// give 31, so the level becomes 1 with exp 0 and giraffe 1 unlocked. Nothing changes once the
	/// level is 12.
	/// </summary>
	public static bool UpdateExp(int m)
	{
		bool b = false;

		if (level + 1 < LEVEL_MAX)
		{
			exp += m;
	
			if (exp >= LEVEL_EXP[level])
			{
				exp = 0;
				level++;
				PlayerPrefs.SetInt("GIRAFFE_LEVEL", level);
				giraffe_enabled[level] = YES;
				PlayerPrefs.SetInt("GIRAFFE_ENABLED_" + level, YES);
			}
	
			PlayerPrefs.SetInt("GIRAFFE_EXP", exp);
	
			// total_exp grows by each gain, clamped to EXP_MAX (5,290 with the current table).
			if (total_exp + m <= EXP_MAX)
			{
				total_exp += m;
			}
			else
			{
				total_exp = EXP_MAX;
			}
	
			PlayerPrefs.SetInt("GIRAFFE_TOTAL_EXP", total_exp);
			PlayerPrefs.Save();
		}

		return b;
	}
	
	/// <summary>
	/// Sets the level directly and unlocks its giraffe; l must be below LEVEL_MAX. The current exp
	/// is left as it is.
	/// </summary>
	public static void SetLevel(int l)
	{
		level = l;
		PlayerPrefs.SetInt("GIRAFFE_LEVEL", level);
		giraffe_enabled[level] = YES;
		PlayerPrefs.SetInt("GIRAFFE_ENABLED_" + level, YES);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Cost of the current level, or 0 at level 12, where no further level exists.
	/// </summary>
	public static int GetNextExp()
	{
		if (level + 1 < LEVEL_MAX)
		{
			return LEVEL_EXP[level];
		}

		return 0;
	}

	/// <summary>
	/// Counts up to TOTAL_GIRAFFE_MAX and then stops, saving only when the count changed.
	/// </summary>
	public static void UpdateGiraffeCount()
	{
		if (total_giraffe_count < TOTAL_GIRAFFE_MAX)
		{
			total_giraffe_count++;
			PlayerPrefs.SetInt("TOTAL_GIRAFFE_COUNT", total_giraffe_count);
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// Starts a new turn. The turn count grows to at most 999, and level and exp return to 0 in
	/// memory and in storage. The feeding bonus doubles on turns 1 and 2 only, matching what Init
	/// rebuilds.
	/// </summary>
	public static void GameRetry()
	{
		if (game_turn < 999)
		{
			game_turn++;
			PlayerPrefs.SetInt("GAME_TURN", game_turn);		
		}

		for (int i = 0; i < INIT_DATA_STR.Length; i++)
		{
			PlayerPrefs.DeleteKey(INIT_DATA_STR[i]);
		}

		level = 0;
		exp = 0;

		PlayerPrefs.Save();

		if (game_turn == 1 || game_turn == 2)
		{
			GIRAFFE_EXP *= 2;
		}
	}

	public static string GetTweetStr()
	{
		 
		string str = string.Empty;

		// Japanese gets the Japanese title, label, link and tag. Portuguese is told apart from
		// Spanish by the system language, since both share "_es". Every other language gets the
		// English text. Only the Android links are used.
		if (prefix == string.Empty)
		{
			str = APP_ANDROID + TITLE_JP + LINK_ANDROID_JP + TAG_ANDROID_JP;
		}
		else if (Application.systemLanguage == SystemLanguage.Portuguese)
		{
			str = TITLE_EN + LINK_ANDROID_PT + TAG_ANDROID_EN;
		}
		else if (prefix == "_es")
		{
			str = TITLE_EN + LINK_ANDROID_ES + TAG_ANDROID_EN;
		}
		else
		{
			str = TITLE_EN + LINK_ANDROID_EN + TAG_ANDROID_EN;
		}

		Debug.Log(str);

		return str;
	}
}
