using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays a fresh game: its own save folder, the game's static state as at start, and
/// the Player booted at a scene.
/// </summary>
public abstract class PlayTest : IDisposable
{
	protected readonly string SaveDir = Path.Combine(Path.GetTempPath(), "quiz-test-" + Guid.NewGuid().ToString("N"));

	protected PlayTest()
	{
		Environment.SetEnvironmentVariable("GAME_SAVE_DIR", SaveDir);
		Environment.SetEnvironmentVariable("GAME_LOG", Path.Combine(SaveDir, "log.txt"));
		Directory.CreateDirectory(SaveDir);
		ResetStatics();
	}

	/// <summary>Runs the static initializers again, as a new process would.</summary>
	public static void ResetStatics()
	{
		LeanTween.cancelAll();
		Host.Errors.Clear();
		Host.Printed.Clear();
		GoogleMobileAds.Api.MobileAds.NoFill = false;
		GoogleMobileAds.Api.RewardBasedVideoAd.ClosedEarly = false;
		Player.Scenes.LaunchByNotification = false;
		typeof(Host).GetField("quitRequested", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);
		foreach (var t in new[] { typeof(DBController), typeof(QzQuiz.Title.TitleController), typeof(DrariTix.Catoon.CatoonController), typeof(DeliveryController), typeof(AdsController), typeof(LocalAds.Manager), typeof(GoogleMobileAds.Api.RewardBasedVideoAd) })
			if (t.TypeInitializer != null) t.TypeInitializer.Invoke(null, null);
	}

	/// <summary>Boots the Player at a scene, or at Splash and on to Title, skipping the opening of a first launch.</summary>
	protected void Boot(string scene = "Splash")
	{
		Player.Game.Boot(scene);
		if (scene != "Splash") return;
		Player.Game.Wait(1);
		if (Host.CurrentScene == "Opening") { Tap("건너뛰기"); Player.Game.Wait(1); }
	}

	/// <summary>Stores quizzes 1..count as solved with the given stars, as a save of that progress.</summary>
	protected static void Solved(int count, int stars = 3)
	{
		DBController.initDB();
		for (int i = 0; i < count; i++)
		{
			var row = DBController.collectionDB.addRow();
			row["quizNo"].AsInt = DBController.quizDB[i]["no"].AsInt;
			row["grade"].AsInt = stars;
		}
		DBController.collectionDB.saveToFile();
	}

	protected static List<string> Screen() { return Player.Game.Screen(); }
	protected static bool Shows(string text) { return Screen().Any(l => l.Contains(text)); }

	protected static void Tap(string label)
	{
		Assert.True(Player.Game.Tap(label), "no button " + label + " in: " + string.Join(" | ", Screen()));
		Player.Game.Run(Player.Game.FramesPerCommand);
	}

	protected static void Wait(float seconds) { Player.Game.Wait(seconds); }

	public virtual void Dispose()
	{
		Assert.Empty(Host.Errors.Select(e => e.ToString()));
		try { Directory.Delete(SaveDir, true); } catch (IOException) { }
	}
}
