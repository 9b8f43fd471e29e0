using System.Linq;
using UnityEngine.UI;
using static Player.Kit;

namespace Player
{
	/// <summary>The delivered quiz of a notification: quiz, letters, answer on tap, next.</summary>
	public static class DeliveryScene
	{
		public static void Build()
		{
			var root = Obj("Delivery");
			var delivery = Make<DeliveryController>("DeliveryController", root);
			Label("Title", delivery.gameObject, "아재개그 배달 왔네! 300코인도 받으시게!");
			var quiz = Label("Quiz", delivery.gameObject);
			var letters = Obj("Letters", delivery.gameObject);
			var answer = Label("Answer", delivery.gameObject);
			var answerButton = Btn("정답 보기", delivery.gameObject, delivery, "OnClickedAnswerButton");
			var next = Btn("다음 문제", delivery.gameObject, delivery, "OnClickedTitleButton");
			Set(delivery, "quizText", quiz,
				"characterTexts", Enumerable.Range(0, 8).Select(i => Label("Letter" + i, letters)).ToArray(),
				"answerText", answer,
				"answerButton", answerButton.gameObject,
				"nextButtonTitle", next.GetComponentInChildren<Text>());
		}
	}
}
