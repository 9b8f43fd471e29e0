// Parts that several scenes hold: sounds, the common popup, the back key with its exit popup, the
// ads with the house-ad popup, the fan-page popup and the coin notice.
using System.Linq;
using DrariTix.NotifyCoin;
using LocalAds;
using UnityEngine;
using UnityEngine.UI;
using static Player.Kit;

namespace Player
{
	public static class Parts
	{
		public static SoundHolder Sound(GameObject parent)
		{
			var sound = Make<SoundHolder>("Sound", parent);
			foreach (var name in new[] { "Laugh", "Fright", "Button", "Bgm", "Levelup", "GachaCoinSet", "GachaCoinTurn", "GachaLight", "GachaBall" })
				Set(sound, name, Make<AudioSource>(name, sound.gameObject));
			return sound;
		}

		/// <summary>Built hidden; the scene's controller calls Init where it has one.</summary>
		public static CommonPopupController CommonPopup(GameObject parent)
		{
			var popup = Make<CommonPopupController>("CommonPopup", parent, false);
			return Set(popup,
				"messageText", Label("Message", popup.gameObject),
				"yesButton", Btn("예", popup.gameObject, popup, "OnClickedYes"),
				"closeButton", Btn("닫기", popup.gameObject, popup, "OnClickedClose"));
		}

		/// <summary>The back key; with nothing stacked it opens the given exit popup.</summary>
		public static BackKeyController BackKey(GameObject parent, ExitController exitPopup = null)
		{
			return Set(Make<BackKeyController>("BackKey", parent), "ExitPopup", exitPopup);
		}

		/// <summary>A house ad: the server list's banner and message, or (builtIn, the exit popup's) the animated built-in ad.</summary>
		public static LocalAdsController LocalAds(GameObject parent, bool builtIn)
		{
			var ads = Make<LocalAdsController>("LocalAds", parent);
			var holder = Make<LocalAdsHolder>("Banner", ads.gameObject, false);
			Set(holder, "BannerImages", Img("BannerImage", holder.gameObject), "MentText", Label("Ment", holder.gameObject));
			if (!builtIn) return Set(ads, "holder", holder);
			var finish = Make<FinishAdsInfinityDuals>("FinishAds", ads.gameObject, false);
			Set(finish, "_screenShot", Img("ScreenShot", finish.gameObject),
				"_sprite", new[] { new Sprite { name = "screenshot1" }, new Sprite { name = "screenshot2" }, new Sprite { name = "screenshot3" } });
			Btn("골프게임 받기", finish.gameObject, finish, "MoveToStore", "exit");
			return Set(ads, "holder", holder, "finishAds", finish);
		}

		/// <summary>The exit popup, built hidden: exit, title, game info, close.</summary>
		public static ExitController Exit(GameObject parent)
		{
			var exit = Make<ExitController>("ExitPopup", parent, false);
			var layer = Obj("ExitLayer", exit.gameObject);
			var dance = Label("FinishDance", exit.gameObject, "(김부장의 작별 춤)").gameObject;
			dance.SetActive(false);
			var adsLayer = Obj("FinishAdsLayer", layer);
			Set(exit, "_azText", Label("AzText", layer),
				"localAds", LocalAds(adsLayer, true),
				"_finishAdsLayer", adsLayer,
				"_gameButton", Btn("게임정보", layer, exit, "OnClickedGameInfoButton").gameObject,
				"_exitLayer", layer,
				"_finishDance", dance);
			Btn("종료", layer, exit, "OnClickedExitButton");
			Btn("타이틀", layer, exit, "OnClickedTitleButton");
			Btn("닫기", layer, exit, "OnClickedCloseButton");
			return exit;
		}

		/// <summary>The game scenes' back-to-main popup, which leads to the exit popup.</summary>
		public static BackToMainController BackToMain(GameObject parent, ExitController exitPopup)
		{
			var popup = Make<BackToMainController>("BackToMainPopup", parent, false);
			Label("Message", popup.gameObject, "메인으로 가겠는가?");
			Btn("메인으로", popup.gameObject, popup, "OnClickedTitleButton");
			Btn("게임 종료", popup.gameObject, popup, "OnClickedExitButton");
			Btn("닫기", popup.gameObject, popup, "OnClickedCloseButton");
			return Set(popup, "ExitPopup", exitPopup);
		}

