/*
 * Drives the title scene, the opening tutorial, the options popup and the back-button stack,
 * checking screen text, scene changes, sound state and the option file on disk. options() reads
 * the saved file itself, so its assertions check what was written, not what is held in memory.
 * Back presses the device back key, runs one command's frames and waits half a second for popups
 * to settle. Seeded progress is written before booting so the title reads it as a new launch.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class TitleTest : PlayTest
{
	string options() { return File.ReadAllText(Path.Combine(SaveDir, "bdb_optionDB")); }
	static void Back() { Player.Game.Back(); Player.Game.Run(Player.Game.FramesPerCommand); Wait(0.5f); }
	static SoundHolder sound() { return Host.Roots.First().GetComponentInChildren<SoundHolder>(); }

	[Fact]
	public void TitleShowsProgressAndRefusesExamAndGachaBeforeClass2()
	{
		Solved(12, 2);
		DBController.optionDB["examMaxScore"]["value"].AsInt = 4321;
		DBController.optionDB.saveToFile();
		// The option and collection tables were written to files; resetting statics makes Boot
		// read them back.
		ResetStatics();
		Boot();
		Assert.Contains("Class1 / 12문제 획득 / 아재이병", Screen());
		Assert.Contains("최고점수 4321점", Screen());
		Tap("시험보기");
		// Entry needs 30 solved quizzes, and 30 - 12 = 18 are still missing.
		Assert.Contains("기출문제 Class1 수료 후 입장 가능합니다. / 기출문제에서 18문제를 더 획득 하세요!", Screen());
		Tap("닫기");
		Tap("뽑기");
		Assert.Contains("기출문제 30번문제 획득 후 입장 가능합니다. / 기출문제에서 18문제를 더 획득 하세요!", Screen());
		Tap("닫기");
		// Both refusals were closed, so no refusal text is left on screen.
		Assert.False(Shows("획득 하세요"));
		Tap("공부하기");
		Assert.Equal("StudyGame", Host.CurrentScene);
	}

	// Quiz 31 (index 30) is the first of class 2: 30 solved opens both the exam and the gacha.
	[Fact]
	public void ThirtySolvedOpensExamAndGacha()
	{
		Solved(30);
		Boot();
		Assert.Contains("Class2 / 30문제 획득 / 하수아재", Screen());
		Tap("시험보기");
		Assert.Equal("ExamGame", Host.CurrentScene);
		// Booting Title again returns to the title scene after the exam scene.
		Boot("Title");
		Wait(0.3f);
		Tap("뽑기");
		Assert.Equal("Gacha", Host.CurrentScene);
	}

	[Fact]
	public void OpeningTutorialStoresBothQuizzesAndEndsAtTitle()
	{
		Boot("Opening");
		Tap("튜토리얼");
		Assert.Contains("왕이 넘어지면?", Screen());
		Tap("콩");
		Assert.Contains("콩", Screen());
		Tap("지우기");
		Tap("킹");
		Tap("콩");
		Wait(1);
		Assert.Contains("(김부장: 크흡..!)", Screen());
		Tap("킹");
		Assert.Contains("킹콩", Screen());
		Wait(2.5f);
		Assert.Contains("공이 웃으면?", Screen());
		Assert.DoesNotContain("킹콩", Screen());
		Tap("풋");
		Tap("볼");
		Wait(3.5f);
		Assert.Equal(new[] { "(만화: 아재개그의 길은 이제 시작이다)", "[타이틀로]", "[건너뛰기]" }, Screen());
		// Only the two tutorial quizzes are stored, each with three stars.
		Assert.Equal(2, DBController.collectionDB.getSize());
		Assert.Equal(3, DBController.collectionDB.getRow("quizNo", "1")["grade"].AsInt);
		Assert.Equal(3, DBController.collectionDB.getRow("quizNo", "2")["grade"].AsInt);
		Tap("타이틀로");
		Assert.Equal("Title", Host.CurrentScene);
		Assert.Contains("\"opening\", \"value\":true", options());
	}

	[Fact]
	public void SkipSavesTheOpeningFlagAndGoesToTitle()
	{
		Boot("Opening");
		Tap("튜토리얼");
		Tap("건너뛰기");
		Assert.Equal("Title", Host.CurrentScene);
		Assert.Contains("\"opening\", \"value\":true", options());
		// Skipping the tutorial saves the opening flag but stores no quizzes.
		Assert.Equal(0, DBController.collectionDB.getSize());
	}

	[Fact]
	public void OptionsToggleSoundsAndOpenAlarmAndFanPage()
	{
		Boot();
		Tap("옵션");
		Assert.True(sound().Bgm.isPlaying);
		Tap("배경음악 ON");
		Tap("효과음 ON");
		Assert.Contains("[배경음악 OFF]", Screen());
		Assert.False(sound().Bgm.isPlaying);
		Assert.True(sound().Button.mute);
		Assert.Contains("{\"name\":\"sound_bg\", \"value\":false}", options());
		Tap("팬페이지");
		Assert.Contains("아재들 모여라!", Screen());
		Assert.Contains("\"fanpage\", \"value\":\"yes\"", options());
		Tap("닫기");
		// The saved choice is applied again on the next visit.
		Boot("Title");
		Wait(0.2f);
		Assert.False(sound().Bgm.isPlaying);
		Tap("옵션");
		Tap("알람 신청");
		Assert.Equal("Catoon", Host.CurrentScene);
		Assert.True(DrariTix.Catoon.CatoonController.isDirectOpen);
		Tap("알람 신청");
		Player.Game.Type("2");
		Tap("설정");
		Tap("닫기");
		Tap("닫기");
		Tap("닫기");
		Wait(1);
		Tap("옵션");
		Tap("알람 해제");
		Assert.Contains("모든 알람이 해제되었습니다! / 다시 신청하려면 옵션메뉴를 이용해주세요!", Screen());
		Assert.False(Shows("오프닝 다시보기"));
		// Turning alarms off leaves no pending notifications.
		Assert.Empty(VoxelBusters.NativePlugins.NPBinding.NotificationService.Pending());
	}

	// Back runs the newest stacked action only: the fan page, then the options, then with nothing
	// stacked the exit popup.
	[Fact]
	public void BackClosesTheTopPopupFirst()
	{
		Boot();
		Tap("옵션");
		Tap("팬페이지");
		Back();
		Assert.False(Shows("아재들 모여라!"));
		Assert.Contains("[배경음악 ON]", Screen());
		Back();
		Assert.False(Shows("배경음악"));
		Assert.False(Shows("벌써가는가?"));
		Back();
		Assert.True(Shows("벌써가는가?") || Shows("게임하나 추천함세!"));
	}
}
