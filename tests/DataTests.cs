// The rules in Data that the jobs rest on: levels, the gauge's top, retries, the ending's unlock, the language.
using UnityEngine;
using Xunit;

public class DataTests : GameTest
{
	[Fact]
	public void UpdateExpPastTheThresholdLevelsUpAndUnlocks()
	{
		Data.Init();

		// This is five past the first threshold, yet exp ends at 0, so the surplus is dropped
		// rather than carried into level 1, and the new level reaches PlayerPrefs at once.
		Data.UpdateExp(Data.LEVEL_EXP[0] + 5);

		Assert.Equal(1, Data.level);
		Assert.Equal(0, Data.exp);
		Assert.Equal(Data.YES, Data.giraffe_enabled[1]);
		Assert.Equal(1, PlayerPrefs.GetInt("GIRAFFE_LEVEL"));
	}

	[Fact]
	public void LevelUpComesExactlyAtTheThreshold()
	{
		Data.Init();

		Data.UpdateExp(Data.LEVEL_EXP[0] - 1);
		Assert.Equal(0, Data.level);
		// With exp one short of the threshold, an argument of 0 leaves the gauge short and 1 fills
		// it, so the argument counts as exp on top of the current amount.
		Assert.False(Data.CheckGaugeMax(0));
		Assert.True(Data.CheckGaugeMax(1));

		Data.UpdateExp(1);
		Assert.Equal(1, Data.level);
		Assert.Equal(0, Data.exp);
		// GIRAFFE_TOTAL_EXP keeps the sum over both calls (threshold minus one, plus one) even
		// though exp itself went back to 0.
		Assert.Equal(Data.LEVEL_EXP[0], PlayerPrefs.GetInt("GIRAFFE_TOTAL_EXP"));
	}

	[Fact]
	public void TopLevelTakesNoExpAndNeverFillsTheGauge()
	{
		Data.Init();
		// LEVEL_MAX - 1 is the top level, where exp is ignored, the gauge never counts as full and
		// GetNextExp gives 0 instead of a threshold.
		Data.SetLevel(Data.LEVEL_MAX - 1);

		Data.UpdateExp(1000);

		Assert.Equal(Data.LEVEL_MAX - 1, Data.level);
		Assert.Equal(0, Data.exp);
		Assert.False(Data.CheckGaugeMax(1000));
		Assert.Equal(0, Data.GetNextExp());
	}

	[Fact]
	public void RetryDoublesTheRateTwiceAndWipesOnlyProgress()
	{
		Data.Init();
		Data.SetLevel(5);
		Data.UpdateExp(3);
		// This raises the absorbed count to 1, which must still be saved after the retry.
		Data.UpdateGiraffeCount();

		// One retry moves to turn 1, drops level and exp and doubles the rate to 6, but keeps
		// unlocked giraffes, the absorbed count and the turn in PlayerPrefs.
		Data.GameRetry();

		Assert.Equal(1, Data.game_turn);
		Assert.Equal(0, Data.level);
		Assert.Equal(6, Data.GIRAFFE_EXP);
		Assert.Equal("", PlayerPrefs.GetString("GIRAFFE_LEVEL"));
		Assert.Equal("", PlayerPrefs.GetString("GIRAFFE_EXP"));
		Assert.Equal(Data.YES, PlayerPrefs.GetInt("GIRAFFE_ENABLED_5"));
		Assert.Equal(1, PlayerPrefs.GetInt("TOTAL_GIRAFFE_COUNT"));
		Assert.Equal(1, PlayerPrefs.GetInt("GAME_TURN"));

		// Turns 2 and 3 both give 12, so the rate doubles only twice and then stays.
		Data.GameRetry();
		Data.GameRetry();
		Assert.Equal(12, Data.GIRAFFE_EXP);
	}

	[Fact]
	public void RateOfALaterTurnIsRestoredAtLaunch()
	{
		// The rate comes from the saved turn when Init runs, so a launch on turn 2 gets 12 without
		// any retry in this run.
		Save("GAME_TURN=2");

		Data.Init();

		Assert.Equal(12, Data.GIRAFFE_EXP);
	}

	[Fact]
	public void EndingUnlocksTheGiraffeOfTheTurnsParity()
	{
		Data.Init();
		// PHASE_1 unlocks nothing; LAST unlocks LEVEL_NORMAL_MAX on turn 0 and LEVEL_NORMAL_MAX +
		// 1 on turn 1, and it saves the phase as 3.
		Data.SaveEndingState(Data.ENDING.PHASE_1);
		Assert.Equal(Data.NO, Data.giraffe_enabled[Data.LEVEL_NORMAL_MAX]);

		Data.SaveEndingState(Data.ENDING.LAST);
		Assert.Equal(Data.YES, Data.giraffe_enabled[Data.LEVEL_NORMAL_MAX]);
		Assert.Equal(Data.NO, Data.giraffe_enabled[Data.LEVEL_NORMAL_MAX + 1]);

		Data.game_turn = 1;
		Data.SaveEndingState(Data.ENDING.LAST);
		Assert.Equal(Data.YES, PlayerPrefs.GetInt("GIRAFFE_ENABLED_" + (Data.LEVEL_NORMAL_MAX + 1)));
		Assert.Equal(3, PlayerPrefs.GetInt("ENDING_PHASE"));
	}

	[Theory]
	[InlineData(SystemLanguage.Japanese, "")]
	[InlineData(SystemLanguage.Spanish, "_es")]
	[InlineData(SystemLanguage.Portuguese, "_es")]
	[InlineData(SystemLanguage.English, "_en")]
	public void LanguageChoosesThePrefix(SystemLanguage language, string prefix)
	{
		// Japanese gives no suffix, Spanish and Portuguese share "_es", and English gives "_en".
		Application.systemLanguage = language;

		Data.Init();

		Assert.Equal(prefix, Data.prefix);
	}

	[Fact]
	public void TweetLinksPortugueseAndSpanishApart()
	{
		// Portuguese shares Spanish's prefix but gets its own store link, and the second check
		// runs with no new Init, so GetTweetStr reads the language each time it is called.
		Application.systemLanguage = SystemLanguage.Portuguese;
		Data.Init();
		Assert.Equal("I am Giraffe! " + Data.LINK_ANDROID_PT + " #iamgiraffe", Data.GetTweetStr());

		Application.systemLanguage = SystemLanguage.Spanish;
		Assert.Equal("I am Giraffe! " + Data.LINK_ANDROID_ES + " #iamgiraffe", Data.GetTweetStr());
	}
}
