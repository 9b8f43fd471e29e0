/*
 * Builds the capsule-machine scene under one root: the machine parts, the coin counter, the
 * free-coin ad button, the button layer, the result popup and a disabled quiz timer. Build creates
 * each object, and Set hands them by field name to GachaHolder, which is then given to
 * GachaController. The controller reaches every part only through that holder. The common popup is
 * moved last among its siblings once the result popup exists. The ad, exit and coin-notice parts
 * are added after that.
 */
using DrariTix.Gacha;
using DrariTix.Gacha.Result;
using Spine.Unity;
using Tacticsoft;
using UnityEngine;
using UnityEngine.UI;
using static Player.Kit;

namespace Player
{
	/// <summary>The capsule machine: coin, lever, gear, ball and light, the draw's result popup and the free-coin ad button.</summary>
	public static class GachaScene
	{
		public static void Build()
		{
			var root = Obj("Gacha");
			var sound = Parts.Sound(root);

			var machine = Obj("GachaMachine", root);
			// The loop fills the six slots with sprite renderers under the machine, numbered from
			// 1: i = 0 gives Artifact1 and i = 5 gives Artifact6. The array goes to the holder as
			// gachaArtifacts.
			var artifacts = new object[6];
			for (int i = 0; i < artifacts.Length; i++) artifacts[i] = Make<SpriteRenderer>("Artifact" + (i + 1), machine);
			var lever = Img("Lever", machine);
			var gear = Obj("Gear", machine);
			var coinHole = Obj("CoinHole", machine);
			// The false argument builds the ball and the full light hidden, as the result popup is
			// built.
			var ball = Img("ResultBall", machine, false);
			var effect = Make<SkeletonGraphic>("ResultEffect", machine);
			var allLight = Img("AllLight", root, false);

			var coinView = Obj("CoinView", root);
			var coinImage = Img("CoinImage", coinView);
			var coinText = Label("CoinText", coinView);
			var coinLayer = Obj("CoinLayer", root);
			var coin = Img("Coin", coinLayer, false);

			var common = Parts.CommonPopup(root);

			var adsButton = Make<AdsButtonController>("AdsButton", root);
			// The ad holder sits on the ad button's own object. The free-coin button sends its
			// click to the holder's OnClickedButton with "ads", and the holder also gets the PLAY!
			// countdown label, the common popup and the sound.
			var adsHolder = adsButton.gameObject.AddComponent<AdsButtonHolder>();
			Btn("공짜 코인", adsButton.gameObject, adsHolder, "OnClickedButton", "ads");
			Set(adsHolder, "TimeCountText", Label("TimeCount", adsButton.gameObject, "PLAY!"), "CommonPopup", common, "Sound", sound);
			Set(adsButton, "holder", adsHolder);

			var buttonLayer = Obj("ButtonLayer", root);
			// The controller and its holder share the root object, and the controller receives the
			// holder only after all the parts are set on it.
			var gacha = root.AddComponent<GachaController>();
			var holder = root.AddComponent<GachaHolder>();
			var gachaButton = Btn("뽑기", buttonLayer, holder, "OnClickedButton", "gacha");
			Btn("타이틀로", buttonLayer, holder, "OnClickedButton", "title");

			// Result(root) runs inside this call, so the result popup joins the root here, before
			// the common popup is moved above it.
			Set(holder, "Coin", coin, "Lever", lever, "ResultBall", ball, "AllLight", allLight, "Gear", gear,
				"CoinHole", coinHole, "CoinLayer", coinLayer, "ResultEffect", effect,
				"CoinViewCoinImage", coinImage, "CoinText", coinText, "GachaButton", gachaButton,
				"CommonPopup", common, "gachaResultPopup", Result(root), "gachaArtifacts", artifacts,
				"GachaMachineRect", machine, "ButtonLayer", buttonLayer, "Sound", sound);
			Set(gacha, "holder", holder);

			// The common popup lies over the result popup.
			common.transform.SetAsLastSibling();
			// These parts come after the main scene. Exits gets true here and in the study scene,
			// but false on the title.
			Parts.Ads(root);
			Time(root);
			Parts.Exits(root, true);
			Parts.CoinNotice(root);
		}

		/// <summary>The result popup, built hidden: the ten artifacts of the drawn type, the detail view, close.</summary>
		static GachaResultController Result(GameObject root)
		{
			var popup = Make<GachaResultController>("GachaResultPopup", root, false);
			var holder = popup.gameObject.AddComponent<GachaResultHolder>();

			// The cell is made without a parent and given its holder and icon. Host.AsPrefab then
			// turns it into the table's cell prefab.
			var cell = Make<GachaResultCell>("GachaResultCell");
			var cellHolder = cell.gameObject.AddComponent<GachaResultCellHolder>();
			cellHolder.Icon = ArtifactParts.Icon("Icon", cell.gameObject);
			Set(cell, "holder", cellHolder);

			holder.BackgroudImage = Img("Background", popup.gameObject);
			Set(holder, "artifactView", ArtifactParts.View(popup.gameObject, true));
			holder.TableView = Make<TableView>("TableView", popup.gameObject);
			holder.TableCellPrefab = Host.AsPrefab(cell);
			Btn("닫기", popup.gameObject, holder, "OnClickedCloseButton");
			return Set(popup, "holder", holder);
		}

		/// <summary>
		/// The quiz timer that the house-ad popup pauses and resumes; its component is disabled, so
		/// it wakes and stands as TimeController.Instance but never counts down here.
		/// </summary>
		static void Time(GameObject root)
		{
			var time = Make<TimeController>("TimeController", root);
			time.enabled = false;
			Set(time, "grade1", Img("Grade1", time.gameObject).gameObject, "grade2", Img("Grade2", time.gameObject).gameObject,
				"grade3", Img("Grade3", time.gameObject).gameObject, "timeBar", Make<Slider>("TimeBar", time.gameObject));
		}
	}
}
