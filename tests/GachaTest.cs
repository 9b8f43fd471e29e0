/*
 * Checks the artifact gacha and collection screens against artifactDB. The helpers build the exact
 * lines an icon or detail view should show from each artifact's image, type, name, class, count
 * and description. AssertShowsInOrder looks for those lines as one consecutive run on screen. The
 * tests cover drawing with and without coins, the free-coin cooldown, the collection grid in rows
 * of five with a partial last row, and draw weights over many draws under a fixed seed.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using DrariTix.Artifact;
using DrariTix.Artifact.Collection;
using UnityEngine;
using Xunit;

public class GachaTest : PlayTest
{
	static int count(int no) { return DBController.getUserArtifactCount(no); }
	static QuabeNex.DBRow artifact(int no) { return DBController.artifactDB[no.ToString()]; }

	static string image(int no) { return "<Image: Artifact/" + artifact(no)["image"].AsString + ">"; }

	/// <summary>The lines of the icons of these artifacts: picture and type's border, [name] or [???], class, count or "-".</summary>
	static List<string> icons(IEnumerable<int> nos)
	{
		// Each icon gives two picture lines; owned artifacts then show [name], class and count,
		// unowned ones [???], class and -.
		return nos.SelectMany(no => new[] { image(no), "<Border: ArtifactIconBorder/ArtifactCell" + artifact(no)["type"].AsString + ">" }.Concat(count(no) > 0
			? new[] { "[" + artifact(no)["name"].AsString + "]", artifact(no)["class"].AsString, count(no).ToString() }
			: new[] { "[???]", artifact(no)["class"].AsString, "-" })).ToList();
	}

	/// <summary>The lines of the detail view of one artifact.</summary>
	static List<string> view(int no)
	{
		var a = artifact(no);
		var pictures = new List<string> { "<Border: ArtifactViewBorder/ArtifactSmallPopUpCell" + a["type"].AsString + ">", image(no) };
		// An unowned artifact hides its name as ??? and its description as ????, with - for the
		// count; class and type show either way.
		return pictures.Concat(count(no) > 0
			? new[] { a["name"].AsString, a["class"].AsString, a["type"].AsString, count(no).ToString(), a["discription"].AsString }
			: new[] { "???", a["class"].AsString, a["type"].AsString, "-", "????" }).ToList();
	}

	static void AssertShowsInOrder(List<string> lines)
	{
		var screen = Screen();
		// Slides a window of lines.Count over the screen lines; an empty list matches at once.
		Assert.True(Enumerable.Range(0, screen.Count - lines.Count + 1).Any(i => screen.Skip(i).Take(lines.Count).SequenceEqual(lines)),
			string.Join(" | ", lines) + "\nnot in: " + string.Join(" | ", screen));
	}

	static IEnumerable<int> ofType(int type)
	{
		// The artifacts of one type in number order, as that type's icon grid lists them.
		return Enumerable.Range(1, 30).Where(no => artifact(no)["type"].AsInt == type);
	}

	[Fact]
	public void GachaRefusesWithoutCoinsDrawsForFreeCoinsAndCountsTheArtifact()
	{
		Solved(30);
		Boot();
		Tap("뽑기");
		Assert.Equal("Gacha", Host.CurrentScene);
		Tap("뽑기");
		Assert.Contains("코인이 모자랍니다. / 레벨업으로 코인을 획득하거나 / 공짜코인버튼을 이용해보세요!", Screen());
		Tap("닫기");

		// The first free coin gives 200; the second, inside the cooldown, reports 290 to 300 s
		// left and gives nothing.
		Tap("공짜 코인");
		Assert.Equal(200, DBController.getUserNumber("coin"));
		Assert.Contains("200", Screen());
		Assert.Contains(Screen(), l => Regex.IsMatch(l, @"^\d+초 후$"));
		Tap("공짜 코인");
		var wait = Screen().Select(l => Regex.Match(l, @"^(\d+)초 후 다시 시도해주세요!$")).Single(m => m.Success);
		Assert.InRange(int.Parse(wait.Groups[1].Value), 290, 300);
		Tap("닫기");
		Assert.Equal(200, DBController.getUserNumber("coin"));

		var drawn = new List<int>();
		for (int draw = 1; draw <= 2; draw++)
		{
			var before = Enumerable.Range(1, 30).ToDictionary(n => n, count);
			Tap("뽑기");
			Assert.DoesNotContain("[뽑기]", Screen());
			Wait(7);
			// Exactly one artifact's count changes per draw, by one, and each draw costs 100
			// coins.
			var no = before.Keys.Single(n => count(n) != before[n]);
			Assert.Equal(before[no] + 1, count(no));
			Assert.Equal(200 - 100 * draw, DBController.getUserNumber("coin"));
			Assert.Contains((200 - 100 * draw).ToString(), Screen());
			// The drawn artifact's detail view is followed by the icon grid of its type.
			AssertShowsInOrder(view(no).Concat(icons(ofType(artifact(no)["type"].AsInt))).ToList());
			drawn.Add(no);
			// The first result is closed; the second stays open so its grid can be tapped below.
			if (draw == 1) Tap("닫기");
		}

		// The view Tap("???") opens is expected to be the last unowned artifact of the second
		// draw's type.
		var unowned = ofType(artifact(drawn[1])["type"].AsInt).Last(n => count(n) == 0);
		Tap("???");
		AssertShowsInOrder(view(unowned));
		Tap(artifact(drawn[1])["name"].AsString);
		AssertShowsInOrder(view(drawn[1]));

		// Two draws spent the 200 coins, so a third is refused.
		Tap("뽑기");
		Assert.Contains("코인이 모자랍니다. / 레벨업으로 코인을 획득하거나 / 공짜코인버튼을 이용해보세요!", Screen());
	}

	[Fact]
	public void CollectionShowsRowsOfFiveOwnedWithNameAndCountAndDetailOnTap()
	{
		// Two of artifact 3 and one of 12 are saved before boot, so only these two are named and
		// the other 28 show [???].
		DBController.initDB();
		DBController.addUserArtifact(3);
		DBController.addUserArtifact(3);
		DBController.addUserArtifact(12);
		ResetStatics();
		Boot();
		Tap("유물");
		Wait(0.2f);

		var rows = Host.Roots.First().GetComponentsInChildren<ArtifactCollectionCell>();
		// The 30 artifacts fill 6 rows of 5.
		Assert.Equal(6, rows.Length);
		Assert.All(rows, row => Assert.Equal(5, row.gameObject.GetComponentsInChildren<ArtifactIcon>().Length));
		AssertShowsInOrder(icons(Enumerable.Range(1, 30)));
		AssertShowsInOrder(new List<string> { "[등산조끼]", "B", "2" });
		Assert.Equal(28, Screen().Count(l => l == "[???]"));

		Tap("등산조끼");
		AssertShowsInOrder(view(3));
		Tap("???");
		AssertShowsInOrder(view(30));
		Tap("닫기");
		Assert.False(Shows("유물 도감"));

		// A table whose size is no multiple of five still shows its last, partial row.
		for (int no = 24; no <= 30; no++) DBController.artifactDB.removeRow(new TaldaRix.JSONValue(no.ToString()));
		// Removing 24 to 30 leaves 23 artifacts, four full rows and one of 3; reloading Title
		// rebuilds the grid from the smaller table.
		UnityEngine.SceneManagement.SceneManager.LoadScene("Title");
		Wait(1);
		Tap("유물");
		Wait(0.2f);
		rows = Host.Roots.First().GetComponentsInChildren<ArtifactCollectionCell>();
		Assert.Equal(5, rows.Length);
		Assert.Equal(3, rows.Last().gameObject.GetComponentsInChildren<ArtifactIcon>().Length);
		AssertShowsInOrder(icons(Enumerable.Range(1, 23)));
	}

	// The draw is weighted by gachaRate (10 for class C, 6 for B, 3 for A, 1 for S): over 815 draws
	// (5 times the rates' total) each class's artifacts come up about five times their rate, and
	// every artifact of the table comes up, the last one (rate 1) too.
	[Fact]
	public void DrawsFollowTheGachaRates()
	{
		DBController.initDB();
		// A fixed seed makes the 815 draws repeat exactly, so the every-artifact check does not
		// rest on chance.
		Random.InitState(7);
		// 815 × 100 coins pay for exactly 815 draws, leaving 0.
		DBController.SetUserNumber("coin", 815 * 100);
		var drawn = Enumerable.Range(0, 815).Select(i => DBController.doGacha()).ToList();
		Assert.Equal(Enumerable.Range(1, 30), drawn.Distinct().OrderBy(no => no));
		Assert.Equal(0, DBController.getUserNumber("coin"));
		foreach (var rate in new[] { 10, 6, 3, 1 })
		{
			var nos = Enumerable.Range(1, 30).Where(no => artifact(no)["gachaRate"].AsInt == rate).ToList();
			// Average draws per artifact of one rate, expected to be rate × 5. For rate 6 that is
			// 30, with 21 to 41 allowed.
			double perArtifact = drawn.Count(nos.Contains) / (double)nos.Count;
			Assert.InRange(perArtifact, rate * 5 * 0.7, rate * 5 * 1.3 + 2);
		}
	}
}
