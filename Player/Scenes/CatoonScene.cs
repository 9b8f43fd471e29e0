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
			Btn("알람 신청", strips[2], Parts.Alarm(strips[2], commonPopup), "open");
			Btn("별점 주기", strips[1], Parts.Review(strips[1]), "open");

			var gacha = Make<GachaCatoonController>("GachaCatoon", strips[4]);
			var gachaHolder = gacha.gameObject.AddComponent<GachaCatoonHolder>();
			Set(gacha, "holder", gachaHolder);
			Label("Message", gacha.gameObject, "박교수의 유물 뽑기! 코인으로 유물을 뽑아보게!");
			Btn("뽑기하러 가기", gacha.gameObject, gachaHolder, "OnClickedButton", "gacha");
			Btn("닫기", gacha.gameObject, gachaHolder, "OnClickedButton", "close");

			Parts.BackKey(root);
		}
	}
}
