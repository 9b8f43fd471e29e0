/*
 * Drives the exam scene. OpenExam solves 30 quizzes, stores a best score, boots and opens
 * ExamGame's start popup. The tests type answers letter by letter on the on-screen keyboard and
 * read the time bar from TimeController. They check scoring and the end on a wrong letter, time
 * per letter shrinking with quiz order, the item ad and three items, and a full 30-quiz run with
 * its bonus stars and coins.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ExamTest : PlayTest
{
	/// <summary>
	/// Spaces are removed because only letters are typed, each one tapped by its key's text.
	/// </summary>
	static string Answer() { return DBController.GetCurrentQuizInfo()["answer"].AsString.Replace(" ", ""); }

	static Button[] Keys() { return Find("Keyboard").GetComponent<KeyBoardController>().AnswerButtons; }

	static string Letter(Button key) { return key.GetComponentInChildren<Text>().text; }

	static void TypeLetters(string letters) { foreach (var c in letters) Tap(c.ToString()); }

	static float Bar { get { return TimeController.Instance.GetTimeBarMax(); } }

	/// <summary>
	/// Searches under every loaded root; First throws when no object has the name.
	/// </summary>
	static GameObject Find(string name) { return Host.Roots.SelectMany(r => Host.Walk(r, true)).First(g => g.name == name); }

	/// <summary>Title → exam with 30 quizzes solved at the given stars; the start popup is up.</summary>
	void OpenExam(int stars = 1, int maxScore = 0)
	{
		Solved(30, stars);
		// Saved to the file before Boot, so the game reads this best score on launch.
		DBController.optionDB["examMaxScore"]["value"].AsInt = maxScore;
		DBController.optionDB.saveToFile();
		Boot();
		Tap("시험보기");
		Wait(1);
		Assert.Equal("ExamGame", Host.CurrentScene);
	}

	[Fact]
	public void ExamRunScoresEndsOnWrongLetterRanksAndGivesBonusStars()
	{
		OpenExam();
		Assert.True(Shows("최고점수") && Shows("0점"));
		Tap("시작");
		Assert.Contains("3", Screen());
		// 3.2 s outlasts the countdown that starts at 3.
		Wait(3.2f);
		var first = DBController.GetCurrentQuizInfo()["no"].AsInt;
		TypeLetters(Answer());
		Assert.True(Shows("1점!"));
		Wait(6);
		Assert.True(Shows("문제 2"));
		var answer = Answer();
		// A key whose letter is not in the answer ends the run: the answer is shown, then the end
		// popup with 1 point and a new best of 1.
		Tap(Letter(Keys().First(k => !answer.Contains(Letter(k)))));
		Wait(1.5f);
		Assert.True(Shows(answer));
		Wait(2);
		Assert.True(Shows("시험 끝!") && Shows("1점") && Shows("최고점수 1점"));
		Assert.Equal(1, DBController.optionDB["examMaxScore"]["value"].AsInt);

		var coins = DBController.getUserNumber("coin");
		Tap("다시하기");
		Assert.True(Shows("랭킹") && Shows("1위 1점") && Shows("2위 -"));
		Tap("닫기");
		Assert.True(Shows("보너스 별!"));
		// 30 to 31 stars stays in one rank: no coins.
		Assert.Equal(coins, DBController.getUserNumber("coin"));
		Assert.True(Shows(first + "." + DBController.quizDB[first.ToString()]["quiz"].AsString));
		// The first quiz, answered right at 1 star, gets its bonus star and reaches grade 2.
		Assert.Equal(2, DBController.collectionDB[first.ToString()]["grade"].AsInt);
		Tap("닫기");
		Assert.True(Shows("[시작]") && Shows("1점"));
		Tap("메인으로");
		Tap("예");
		Wait(1);
		Assert.Equal("Title", Host.CurrentScene);
	}

	[Fact]
	public void TimePerLetterShrinksWithOrderAndTimeOutKeepsUnbeatenBest()
	{
		// A study replay played before leaves the game mode as collection.
		DBController.CurrentGameMode = GameMode.collection;
		OpenExam(maxScore: 5);
		Tap("시작");
		Wait(3.2f);
		Assert.Equal(240, DBController.CurrentExamAddTime);
		// At order 0 a letter is worth 240, and the bar holds at most three letters' worth, so a
		// 5-letter answer gives 720.
		Assert.Equal(240 * Math.Min(Answer().Length, 3), Bar);
		Wait(1);
		var left = TimeController.Instance.TimeValue;
		Assert.True(left < Bar - 50);
		TypeLetters(Answer().Substring(0, 1));
		// A right letter adds 240 but never past the bar's maximum; the 10 leaves room for frames
		// that ran meanwhile.
		Assert.InRange(TimeController.Instance.TimeValue, Math.Min(left + 240, Bar) - 10, Bar);

		// Order 9: 20 × (12 − 9) = 60 is raised to the least, 75 a letter.
		DBController.CurrentExamQuizOrder = 8;
		// The step moves the order from 8 to 9, the quiz the comment above prices.
		DBController.SetNextExamQuiz();
		Wait(3.2f);
		Assert.Equal(75, DBController.CurrentExamAddTime);
		Assert.Equal(75 * Math.Min(Answer().Length, 3), Bar);
		// Waiting out the bar, which drains 60 a second, ends the run by time; the stored best of
		// 5 stays because this run scored less.
		Wait(Bar / 60 + 0.5f);
		Wait(3);
		Assert.True(Shows("시험 끝!") && Shows("최고점수 5점"));
		Assert.Equal(5, DBController.optionDB["examMaxScore"]["value"].AsInt);
	}

	/// <summary>With no AdMob fill the house ad gives the items; closing it must not start the idle timer.</summary>
	[Theory, InlineData(false), InlineData(true)]
	public void ItemAdStoresFiveStartSpendsOneAndEachItemWorks(bool noFill)
	{
		GoogleMobileAds.Api.MobileAds.NoFill = noFill;
		OpenExam();
		Tap("아이템 충전");
		Tap("예");
		if (noFill)
		{
			Assert.True(Shows("잠깐 광고 보고 가시게!"));
			Wait(10.5f);
			Tap("닫기");
		}
		Assert.True(Shows("아이템 5개가 충전되었습니다."));
		Tap("닫기");
		Wait(3);
		Assert.False(Shows("시험 끝!"));
		Assert.True(Shows("충전된 아이템") && Screen().Contains("5"));
		Tap("시작");
		// Start spends one of the five stored items, leaving 4.
		Assert.Equal(4, DBController.optionDB["examItemCount"]["value"].AsInt);
		Wait(3.2f);

		// Grey 7: only letters outside the answer, seven more unless fewer are left.
		var answer = Answer();
		Func<int> greyed = () => Keys().Count(k => k.name == "off");
		// For example, with 14 keys outside the answer and 2 already grey, the item greys min(7,
		// 12) = 7 more; with 4 left it greys 4.
		int wrong = Keys().Count(k => !answer.Contains(Letter(k))), before = greyed();
		Tap("글자 지우기");
		Assert.Equal(Math.Min(7, wrong - before), greyed() - before);
		Assert.True(Keys().Where(k => k.name == "off").All(k => !answer.Contains(Letter(k))));
		Assert.False(Find("Item1CountBack").activeSelf);

		Wait(2);
		Assert.True(TimeController.Instance.TimeValue < Bar - 100);
		Tap("시간 채우기");
		// Refilling lifts the time from below Bar − 100 to within 10 of the maximum.
		Assert.True(TimeController.Instance.TimeValue > Bar - 10);

		// Skip: the quiz's points count, and the meters fill by the time left.
		Wait(1);
		Tap("문제 넘기기");
		Assert.True(Shows("1점!"));
		var share = TimeController.Instance.TimeValue / Bar;
		Wait(1.2f);
		// The meters fill by the share of time left over 28 and 16 steps: at half the bar they
		// read 14 and 8, give or take 1.
		Assert.InRange(Find("Item1Slider").GetComponent<Slider>().value, (int)(share * 28) - 1, (int)(share * 28) + 1);
		Assert.InRange(Find("Item3Slider").GetComponent<Slider>().value, (int)(share * 16) - 1, (int)(share * 16) + 1);
	}

	[Fact]
	public void RunToTheLastQuizFinishesAndTheLastQuizGetsItsBonusStar()
	{
		OpenExam();
		Tap("시작");
		for (int i = 0; i < 30; i++)
		{
			while (DBController.CurrentExamQuizOrder != i || !Find("Keyboard").activeSelf) Player.Game.Run(1);
			TypeLetters(Answer());
			Wait(1);
		}
		Assert.True(Shows("끝!"));
		Tap("다음");
		Wait(2);
		Assert.True(Shows("시험 끝!") && Shows("30점"));
		var coins = DBController.getUserNumber("coin");
		Tap("다시하기");
		Tap("닫기");
		Assert.True(Shows("보너스 별!"));
		// 30 to 60 stars crosses ranks: 100 coins.
		Assert.Equal(coins + 100, DBController.getUserNumber("coin"));
		// Each of the 30 quizzes, solved at 1 star and answered in the run, now has 2.
		Assert.All(Enumerable.Range(1, 30), no => Assert.Equal(2, DBController.collectionDB[no.ToString()]["grade"].AsInt));
	}
}
