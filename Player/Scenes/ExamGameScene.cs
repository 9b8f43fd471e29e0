using DrariTix.Exam.Ranking;
using Tacticsoft;
using UnityEngine;
using UnityEngine.UI;
using static Player.Kit;

namespace Player
{
	/// <summary>The exam: stage, timer, keyboard with items and count board, start, game over, ranking and bonus-star popups.</summary>
	public static class ExamGameScene
	{
		public static void Build()
		{
			var root = Obj("ExamGame");
			var game = Make<ExamGameController>("ExamGameController", root);
			var sound = Parts.Sound(root);
			var stage = GameParts.Stage(root);
			GameParts.Time(root);
			var score = Obj("Score", root, false);
			Label("MaxScoreTitle", score, "최고");
			Set(game, "maxScoreText", Label("MaxScore", score), "scoreText", Label("Score", score));
			var pad = GameParts.Pad(root, sound, exam: true);
			var start = StartPopup(root);
			var over = GameOverPopup(root);
			var ranking = RankingPopup(root);
			var bonus = BonusStarPopup(root);
			var common = Parts.CommonPopup(root);
			Parts.Ads(root);
			Parts.Exits(root, true);
			Set(game, "Stage", stage, "ExamStartPopup", start, "ExamGameOverPopup", over, "BonusStarPopup", bonus,
				"CommonPopup", common, "Pad", pad, "SoundObject", sound, "RankingPopup", ranking);
		}

		static ExamStartController StartPopup(GameObject parent)
		{
			var popup = Make<ExamStartController>("ExamStartPopup", parent, false);
			var go = popup.gameObject;
			Label("Title", go, "시험보기");
			Label("MaxScoreTitle", go, "최고점수");
			var maxScore = Label("MaxScore", go);
			var ment = Label("AssistMent", go);
			var countBack = Obj("ItemCountBack", go, false);
			Label("ItemTitle", countBack, "충전된 아이템");
			Set(popup, "maxScore", maxScore, "assitMent", ment, "itemCountBack", countBack, "itemCountText", Label("ItemCount", countBack));
			Btn("시작", go, popup, "OnClickedStart");
			Btn("아이템 충전", go, popup, "OnClickedItemButton");
			Btn("메인으로", go, popup, "OnClickedMainButton");
			return popup;
		}

		static ExamGameOverController GameOverPopup(GameObject parent)
		{
			var popup = Make<ExamGameOverController>("ExamGameOverPopup", parent, false);
			var go = popup.gameObject;
			Label("Title", go, "시험 끝!");
			Set(popup, "scoreText", Label("Score", go), "maxScoreText", Label("MaxScore", go));
			Btn("다시하기", go, popup, "OnClickedRetry");
			Btn("메인", go, popup, "OnClickedMain");
			return popup;
		}

		static RankingPopupController RankingPopup(GameObject parent)
		{
			var popup = Make<RankingPopupController>("RankingPopup", parent, false);
			var go = popup.gameObject;
			Label("Title", go, "랭킹");
			var stand = Make<VictoryStandController>("VictoryStand", go);
			Set(stand, "ScoreTexts", new object[] { Label("First", stand.gameObject), Label("Second", stand.gameObject), Label("Third", stand.gameObject) });
			var board = Make<LeaderBoardController>("LeaderBoard", go);
			Set(board, "ListText", Label("List", board.gameObject));
			var holder = Set(go.AddComponent<RankingPopupHolder>(), "LeaderBoard", board, "VictoryStand", stand);
			Btn("닫기", go, holder, "OnClickedButton", "close");
			return Set(popup, "holder", holder);
		}

		static BonusStarController BonusStarPopup(GameObject parent)
		{
			var popup = Make<BonusStarController>("BonusStarPopup", parent, false);
			var go = popup.gameObject;
			Label("Title", go, "보너스 별!");
			var bar = Make<Slider>("GradeBar", go);
			bar.maxValue = 100;
			var cell = Make<BonusStarTableCell>("BonusStarCell", go);
			Set(cell, "star1", new Sprite { name = "star1" }, "star2", new Sprite { name = "star2" }, "star3", new Sprite { name = "star3" },
				"beforeStar", Img("BeforeStar", cell.gameObject), "afterStar", Img("AfterStar", cell.gameObject), "quizText", Label("Quiz", cell.gameObject));
			Set(popup, "uGradeNameText", Label("GradeName", go), "GradeBar", bar, "uTableView", Make<TableView>("Table", go),
				"uTableCellPrefab", Host.AsPrefab(cell));
			Btn("닫기", go, popup, "onClickedCloseButton");
			return popup;
		}
	}
}
