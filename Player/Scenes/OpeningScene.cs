using UnityEngine;
using static Player.Kit;

namespace Player
{
	/// <summary>
	/// Opening: the begin cartoon, the two-quiz tutorial with its detail animation, the end cartoon
	/// and the skip button that stays on top.
	/// </summary>
	public static class OpeningScene
	{
		public static void Build()
		{
			var root = Obj("Opening");
			var opening = Make<OpeningController>("OpeningController", root);
			var sound = Parts.Sound(root);

			var begin = Obj("CatoonBegin", opening.gameObject);
			Label("Strip", begin, "(만화: 김부장이 아재개그 수업을 시작한다)");
			Btn("튜토리얼", begin, opening, "OnClickedTutorialButton");

			var tutorial = Make<TutorialController>("Tutorial", opening.gameObject, false);
			var t = tutorial.gameObject;
			var quiz = Label("QuizText", t);
			var answer = Label("AnswerText", t);
			var hint = Label("HintText", t);
			// The letters and the listeners are set by the tutorial itself.
			var letters = new[] { Btn("AnswerButton1", t), Btn("AnswerButton2", t) };
			Btn("지우기", t, tutorial, "OnClickedDelete");
			var back = Img("DetailBack", t);
			var boss = Img("DetailBoss", back.gameObject);
			Label("Line", boss.gameObject, "(김부장: 크흡..!)");
			var professor = Img("DetailProfessor", back.gameObject);
			Label("Line", professor.gameObject, "(박교수: 허허허!)");
			Set(tutorial, "sound", sound, "quizText", quiz, "answerText", answer, "hintText", hint,
				"answerButtons", letters, "detailBack", back, "detailBoss", boss, "detailProfessor", professor);

			var end = Obj("CatoonEnd", opening.gameObject, false);
			Label("Strip", end, "(만화: 아재개그의 길은 이제 시작이다)");
			Btn("타이틀로", end, opening, "OnClickedTitleButton");

			Btn("건너뛰기", opening.gameObject, opening, "OnClickedSkipButton");
			Set(opening, "catoonBegin", begin, "tutorial", tutorial, "catoonEnd", end);
		}
	}
}
