// Parts of the two game scenes (StudyGame, ExamGame): the stage with its characters, balloons and
// close-up, the time bar with its grade marks, and the pad with the keyboard and its boards.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Player.Kit;

namespace Player
{
	public static class GameParts
	{
		/// <summary>The stage: both characters in each pose, the quiz and answer balloons, combo, close-up banner, writer.</summary>
		public static StageController Stage(GameObject parent)
		{
			var stage = Make<StageController>("Stage", parent);
			var go = stage.gameObject;
			var quizBalloon = Img("QuizBalloon", go);
			var answerBalloon = Img("AnswerBalloon", go, false);
			var closeUp = Img("CloseUp", go, false);
			var face = Obj("FaceLayer", closeUp.gameObject);
			var writer = Obj("WriterBack", go, false);
			Label("Writer", writer);
			var combo = Label("Combo", go, "0");
			combo.gameObject.SetActive(false);
			return Set(stage,
				"uAzCharacterNormal", Label("AzNormal", go, "(김부장)").gameObject,
				"uAzCharacterSuccess", Label("AzSuccess", go, "(김부장: 껄껄)").gameObject,
				"uAzCharacterHint", Label("AzHint", go, "(김부장: 힌트를 주지)").gameObject,
				"uAzCharacterFail", Label("AzFail", go, "(김부장: 그것도 모르나!)").gameObject,
				"uAzCharacterScream", Label("AzScream", go, "(김부장: 으악!)").gameObject,
				"uMyCharacterNormal", Label("MyNormal", go, "(나)").gameObject,
				"uMyCharacterSuccess", Label("MySuccess", go, "(나: 빵 터짐)").gameObject,
				"uMyCharacterFail", Label("MyFail", go, "(나: 좌절)").gameObject,
				"uQuizText", Label("Quiz", quizBalloon.gameObject),
				"uAnswerText", Label("Answer", answerBalloon.gameObject),
				"uQuizBalloon", quizBalloon,
				"uAnswerBalloon", answerBalloon,
				"uCloseUpBack", closeUp,
				"uCloseUpText", Label("CloseUpText", closeUp.gameObject),
				"uComboText", combo,
				"uQuizNumber", Label("QuizNumber", go),
				"uQuizGrade", Label("QuizGrade", go),
				"uCloseUpSuccess", Img("CloseUpSuccess", face, false),
				"uCloseUpFail", Img("CloseUpFail", face, false),
				"uFaceLayer", face,
				"uWriterBack", writer);
		}

		/// <summary>The time bar and the three grade marks, each an image with a star.</summary>
		public static TimeController Time(GameObject parent)
		{
			var time = Make<TimeController>("Time", parent);
			var marks = new object[3];
			for (int i = 0; i < 3; i++)
			{
				var mark = Img("Grade" + (i + 1), time.gameObject);
				Label("Star", mark.gameObject, "★" + (i + 1));
				marks[i] = mark.gameObject;
			}
			return Set(time, "grade1", marks[0], "grade2", marks[1], "grade3", marks[2], "timeBar", Make<Slider>("TimeBar", time.gameObject));
		}

		/// <summary>
		/// The pad: keyboard (12 letter keys, delete, total stars, the menu, and in the exam the item
		/// layer) and the boards: study has hint, result (with its fan-page, review and alarm popups),
		/// fail, share, ending and count; the exam has count.
		/// </summary>
		public static PadController Pad(GameObject parent, SoundHolder sound, bool exam)
		{
			var pad = Make<PadController>("Pad", parent);
			var go = pad.gameObject;
			Set(pad, "Keyboard", Keyboard(go, sound, exam), "Count", Count(go));
			if (exam) return pad;

			var telnenor = Parts.Telnenor(go);
			var hint = Make<HintBoardController>("HintBoard", go);
			Label("Title", hint.gameObject, "친구 찬스!");
			Btn("광고 보고 힌트", hint.gameObject, hint, "OnClickedHintButton");
			Btn("공유하기", hint.gameObject, hint, "OnClickedShareButton");
			Btn("패스!", hint.gameObject, hint, "OnClickedFailButton");
			Btn("닫기", hint.gameObject, hint, "OnClickedCloseButton");

			var share = Make<ShareBoardController>("ShareBoard", go);
			Label("Title", share.gameObject, "친구에게 물어보자!");
			Btn("공유하기", share.gameObject, share, "OnClickedShareButton");
			Btn("닫기", share.gameObject, share, "OnClickedCloseButton");

			var fail = Make<FailBoardController>("FailBoard", go);
			Set(fail, "uQuizText", Label("Quiz", fail.gameObject));
			Btn("정답 보기", fail.gameObject, fail, "onClickedAnswerButton");

			var ending = Make<EndingBoardController>("EndingBoard", go);
			Label("Title", ending.gameObject, "축하하네! 모든 문제를 다 풀었어!");
			Set(ending, "telnenorPopup", telnenor, "totalStarText", Label("TotalStar", ending.gameObject));
			Btn("컬렉션", ending.gameObject, ending, "OnClickedCollection");
			Btn("팬페이지", ending.gameObject, ending, "OnClickedTelnenor");
			Btn("메인으로", ending.gameObject, ending, "OnClickedMain");

			var review = Parts.Review(go);
			var alarm = Parts.Alarm(go, null);
			Set(pad, "Hint", hint, "Share", share, "Fail", fail, "Ending", ending, "Result", Result(go, sound, telnenor, review, alarm));
			// The popups are drawn over the boards.
			foreach (var popup in new Component[] { telnenor, review, alarm }) popup.transform.SetAsLastSibling();
			return pad;
		}

