/*
 * Plays the cartoon scene and the screens that lead into it, through the game's own taps and
 * waits. Strips unlock by solved quizzes, and the alarm popup schedules daily quiz notifications
 * into the pending list in the save folder. A launch by notification opens the Delivery scene, and
 * the tests also cover the review popup and the link to gacha. Each test seeds progress with
 * Solved, boots, then checks scene names, shown text and saved tables. Relaunch clears static
 * state before booting, so only the save folder, notifications included, carries over between
 * launches.
 */
using System;
using System.Linq;
using UnityEngine;
using VoxelBusters.NativePlugins;
using Xunit;

public class CatoonTest : PlayTest
{
	/// <summary>
	/// Statics are reset first so the boot behaves as a fresh launch reading only saved state; the
	/// flag is set before Boot so the launch starts with it.
	/// </summary>
	static void Relaunch(bool byNotification)
	{
		ResetStatics();
		Player.Scenes.LaunchByNotification = byNotification;
		Player.Game.Boot();
		Wait(1);
	}

	[Fact]
	public void StripsOpenByProgressAndTheStudyResultOpensTheOneItUnlocks()
	{
		// Three solves open the first strip but not the one needing five, so the locked caption is
		// shown yet cannot be tapped: Player.Game.Tap returns false for it.
		Solved(3);
		Boot();
		Tap("만화");
		Assert.True(Shows("[아재의 탄생]"));
		Assert.True(Shows("(5문제 획득 후 열립니다!)"));
		Assert.True(Shows("(다음 업데이트를 기다려주세요!)"));
		Assert.False(Player.Game.Tap("5문제 획득 후 열립니다!"));
		Tap("아재의 탄생");
		Assert.True(Shows("(아재의 탄생 만화)"));
		Tap("닫기");
		Assert.False(Shows("(아재의 탄생 만화)"));
		Tap("닫기");
		Assert.Equal("Title", Host.CurrentScene);

		Tap("공부하기");
		Wait(1);
		// These letters answer the quiz study opens on; after the class bar settles at 30 of 290,
		// the result's Next leads to the strip this solve unlocks.
		Tap("우"); Tap("하"); Tap("하");
		Wait(1.2f);
		Assert.Contains("<ClassBar: 30/290>", Screen());
		Wait(5);
		Tap("다음");
		Assert.Equal("Catoon", Host.CurrentScene);
		Assert.True(Shows("(고양이와의 만남 만화)"));
		Assert.True(Shows("[고양이와의 만남]"));
		Tap("닫기");
		// Closing the strip and then the list returns to StudyGame, where the strips were reached
		// from, unlike the first half, which returned to Title.
		Tap("닫기");
		Assert.Equal("StudyGame", Host.CurrentScene);
	}

	[Fact]
	public void AlarmSchedulesOneDistinctQuizADayAndCancelClearsThem()
	{
		Boot();
		Tap("옵션");
		Tap("알람 신청");
		Assert.Equal("Catoon", Host.CurrentScene);
		Assert.True(Shows("(알람을 켜주게 만화)"));
		Tap("알람 신청");
		Assert.True(Player.Game.Type("3"));
		// Pick takes an entry index, not a value: hour 23 and minute entry 5 give the 23:50 fire
		// time checked below.
		Assert.True(Player.Game.Pick("hour", 23));
		Assert.True(Player.Game.Pick("minute", 5));
		// Read before setting, so the today check compares against the moment the alarm was set.
		var now = DateTime.Now;
		Tap("설정");
		Assert.True(Shows("알람이 설정 되었습니다!"));

		var pending = NPBinding.NotificationService.Pending();
		// With 3 days, an alarm set before 23:50 also fires today, giving 4 notifications from
		// today to day+3; set later, it gives 3 from tomorrow. For example, set at 10:00 gives 4,
		// the first at today 23:50.
		bool today = now < now.Date.AddHours(23).AddMinutes(50);
		Assert.Equal(today ? 4 : 3, pending.Count);
		Assert.Equal(now.Date.AddDays(today ? 0 : 1).AddHours(23).AddMinutes(50), pending[0].FireDate);
		Assert.Equal(now.Date.AddDays(3).AddHours(23).AddMinutes(50), pending.Last().FireDate);
		// Each notification carries a different quizNo, and only the last is marked isLast=yes and
		// holds the farewell text.
		Assert.Equal(pending.Count, pending.Select(n => n.UserInfo["quizNo"]).Distinct().Count());
		Assert.Equal(Enumerable.Repeat("no", pending.Count - 1).Concat(new[] { "yes" }), pending.Select(n => (string)n.UserInfo["isLast"]));
		Assert.Contains("마지막 배달이네", pending.Last().AlertBody);
		Assert.True(System.IO.File.Exists(System.IO.Path.Combine(SaveDir, "notifications")));

		Tap("닫기");
		Tap("알람 신청");
		Tap("취소");
		Assert.True(Shows("모든 알람이 해제되었습니다!"));
		Assert.Empty(NPBinding.NotificationService.Pending());

		// An empty days field leaves the popup open and the alarms set before; more days than
		// quizzes give each quiz once.
		Tap("닫기");
		// A 3-day alarm is set again so that the empty-field attempt has alarms to leave in place.
		Tap("알람 신청");
		Player.Game.Type("3");
		Tap("설정");
		Tap("닫기");
		Tap("알람 신청");
		Player.Game.Type("");
		Tap("설정");
		// pending still holds the count of the first 3-day setting, so equality shows the empty
		// field changed nothing; [설정] on screen shows the popup stayed open.
		Assert.Equal(pending.Count, NPBinding.NotificationService.Pending().Count);
		Assert.Contains("[설정]", Screen());
		Player.Game.Type("60");
		Tap("설정");
		pending = NPBinding.NotificationService.Pending();
		// Sixty days ask for more notifications than there are quizzes, yet no quiz repeats: 45
		// distinct quizzes when today counts, 44 otherwise.
		Assert.Equal(today ? 45 : 44, pending.Select(n => n.UserInfo["quizNo"]).Distinct().Count());
		Tap("닫기");
		Tap("닫기");
		Assert.False(Shows("(알람을 켜주게 만화)"));
	}

