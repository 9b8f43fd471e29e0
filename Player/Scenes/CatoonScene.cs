using System.Linq;
using DrariTix.Catoon;
using Tacticsoft;
using UnityEngine;
using UnityEngine.UI;
using static Player.Kit;

namespace Player
{
	/// <summary>
	/// The cartoon list and its strips: strip 2 signs up for the alarms, strip 1 asks for a review,
	/// strip 4 shows the gacha cartoon.
	/// </summary>
	public static class CatoonScene
	{
		static readonly string[] pictures = { "(아재의 탄생 만화)", "(고양이와의 만남 만화)", "(알람을 켜주게 만화)", "(아재상사 입사 시험 만화)", "(박교수의 수다 만화)" };

		public static void Build()
		{
			var root = Obj("Catoon");
			var controller = Make<CatoonController>("CatoonController", root);
			var holder = controller.gameObject.AddComponent<CatoonHolder>();
			Set(controller, "holder", holder);
			Label("Title", controller.gameObject, "아재 만화");
			Btn("만화 목록", controller.gameObject, controller, "open");
			Btn("닫기", controller.gameObject, holder, "OnClickedButton", "close");
			var table = Make<TableView>("TableView", controller.gameObject);

			var cell = Make<CatoonTableCellController>("CatoonTableCell", root);
			var cellHolder = Make<CatoonTableCellHolder>("Holder", cell.gameObject);
			var title = Btn("TitleButton", cellHolder.gameObject, cell, "OnClickedCell");
			Set(cellHolder, "TitleText", title.GetComponentInChildren<Text>(), "TitleButton", title);
			Set(cell, "holder", cellHolder);
			Host.AsPrefab(cell);

			var strips = pictures.Select((p, i) => Obj("Catoon" + i, controller.gameObject, false)).ToArray();
			for (int i = 0; i < strips.Length; i++)
			{
				Label("Picture", strips[i], pictures[i]);
				Btn("닫기", strips[i], strips[i], "SetActive", false);
			}
			Set(holder, "TableView", table, "TableCellPrefab", cell, "Catoons", strips);

			var commonPopup = Parts.CommonPopup(root);
			Alarm(strips[2], commonPopup);

			var reviewButton = Btn("별점 주기", strips[1]);
			var review = Make<ReviewController>("ReviewPopup", strips[1], false);
			reviewButton.onClick.AddPersistentListener(review, "open");
			Label("Message", review.gameObject, "김부장 만화 재밌었나? 별점 하나 남겨주게!");
			Btn("평가하기", review.gameObject, review, "review");
			Btn("닫기", review.gameObject, review, "justClose");

			var gacha = Make<GachaCatoonController>("GachaCatoon", strips[4]);
			var gachaHolder = gacha.gameObject.AddComponent<GachaCatoonHolder>();
			Set(gacha, "holder", gachaHolder);
			Label("Message", gacha.gameObject, "박교수의 유물 뽑기! 코인으로 유물을 뽑아보게!");
			Btn("뽑기하러 가기", gacha.gameObject, gachaHolder, "OnClickedButton", "gacha");
			Btn("닫기", gacha.gameObject, gachaHolder, "OnClickedButton", "close");

			Parts.BackKey(root);
		}

		/// <summary>The alarm sign-up of strip 2: a button opening the alarm popup (days, hour, minute, set, cancel, close).</summary>
		static void Alarm(GameObject strip, CommonPopupController commonPopup)
		{
			var alarmButton = Btn("알람 신청", strip);
			var alarm = Make<AlarmController>("AlarmPopup", strip, false);
			alarmButton.onClick.AddPersistentListener(alarm, "open");
			Label("Message", alarm.gameObject, "김부장이 매일 아재개그를 배달해 주겠네! 며칠 동안, 몇 시에 받겠나?");
			var days = Make<InputField>("days", alarm.gameObject);
			var hour = Make<Dropdown>("hour", alarm.gameObject);
			Set(hour, "captionText", Label("Caption", hour.gameObject));
			hour.options.AddRange(Enumerable.Range(0, 24).Select(h => new Dropdown.OptionData(h.ToString())));
			hour.value = 9;
			var minute = Make<Dropdown>("minute", alarm.gameObject);
			Set(minute, "captionText", Label("Caption", minute.gameObject));
			minute.options.AddRange(Enumerable.Range(0, 6).Select(m => new Dropdown.OptionData((m * 10).ToString("00"))));
			minute.value = 0;
			Set(alarm, "commonPopup", commonPopup, "dayInput", days, "hourDropdown", hour, "minuteDropdown", minute);
			Btn("설정", alarm.gameObject, alarm, "OnClickedAlarmButton");
			Btn("취소", alarm.gameObject, alarm, "OnClickedCancelButton");
			Btn("닫기", alarm.gameObject, alarm, "OnClickedCloseButton");
		}
	}
}
