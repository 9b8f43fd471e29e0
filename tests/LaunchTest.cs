using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class LaunchTest : PlayTest
{
	string saved(string table) { return File.ReadAllText(Path.Combine(SaveDir, "bdb_" + table)); }

	[Fact]
	public void FirstLaunchWritesOptionDefaultsAndShowsTheOpeningOnce()
	{
		Player.Game.Boot();
		Player.Game.Wait(1);
		Assert.Equal("Opening", Host.CurrentScene);
		Assert.Equal(45, DBController.quizDB.getSize());
		Assert.True(DBController.catoonDB.getSize() > 0 && DBController.artifactDB.getSize() > 0);
		var options = saved("optionDB");
		foreach (var row in new[] { "\"sound_bg\", \"value\":true", "\"sound_fx\", \"value\":true", "\"opening\", \"value\":false", "\"examMaxScore\", \"value\":0" })
			Assert.Contains(row, options);
		Tap("건너뛰기");
		Assert.Contains("Class1 / 0문제 획득 / 평민아재", Screen());
		ResetStatics();
		Player.Game.Boot();
		Player.Game.Wait(1);
		Assert.Equal("Title", Host.CurrentScene);
	}

	// A save with solved quizzes but no user numbers yet (an older version's save) is given 100
	// coins per grade level once; the next launch keeps them and gives none again.
	[Fact]
	public void FirstRunCoinsFollowTheGradeLevelOnce()
	{
		Solved(20);
		File.Delete(Path.Combine(SaveDir, "bdb_numberDB"));
		ResetStatics();
		Boot();
		Assert.Equal(6, DBController.getCurrentGradeLevel());
		Assert.Contains("600", Screen());
		ResetStatics();
		Boot();
		Assert.Contains("Class1 / 20문제 획득 / 예비군아재", Screen());
		Assert.Equal(600, DBController.getUserNumber("coin"));
	}
}
