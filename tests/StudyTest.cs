/*
 * Plays study mode through its screen: boots StudyGame, taps keyboard letters by label, advances
 * the game clock and reads back saved progress. The helpers read the current quiz's answer without
 * spaces and the answer buttons under the first root. Greyed keys are counted by the name "off".
 * Tests seed progress with Solved before booting, which decides which quiz comes first. Reload
 * then rebuilds the tables from files as a fresh launch would.
 */
using System.Collections.Generic;
using System.Linq;
using QuabeNex;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StudyTest : PlayTest
{
	/// <summary>
	/// Spaces are removed because TypeAnswer taps each character as a key label.
	/// </summary>
	static string answer() { return DBController.GetCurrentQuizInfo()["answer"].AsString.Replace(" ", ""); }
	static IEnumerable<Button> keys() { return Host.Roots.First().GetComponentInChildren<KeyBoardController>().AnswerButtons; }
	static string letter(Button key) { return key.GetComponentInChildren<Text>().text; }
	static int greyed() { return keys().Count(k => k.name == "off"); }
	static void TypeAnswer() { foreach (var c in answer()) Tap(c.ToString()); }
	static int grade(int no) { return DBController.collectionDB.getRow("quizNo", no.ToString())["grade"].AsInt; }

	/// <summary>The save as a new launch reads it.</summary>
	static void Reload()
	{
		// ResetStatics clears Host.Errors, so errors must be checked before it runs or they would
		// be lost.
		Assert.Empty(Host.Errors);
		ResetStatics();
		DBController.initDB();
	}

	[Fact]
	public void FirstQuizSolvedFastStoresThreeStarsAndShowsTheResult()
	{
		Boot("StudyGame");
		Assert.Contains("1.왕이 넘어지면?", Screen());
		// Takes a key whose letter is not in the answer, so tapping it cannot solve the quiz.
		var wrong = letter(keys().First(k => !answer().Contains(letter(k))));
		Tap(wrong);
		Assert.Contains(wrong, Screen());
		Tap("지우기");
		Assert.DoesNotContain(wrong, Screen());
		Tap("킹");
		Tap("콩");
		Wait(3.2f);
		Assert.Contains("<GradeBar: 31/100>", Screen());
		Wait(1.8f);
		// The result screen shows question, answer, explanation and star count, in that order.
		Assert.Equal(new[] { "1.왕이 넘어지면?", "킹콩", "킹(왕)이 콩 하고 넘어져서 킹콩!", "3" },
			Screen().SkipWhile(l => l != "1.왕이 넘어지면?").Take(4));
		Host.Printed.Clear();
		Tap("공유하기");
		Assert.Contains("[공유] 왕이 넘어지면? (아재개그 퀴즈)", Host.Printed);
		Assert.Equal(0, greyed());
		Assert.True(Shows("킹(왕)이 콩 하고 넘어져서 킹콩!"));
		Tap("다음");
		Assert.Contains("2.공이 웃으면?", Screen());
		Reload();
		Assert.Equal(3, grade(1));
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void HintByRewardedAdGreysFiveLettersAndRefillsTime(bool noFill)
	{
		// With NoFill the ad fails: the failure text shows and no keys are greyed.
		GoogleMobileAds.Api.MobileAds.NoFill = noFill;
		Boot("StudyGame");
		// After 30 s some keys are already greyed by the timer, so the hint's five are counted
		// from before.
		Wait(30);
		Tap("자.. 잠깐!!");
		var time = TimeController.Instance.TimeValue;
		var before = greyed();
		Tap("광고 보고 힌트");
		if (noFill)
		{
			Assert.True(Shows("광고재생에 실패하였습니다"));
			Assert.Equal(before, greyed());
			return;
		}
		// A rewarded hint also adds more than 1500 to the time value.
		Assert.True(TimeController.Instance.TimeValue > time + 1500);
		Assert.Equal(before + 5, greyed());
		Assert.All(keys().Where(k => k.name == "off"), k => Assert.DoesNotContain(letter(k), answer()));
		Wait(3);
		Assert.Contains("2글자!", Screen());

		// A video closed before its reward point gives no hint.
		GoogleMobileAds.Api.RewardBasedVideoAd.ClosedEarly = true;
		before = greyed();
		Tap("자.. 잠깐!!");
		Tap("광고 보고 힌트");
		Assert.True(Shows("광고재생에 실패하였습니다"));
		Assert.Equal(before, greyed());
	}

	[Fact]
	public void PassByAdTimesOutWithTheAnswerAndNoStars()
	{
		Boot("StudyGame");
		Tap("자.. 잠깐!!");
		Tap("패스!");
		Wait(4);
		Assert.Contains("킹콩", Screen());
		// Passing by ad stores the quiz with 0 stars, not no row.
		Assert.Equal(0, grade(1));
		Tap("다음");
		Assert.Contains("2.공이 웃으면?", Screen());
	}

	[Fact]
	public void FinishedShareGivesTheFiveLetterHint()
	{
		Boot("StudyGame");
		Tap("자.. 잠깐!!");
		// The first share tap only opens the prompt. The second shares, prints the share line and
		// grants the hint.
		Tap("공유하기");
		Assert.Contains("친구에게 물어보자!", Screen());
		Host.Printed.Clear();
		Tap("공유하기");
		Assert.Contains("[공유] 왕이 넘어지면? (아재개그 퀴즈)", Host.Printed);
		Assert.Equal(5, greyed());
		Assert.Contains("[자.. 잠깐!!]", Screen());
	}

	[Fact]
	public void CollectionFavouriteIsSavedAndASolvedQuizReplays()
	{
		Solved(4);
		// Quiz 1 is lowered to one star to check that a replay does not overwrite a stored grade.
		DBController.collectionDB.getRow("quizNo", "1")["grade"].AsInt = 1;
		DBController.collectionDB.saveToFile();
		Boot("StudyGame");
		Tap("컬렉션");
		Assert.Contains("[No.4(Class1)]", Screen());
		// Each quiz not in the collection shows as locked.
		Assert.Equal(DBController.quizDB.getSize() - 4, Screen().Count(l => l == "(잠김)"));
		Tap("♥");
		Assert.True(DBController.collectionDB.getRow("quizNo", "4")["isFavorite"].AsBool);
		Tap("등급표");
		Assert.Equal(new[] { "평민아재", "입문아재", "아재이병", "(잠김)" }, Screen().SkipWhile(l => l != "등급표").Skip(1).Take(4));
		Tap("닫기");
		Tap("No.1(Class1)");
		// A quiz entered from the collection switches the mode to collection.
		Assert.Equal(GameMode.collection, DBController.CurrentGameMode);
		Tap("모르겠다!");
		Wait(4);
		Assert.Contains("킹(왕)이 콩 하고 넘어져서 킹콩!", Screen());
		Tap("컬렉션");
		// The last-quiz button resumes at quiz 5 (index 4), the first one not solved.
		Tap("마지막 문제 풀기");
		Assert.Contains("5." + DBController.quizDB[4]["quiz"].AsString, Screen());

		// Leaving a replay for Title, the last quiz comes back with its full time.
		Tap("컬렉션");
		Tap("No.1(Class1)");
		Player.Game.Back();
		Wait(0.5f);
		Tap("메인으로");
		Wait(1);
		Tap("공부하기");
		Wait(1);
		Assert.Contains("5." + DBController.quizDB[4]["quiz"].AsString, Screen());
		// The quiz came back with less than 120 of its time spent.
		Assert.True(TimeController.Instance.TimeValue > TimeController.Instance.GetTimeBarMax() - 120);
		Reload();
		Assert.True(DBController.collectionDB.getRow("quizNo", "4")["isFavorite"].AsBool);
		// The replay was given up, and the earlier one-star grade is kept.
		Assert.Equal(1, grade(1));
	}

	// Quizzes 1-3 give 9 stars; a 3-star solve of quiz 4 reaches the next grade: +100 coins.
	[Fact]
	public void CoinNoticeSlidesDownAndBackOnACoinChange()
	{
		Solved(3);
		Boot("StudyGame");
		var notice = Host.Roots.First().GetComponentInChildren<DrariTix.NotifyCoin.NotifyCoinController>().transform;
		var coins = DBController.getUserNumber("coin");
		TypeAnswer();
		Wait(3);
		Assert.Equal(coins + 100, DBController.getUserNumber("coin"));
		// -300 is the notice's shown position; 0 is its rest position.
		Assert.Equal(-300f, notice.localPosition.y);
		// A second change while the notice is down still brings it back home.
		DBController.addUserNumber("coin", 1);
		Wait(1);
		Assert.Equal(-300f, notice.localPosition.y);
		Wait(3);
		Assert.Equal(0f, notice.localPosition.y);
	}

	// Three stars while 2/3 of the time is left, two while 1/3 is, one after; time-out stores 0.
	[Theory]
	[InlineData(25, 2)]
	[InlineData(45, 1)]
	[InlineData(61, 0)]
	public void StarsFollowTheTimeLeft(float seconds, int stars)
	{
		Boot("StudyGame");
		Wait(seconds);
		if (stars > 0)
		{
			// The letter count after 1/3 of the time, a greyed letter every 8 s, the direct hint after 2/3.
			Assert.Contains("1.왕이 넘어지면? 2글자!", Screen());
			// The timer greys one key every 8 s: 25 s gives (int)(25/8) = 3 keys and 45 s gives 5.
			Assert.Equal((int)(seconds / 8), greyed());
			Assert.Equal(stars == 1, Shows("[광고 보고 바로 힌트]"));
			TypeAnswer();
		}
		Wait(4);
		Assert.Equal(stars, grade(1));
		Assert.Contains("킹콩", Screen());
		Assert.Equal(stars, DBController.getTotalStar());
	}

	[Fact]
	public void BestComboOfThreeStarSolvesIsSaved()
	{
		Boot("StudyGame");
		for (int i = 0; i < 2; i++) { TypeAnswer(); Wait(5); Tap("다음"); }
		Assert.Equal(2, DBController.CurrentCombo);
		// After 25 s the next solve gets fewer than three stars, which ends the combo.
		Wait(25);
		TypeAnswer();
		Wait(1);
		Assert.Equal(0, DBController.CurrentCombo);
		Reload();
		// The best combo is saved as the option "combo", even though the current combo fell to 0.
		Assert.Equal(2, DBController.optionDB["combo"]["value"].AsInt);
	}

	[Fact]
	public void OptionButtonAsksThenGoesToTitle()
	{
		Boot("StudyGame");
		Tap("옵션");
		// A yes action that asks once more keeps the new question's yes action.
		var popup = CommonPopupController.Instance;
		var goTitle = popup.OnClickedYesAction;
		// The replacement action restores the original yes action and then opens a second
		// question.
		popup.OnClickedYesAction = () => { popup.OnClickedYesAction = goTitle; popup.Open("정말?", false); };
		Tap("예");
		Assert.Contains("정말?", Screen());
		Tap("예");
		Assert.Equal("Title", Host.CurrentScene);
	}

	[Fact]
	public void EndingBoardFollowsTheLastQuiz()
	{
		// quizDB is read for the argument before Solved runs its own initDB, so the table must be
		// loaded first.
		DBController.initDB();
		// With every quiz but one solved, the only quiz left is the last one.
		Solved(DBController.quizDB.getSize() - 1);
		Boot("StudyGame");
		TypeAnswer();
		Wait(5);
		Tap("다음");
		Assert.Equal("StudyGame", Host.CurrentScene);
		Assert.Contains("축하하네! 모든 문제를 다 풀었어!", Screen());
		Tap("메인으로");
		Assert.Equal("Title", Host.CurrentScene);
	}

	[Fact]
	public void TypedNameSwapsTheBossLineForThreeSeconds()
	{
		// 23 solved makes quiz 24 the current one.
		Solved(23);
		Boot("StudyGame");
		Assert.Equal("안마사", answer());
		foreach (var c in "박그네") Tap(c.ToString());
		Assert.Contains("판사님 저는 죄가 없습니다. 이 문제의 답은 안마사입니다. 박그네는 이 고양이가 넣은 겁니다.", Screen());
		// The tapped letters are not the answer, so quiz 24 keeps grade 0 and the quiz line
		// returns after 3 s.
		Assert.Equal(0, grade(24));
		Wait(3);
		Assert.Contains(DBController.GetCurrentQuizInfo()["quiz"].AsString, Screen());
	}
}