		static KeyBoardController Keyboard(GameObject pad, SoundHolder sound, bool exam)
		{
			var keyboard = Make<KeyBoardController>("Keyboard", pad);
			var go = keyboard.gameObject;
			var keys = Obj("Keys", go);
			var letters = Enumerable.Range(0, 12).Select(i => (object)Btn("Key" + i, keys)).ToArray();
			Btn("지우기", go, keyboard, "OnClickedDeleteButton");
			Label("StarIcon", go, "★");
			Set(keyboard, "AnswerButtons", letters, "TotalStarText", Label("TotalStar", go), "SoundObject", sound);

			var menu = Obj("Menu", go);
			var hint = Btn("자.. 잠깐!!", menu, keyboard, "OnClickedHintButton");
			Set(keyboard, "menuButtonLayer", menu,
				"hintButtonTitle", hint.GetComponentInChildren<Text>(),
				"optionButton", Btn("옵션", menu, keyboard, "OnClickedOptionButton"),
				"shareButton", Btn("공유하기", menu, keyboard, "OnClickedShareButton", null, false),
				"collectionButton", Btn("컬렉션", menu, keyboard, "OnClickedCollectionButton"),
				"directHintButton", Btn("광고 보고 바로 힌트", menu, keyboard, "OnClickedDirectHintButton", null, false));
			if (!exam) return keyboard;

			var items = Obj("Items", go, false);
			Set(keyboard, "itemButtonLayer", items);
			var names = new[] { "글자 지우기", "시간 채우기", "문제 넘기기" };
			for (int i = 1; i <= 3; i++)
			{
				var button = Btn(names[i - 1], items, keyboard, "OnClickedItem" + i + "Button");
				var countBack = Obj("Item" + i + "CountBack", items, false);
				Set(keyboard, "item" + i + "Button", button.GetComponent<Image>(),
					"item" + i + "Slider", Make<Slider>("Item" + i + "Slider", items),
					"item" + i + "Text", Label("Item" + i + "Count", countBack, "0"),
					"item" + i + "CountBack", countBack);
			}
			return keyboard;
		}

		static CountBoardController Count(GameObject pad)
		{
			var count = Make<CountBoardController>("CountBoard", pad);
			return Set(count, "countText", Label("Count", count.gameObject),
				"assistText", Label("Assist", count.gameObject),
				"nextButton", Btn("다음", count.gameObject, count, "OnClickedNextButton"));
		}

		static ResultBoardController Result(GameObject pad, SoundHolder sound, telnenorController telnenor, ReviewController review, AlarmController alarm)
		{
			var result = Make<ResultBoardController>("ResultBoard", pad);
			var go = result.gameObject;
			var gradeLayer = Obj("GradeLayer", go);
			var buttons = Obj("Buttons", go, false);
			Btn("다음", buttons, result, "OnClickedNext");
			Btn("컬렉션", buttons, result, "OnClickedCollection");
			Btn("공유하기", buttons, result, "OnClickedShare");
			Btn("팬페이지", buttons, telnenor, "open");
			Btn("리뷰 쓰기", buttons, review, "open");
			Btn("알람 설정", buttons, alarm, "open");
			Label("StarIcon", go, "★");
			return Set(result,
				"uQuestionText", Label("Question", go),
				"uAnswerText", Label("Answer", go),
				"uDiscriptionText", Label("Explanation", go),
				"uTotalStarText", Label("TotalStar", go),
				"gradeLayer", gradeLayer,
				"gradeName", Label("GradeName", gradeLayer),
				"gradeBar", Set(Make<Slider>("GradeBar", gradeLayer), "maxValue", 100f),
				"className", Label("ClassName", gradeLayer),
				"classBar", Make<Slider>("ClassBar", gradeLayer),
				"uButtonLayer", buttons,
				"TelnenorPopup", telnenor, "ReviewPopup", review, "AlarmPopup", alarm, "Sound", sound);
		}
	}
}