		/// <summary>AdsController with its house-ad popup (countdown, close, game info).</summary>
		public static AdsController Ads(GameObject parent)
		{
			var ads = Make<AdsController>("Ads", parent);
			var popup = Make<LocalAdsPopupController>("LocalAdsPopup", parent, false);
			Set(popup, "bossMessageText", Label("BossMessage", popup.gameObject, "잠깐 광고 보고 가시게!"),
				"localAds", LocalAds(popup.gameObject, false),
				"countText", Label("Count", popup.gameObject),
				"closeButton", Btn("닫기", popup.gameObject, popup, "OnClickedCloseButton"),
				"gameInfoButton", Btn("게임정보", popup.gameObject, popup, "OnClickedGameInfoButton"));
			return Set(ads, "localAds", popup);
		}

		/// <summary>Back key, exit popup and, in a game scene, the back-to-main popup before it.</summary>
		public static BackKeyController Exits(GameObject parent, bool gameScene)
		{
			var exit = Exit(parent);
			return BackKey(parent, gameScene ? BackToMain(parent, exit) : exit);
		}

		/// <summary>The fan-page popup: Facebook, Twitter, other games, close.</summary>
		public static telnenorController Telnenor(GameObject parent)
		{
			var popup = Make<telnenorController>("FanPagePopup", parent, false);
			Label("Message", popup.gameObject, "아재들 모여라!");
			Btn("페이스북", popup.gameObject, popup, "openFacebookPage");
			Btn("트위터", popup.gameObject, popup, "openTwitterPage");
			Btn("다른 게임", popup.gameObject, popup, "openOtherGame");
			Btn("닫기", popup.gameObject, popup, "close");
			return popup;
		}

		/// <summary>The review prompt, built hidden: review, close.</summary>
		public static ReviewController Review(GameObject parent)
		{
			var review = Make<ReviewController>("ReviewPopup", parent, false);
			Label("Message", review.gameObject, "재밌었다면 별점 하나 남겨주게!");
			Btn("평가하기", review.gameObject, review, "review");
			Btn("닫기", review.gameObject, review, "justClose");
			return review;
		}

		/// <summary>The alarm sign-up, built hidden: days, hour and minute, set, cancel, close.</summary>
		public static AlarmController Alarm(GameObject parent, CommonPopupController commonPopup)
		{
			var alarm = Make<AlarmController>("AlarmPopup", parent, false);
			var go = alarm.gameObject;
			Label("Message", go, "김부장이 매일 아재개그를 배달해 주겠네! 며칠 동안, 몇 시에 받겠나?");
			var hour = Make<Dropdown>("hour", go);
			hour.captionText = Label("Caption", hour.gameObject);
			hour.options.AddRange(Enumerable.Range(0, 24).Select(h => new Dropdown.OptionData(h.ToString())));
			hour.value = 9;
			var minute = Make<Dropdown>("minute", go);
			minute.captionText = Label("Caption", minute.gameObject);
			minute.options.AddRange(Enumerable.Range(0, 6).Select(m => new Dropdown.OptionData((m * 10).ToString("00"))));
			minute.value = 0;
			Set(alarm, "commonPopup", commonPopup, "dayInput", Make<InputField>("days", go), "hourDropdown", hour, "minuteDropdown", minute);
			Btn("설정", go, alarm, "OnClickedAlarmButton");
			Btn("취소", go, alarm, "OnClickedCancelButton");
			Btn("닫기", go, alarm, "OnClickedCloseButton");
			return alarm;
		}

		public static NotifyCoinController CoinNotice(GameObject parent)
		{
			var notice = Make<NotifyCoinController>("CoinNotice", parent);
			Label("Text", notice.gameObject, "코인 변화!");
			return notice;
		}
	}
}
