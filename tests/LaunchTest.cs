using Xunit;

public class LaunchTest : PlayTest
{
	[Fact]
	public void FirstLaunchLoadsDataAndGoesToTitle()
	{
		Boot();
		Assert.Equal("Title", UnityEngine.Host.CurrentScene);
		Assert.True(DBController.quizDB.getSize() >= 40);
		Assert.Equal(true, DBController.optionDB["sound_bg"]["value"].AsBool);
	}
}