	[Fact]
	public void LaunchByNotificationDeliversTheQuizAndCoinsThenTheLastLeadsToOptions()
	{
		Solved(1);
		Boot();
		Tap("옵션");
		Tap("알람 신청");
		Tap("알람 신청");
		Player.Game.Type("2");
		Player.Game.Pick("hour", 0);
		Tap("설정");
		// The earliest pending notification is the one the relaunch delivers, so its quiz is
		// looked up before the launch consumes it, along with the coins at that point.
		var first = NPBinding.NotificationService.Pending().First();
		var quiz = DBController.quizDB[(string)first.UserInfo["quizNo"]];
		int coins = DBController.getUserNumber("coin");

		Relaunch(true);
		Assert.Equal("Delivery", Host.CurrentScene);
		Assert.True(Shows(quiz["quiz"].AsString));
		Assert.False(Shows(quiz["answer"].AsString));
		// Delivery adds 300 coins and keeps the answer hidden until 정답 보기 is tapped.
		Assert.Equal(coins + 300, DBController.getUserNumber("coin"));
		Tap("정답 보기");
		Assert.True(Shows(quiz["answer"].AsString));
		Assert.False(Shows("[정답 보기]"));
		Tap("다음 문제");
		Assert.Equal("StudyGame", Host.CurrentScene);

		Relaunch(true);
		// Pending is empty after the second launch, so this delivery was the marked last one: its
		// Next goes to Title with the alarm-release option instead of StudyGame.
		Assert.Empty(NPBinding.NotificationService.Pending());
		Assert.True(Shows("[배달 연장  / (메인으로)]"));
		Tap("다음 문제");
		Wait(1);
		Assert.Equal("Title", Host.CurrentScene);
		Assert.True(Shows("[알람 해제]"));

		// With nothing left pending, a launch flagged as by notification lands on Title.
		Relaunch(true);
		Assert.Equal("Title", Host.CurrentScene);
	}

	[Fact]
	public void ReviewSavesYesAndOpensTheStoreOrSavesNoOnClose()
	{
		Solved(4);
		Boot();
		Tap("만화");
		Tap("고양이와의 만남");
		Tap("별점 주기");
		Host.Printed.Clear();
		// Rating opens the store link and saves yes; closing the popup instead saves no, which
		// survives a static reset and a fresh initDB.
		Tap("평가하기");
		Assert.Contains(Host.Printed, l => l.StartsWith("[열기] market://details"));
		Assert.False(Shows("[평가하기]"));
		Assert.Equal("yes", DBController.optionDB["review"]["value"].AsString);

		Tap("별점 주기");
		Tap("닫기");
		Assert.False(Shows("[평가하기]"));
		Assert.True(Shows("(고양이와의 만남 만화)"));
		ResetStatics();
		DBController.initDB();
		Assert.Equal("no", DBController.optionDB["review"]["value"].AsString);
	}

	[Fact]
	public void GachaCatoonLeadsToGachaOrCloses()
	{
		// Twenty-nine solves unlock this strip, which first shows the gacha popup; closing it
		// reveals the strip, while its button moves to the Gacha scene.
		Solved(29);
		Boot();
		Tap("만화");
		Tap("박교수의 수다");
		Assert.True(Shows("박교수의 유물 뽑기!"));
		Tap("닫기");
		Assert.False(Shows("박교수의 유물 뽑기!"));
		Assert.True(Shows("(박교수의 수다 만화)"));
		Tap("닫기");
		Tap("닫기");
		Wait(1);
		Tap("만화");
		Tap("박교수의 수다");
		Tap("뽑기하러 가기");
		Assert.Equal("Gacha", Host.CurrentScene);
	}
}
