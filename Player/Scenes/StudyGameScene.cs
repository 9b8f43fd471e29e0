/*
 * Builds the study game scene: StudyGameController on the root, the stage, timer, pad, collection,
 * common popup, ads, exits and coin notice, then hands them to the controller by field name. Some
 * parts built separately are linked afterward. The pad's ending board gets the collection, and the
 * result board's alarm popup gets the common popup, so both must be built before those Set calls.
 * The collection builder makes the list and grade cells, turns each into a prefab, and nests the
 * grade list in the collection window.
 */
using Tacticsoft;
using UnityEngine;
using UnityEngine.UI;
using static Player.Kit;

namespace Player
{
	/// <summary>
	/// The study scene: StudyGameController with the stage, time bar, pad and its boards, sounds, the
	/// collection with the grade list, the common popup, ads, back key and the coin notice.
	/// </summary>
	public static class StudyGameScene
	{
		public static void Build()
		{
			var root = Obj("StudyGame");
			var game = root.AddComponent<StudyGameController>();
			var sound = Parts.Sound(root);
			Btn("용사 게임 배너", root, game, "onClickedBanner");
			var stage = GameParts.Stage(root);
			GameParts.Time(root);
			var pad = GameParts.Pad(root, sound, false);
			var collection = Collection(root);
			var common = Parts.CommonPopup(root);
			// Ending and Result.AlarmPopup belong to the pad, but the collection and the common
			// popup are built outside it, so they are linked here.
			Set(pad.Ending, "collection", collection);
			Set(pad.Result.AlarmPopup, "commonPopup", common);
			Parts.Ads(root);
			Parts.Exits(root, true);
			// Only the notice's GameObject goes to the controller, as TakeCoinLayer.
			var notice = Parts.CoinNotice(root);
			Set(game, "uStageController", stage, "Pad", pad, "SoundObject", sound, "uCollectionController", collection,
				"CommonPopup", common, "TakeCoinLayer", notice.gameObject);
		}

		/// <summary>The collection list (a cell per quiz) and, over it, the grade list.</summary>
		static CollectionController Collection(GameObject root)
		{
			var collection = Make<CollectionController>("Collection", root, false);
			var go = collection.gameObject;
			Label("Title", go, "컬렉션");
			Label("StarIcon", go, "★");
			var close = Btn("닫기", go, collection, "onClickedCloseButton");
			Btn("등급표", go, collection, "onClickedGradeButton");
			var table = Make<TableView>("Table", go);

			// The cell is made under root, filled, passed to Host.AsPrefab, and then given to the
			// collection as uTableCellPrefab.
			var cell = Make<CollectionTableCell>("CollectionCell", root);
			var back = Img("Back", cell.gameObject);
			// The No. button's child Text becomes noText, so the tap target also shows the quiz
			// number.
			var tap = Btn("No.", back.gameObject, cell, "OnClicked");
			var favorite = Btn("♥", back.gameObject, cell, "OnClickedFavorite");
			// The three grade sprites are new Sprite objects with only a name set, star1 to star3.
			Set(cell, "grade1", new Sprite { name = "star1" }, "grade2", new Sprite { name = "star2" }, "grade3", new Sprite { name = "star3" },
				"lockImage", Label("Lock", cell.gameObject, "(잠김)").gameObject,
				"backImage", back.gameObject,
				"noText", tap.GetComponentInChildren<Text>(),
				"quizText", Label("Quiz", back.gameObject),
				"gradeImage", Img("Grade", back.gameObject),
				"favoriteImage", favorite.GetComponent<Image>());
			Host.AsPrefab(cell);

			// The grade list is built hidden inside the collection window, and the collection
			// keeps it as uGradeController.
			var grade = Make<GradeController>("GradeList", go, false);
			Label("Title", grade.gameObject, "등급표");
			var gradeCell = Make<GradeTableCell>("GradeCell", root);
			Set(gradeCell, "uGradeName", Label("Name", gradeCell.gameObject),
				"uLockImage", Label("Lock", gradeCell.gameObject, "(잠김)").gameObject,
				"uBackImage", Img("Back", gradeCell.gameObject).gameObject);
			Host.AsPrefab(gradeCell);
			Set(grade, "uTableView", Make<TableView>("Table", grade.gameObject), "uTableCellPrefab", gradeCell);
			Btn("닫기", grade.gameObject, grade, "close");

			// Set returns the collection, so the filled controller is what Build receives.
			return Set(collection, "uTableView", table, "uTableCellPrefab", cell,
				"uStarText", Label("TotalStar", go),
				"uCloseButtonTitle", close.GetComponentInChildren<Text>(),
				"uGradeNameText", Label("GradeName", go),
				"uComboText", Label("Combo", go),
				"uGradeController", grade);
		}
	}
}
