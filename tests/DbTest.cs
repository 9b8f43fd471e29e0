/*
 * Checks the saved tables and static data through DBController's static calls, made as the game
 * makes them. The tests cover options added on init, star totals turned into grade names and level
 * fractions, and the last quiz index with its exam class range. They also cover exam list
 * shuffling with bonus stars, and count tables written without plain quotes that read back.
 * Relaunch resets statics and runs initDB again, so each check after it sees only what reached the
 * bdb_ files in SaveDir.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

/// <summary>The saved tables and the quiz, cartoon and artifact data, through DBController as the game calls it.</summary>
public class DbTest : PlayTest
{
	/// <summary>
	/// Each table is saved under SaveDir as bdb_ plus its name, for example bdb_optionDB.
	/// </summary>
	string SaveFile(string table) { return Path.Combine(SaveDir, "bdb_" + table); }

	static void Relaunch()
	{
		ResetStatics();
		DBController.initDB();
	}

	// The first run itself (defaults, 100 coins per grade level) is LaunchTest's.
	[Fact]
	public void LaterInitsAddOnlyMissingOptionsAndResetCoinsWithoutSolves()
	{
		DBController.initDB();
		DBController.optionDB["sound_bg"]["value"].AsBool = false;
		DBController.optionDB.removeRow(new TaldaRix.JSONValue("combo"));
		DBController.optionDB.saveToFile();
		DBController.SetUserNumber("coin", 300);
		// The relaunch keeps the changed option and adds back only the missing combo row with 0,
		// making 9 options, while coins return to 0 because nothing is solved.
		Relaunch();
		Assert.Equal(9, DBController.optionDB.getSize());
		Assert.False(DBController.optionDB["sound_bg"]["value"].AsBool);
		Assert.Contains("\"combo\", \"value\":0", File.ReadAllText(SaveFile("optionDB")));
		Assert.Equal(0, DBController.getUserNumber("coin"));
	}

	[Fact]
	public void StarTotalsGiveGradeNameLevelAndRemainingFraction()
	{
		// 35 solves at the default stars give 105 stars, 3 each, which is grade level 9; fractions
		// are compared to three decimals, and 0 stars gives exactly 0.
		Solved(35);
		Assert.Equal(105, DBController.getTotalStar());
		Assert.Equal(9, DBController.getCurrentGradeLevel());
		Assert.Equal("중수아재", DBController.getCurrentGradeName());
		Assert.Equal(0.25f, DBController.remainPersenterForCurrentLevelUp(), 3);
		Assert.Equal(0.5f, DBController.remainPersentForLevelUp(15), 3);
		Assert.Equal(1f, DBController.remainPersentForLevelUp(20), 3);
		Assert.Equal(0f, DBController.remainPersentForLevelUp(0));
		Assert.Equal("아재유니버스", DBController.getGradeName(5000));
	}

	[Fact]
	public void LastQuizIndexAndExamClassFollowTheSolves()
	{
		DBController.initDB();
		Assert.Equal(0, DBController.GetLastQuizIndex());
		Solved(32);
		Assert.Equal(32, DBController.GetLastQuizIndex());
		var info = DBController.GetCurrentExamClassInfo(0);
		Assert.Equal(new[] { 32, 2, 30, 34 }, new[] { info.CurrentIndex, info.CurrentClass, info.MinIndex, info.MaxIndex });
		// The argument shifts the index from 32: +100 stops at the last index 44 (class 3, 35 to
		// 44) and −100 at 0 (class 1, 0 to 29). The classes are uneven, with 30, 5 and 10 quizzes.
		info = DBController.GetCurrentExamClassInfo(100);
		Assert.Equal(new[] { 44, 3, 35, 44 }, new[] { info.CurrentIndex, info.CurrentClass, info.MinIndex, info.MaxIndex });
		info = DBController.GetCurrentExamClassInfo(-100);
		Assert.Equal(new[] { 0, 1, 0, 29 }, new[] { info.CurrentIndex, info.CurrentClass, info.MinIndex, info.MaxIndex });

		// The highest solved quiz counts, not the number solved.
		DBController.collectionDB.addRow()["quizNo"].AsInt = 41;
		Assert.Equal(41, DBController.GetLastQuizIndex());

		// With no scene listening, the quiz index and the combo still change.
		DBController.ClearChangedCurrentQuizAction();
		DBController.ClearChangedCurrentComboAction();
		DBController.SetCurrentQuizIndexToLastIndex();
		DBController.AddCurrentCombo();
		// The index goes to 41, the highest solved quizNo just added, and the combo rises from 0
		// to 1 although the handlers were cleared.
		Assert.Equal(41, DBController.CurrentQuizIndex);
		Assert.Equal(1, DBController.CurrentCombo);
	}

	[Fact]
	public void ExamListShufflesTheSolvedAndBonusRaisesTheAnsweredUnderThree()
	{
		Solved(5, 2);
		var shown = new List<int>();
		Action<int> show = i => shown.Add(i);
		// The event is static, so the handler is removed in finally to keep it from collecting
		// indexes in later tests.
		DBController.OnChangedCurrentQuizIndexAction += show;
		try
		{
			DBController.SetExamQuizList();
			var list = DBController.ExamQuizList;
			// The list holds exactly the five solved indexes in some order, and its first entry is
			// announced as the current quiz.
			Assert.Equal(new[] { 0, 1, 2, 3, 4 }, list.OrderBy(i => i));
			Assert.Equal(list[0], shown.Last());

			// With the first quiz raised to grade 3, after three steps only the second and third
			// answered remain under 3, so they get bonus stars; BonusUpQuizList holds their index
			// plus one.
			DBController.collectionDB[DBController.quizDB[list[0]]["no"].AsString]["grade"].AsInt = 3;
			for (int i = 0; i < 3; i++) DBController.SetNextExamQuiz();
			DBController.BuildBonusUpExamQuiz();
			Assert.Equal(2, DBController.BonusUpStar);
			Assert.Equal(new[] { list[1] + 1, list[2] + 1 }, DBController.BonusUpQuizList);
		}
		finally
		{
			DBController.OnChangedCurrentQuizIndexAction -= show;
		}
		Relaunch();
		// Five quizzes at 2 stars, the first raised to 3 and two bonused to 3: 3 + 3 + 3 + 2 + 2 =
		// 13, read back after the relaunch.
		Assert.Equal(3 + 3 + 3 + 2 + 2, DBController.getTotalStar());
	}

	[Fact]
	public void EncryptedTablesReadBackAndCountsEditedWithoutTheirCodeReadZero()
	{
		Solved(3);
		DBController.SetUserNumber("coin", 250);
		DBController.addUserArtifact(7);
		DBController.addUserArtifact(7);
		// The count tables hold no double quote, so their text is not plain JSON, yet they read
		// back after the relaunch.
		foreach (var table in new[] { "numberDB", "collectionDB", "userArtifactDB" })
			Assert.DoesNotContain("\"", File.ReadAllText(SaveFile(table)));

		Relaunch();
		Assert.Equal(250, DBController.getUserNumber("coin"));
		Assert.Equal(2, DBController.getUserArtifactCount(7));
		Assert.Equal(3, DBController.collectionDB.getSize());

		// Values written straight into the rows and saved, bypassing SetUserNumber and
		// addUserArtifact, read as 0 after relaunch, and the coin stays 0 even after
		// addUserNumber.
		DBController.userNumberDB["coin"]["value"].AsInt = 9999;
		DBController.userArtifactDB["7"]["count"].AsInt = 50;
		DBController.userNumberDB.saveToFile();
		DBController.userArtifactDB.saveToFile();
		Relaunch();
		Assert.Equal(0, DBController.getUserNumber("coin"));
		Assert.Equal(0, DBController.getUserArtifactCount(7));
		DBController.addUserNumber("coin", 100);
		Assert.Equal(0, DBController.getUserNumber("coin"));
	}
}
