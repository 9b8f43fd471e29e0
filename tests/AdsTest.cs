using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AdsTest : PlayTest
{
	static void Back() { Player.Game.Back(); Player.Game.Run(Player.Game.FramesPerCommand); Wait(0.5f); }
	static bool Printed(string text) { return Host.Printed.Any(l => l.Contains(text)); }

	// With no fill no native banner loads, so the exit popup shows a house ad and its game-info button.
	[Fact]
	public void BackOpensTheExitPopupInTitleAndThroughBackToMainInGames()
	{
		GoogleMobileAds.Api.MobileAds.NoFill = true;
		Boot();
		Back();
		Assert.True(Shows("게임하나 추천함세!"));
		Tap("닫기");
		Assert.False(Shows("종료"));
		Back();
		Tap("게임정보");
		Assert.True(Printed("[열기] market://details?id="));
		Tap("타이틀");
		Assert.False(Shows("종료"));
		Tap("공부하기");
		Back();
		Assert.True(Shows("메인으로 가겠는가?"));
		Tap("게임 종료");
		Assert.False(Shows("메인으로 가겠는가?"));
		Tap("종료");
		Assert.True(Shows("(김부장의 작별 춤)"));
		Assert.False(Host.QuitRequested);
		Wait(1.5f);
		Assert.True(Host.QuitRequested);
	}

	// (The hint by the rewarded ad itself is StudyTest's.) With no fill the house-ad popup counts
	// down and its close grants the hint; for 180 s after it the failure path runs.
	[Fact]
	public void NoFillHintByHouseAdPopupThenFailure()
	{
		GoogleMobileAds.Api.MobileAds.NoFill = true;
		Boot();
		Tap("공부하기");
		Tap("자.. 잠깐!!");
		Tap("광고 보고 힌트");
		Assert.Contains("10", Screen());
		Wait(9);
		Assert.False(Shows("게임정보"));
		Wait(2);
		Tap("닫기");
		Wait(2);
		Assert.True(Shows("2글자!"));
		Tap("자.. 잠깐!!");
		Tap("광고 보고 힌트");
		Assert.True(Shows("광고재생에 실패하였습니다"));
	}

	// Quiz index 10 gets no interstitial even with the fail timer (100 s at start) past its 200 s; index 11 does.
	[Fact]
	public void InterstitialOnlyAfterQuiz10()
	{
		Solved(10);
		Boot("StudyGame");
		Wait(110);
		Tap("다음");
		Assert.False(Printed("[광고] 전면 광고"));
		Wait(75);
		Tap("다음");
		Assert.True(Printed("[광고] 전면 광고"));
	}

	// Past quiz 10 the eleventh stage since the last interstitial brings one, before the 400 s success timer.
	[Fact]
	public void EleventhStageBringsAnInterstitial()
	{
		Solved(31);
		Boot("StudyGame");
		for (int i = 0; i < 11; i++)
		{
			Host.Printed.Clear();
			foreach (var c in DBController.quizDB[DBController.CurrentQuizIndex]["answer"].AsString.Replace(" ", ""))
				Tap(c.ToString());
			Wait(5);
			Tap("다음");
			Assert.Equal(i == 10, Printed("[광고] 전면 광고"));
		}
	}

	// The ad server can't be had, so the exit popup's house ad is the built-in one.
	[Fact]
	public void BuiltInHouseAdAnimatesWhileShownAndOpensTheStore()
	{
		Environment.SetEnvironmentVariable("LOCAL_ADS_URL", new Uri(Path.Combine(SaveDir, "none.json")).AbsoluteUri);
		try
		{
			GoogleMobileAds.Api.MobileAds.NoFill = true;
			Boot();
			Back();
			var shot = Host.Roots.First().GetComponentsInChildren<Image>(true).First(i => i.name == "ScreenShot");
			var frame = shot.sprite;
			Wait(0.1f);
			Assert.NotSame(frame, shot.sprite);
			Tap("골프게임 받기");
			Assert.True(Printed("puttgame&referrer=utm_source%3Dsamplestudio%26utm_campaign%3Dexit"));
			Tap("닫기");
			frame = shot.sprite;
			Wait(0.5f);
			Assert.Same(frame, shot.sprite);
		}
		finally { Environment.SetEnvironmentVariable("LOCAL_ADS_URL", null); }
	}
}
