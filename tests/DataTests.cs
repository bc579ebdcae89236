using UnityEngine;
using Xunit;

public class DataTests : GameTest
{
	[Fact]
	public void UpdateExpPastTheThresholdLevelsUpAndUnlocks()
	{
		Data.Init();

		Data.UpdateExp(Data.LEVEL_EXP[0] + 5);

		Assert.Equal(1, Data.level);
		Assert.Equal(0, Data.exp);
		Assert.Equal(Data.YES, Data.giraffe_enabled[1]);
		Assert.Equal(1, PlayerPrefs.GetInt("GIRAFFE_LEVEL"));
	}
}
