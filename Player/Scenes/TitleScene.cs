/*
 * Builds the title scene, with TitleHolder carrying every reference and TitleController given only
 * the holder. The study, exam and menu buttons all call the holder's OnClickedButton with a key
 * such as "study", "exam", "artifact" or "option". The option popup's buttons call
 * OptionController directly. The option popup starts hidden and gets the sound object, the
 * Telnenor popup and the labels of its two sound buttons.
 */
using QzQuiz.Title;
using UnityEngine;
using UnityEngine.UI;
using static Player.Kit;

namespace Player
{
	/// <summary>
	/// Title: the boss with the loading line, the study and exam buttons with their texts, the
	/// coins, the menu (artifact, cartoon, gacha, option), the option popup, the artifact
	/// collection, the common popup, ads and the back key with the exit popup.
	/// </summary>
	public static class TitleScene
	{
		public static void Build()
		{
			var root = Obj("Title");
			var holder = Make<TitleHolder>("TitleHolder", root);
			// The controller is made on its own object and linked to the holder right away,
			// although the holder's fields are set further down.
			Set(Make<TitleController>("TitleController", root), "holder", holder);
			var sound = Parts.Sound(root);

			var az = Obj("AzLayer", root);
			var normal = Img("AzCharacterNormal", az).gameObject;
			var fun = Img("AzCharacterFun", az).gameObject;
			var loading = Label("LoadingText", root, "로딩중...").gameObject;

			var study = Btn("공부하기", root, holder, "OnClickedButton", "study");
			// Each mode text sits in an Info object inside its button and goes to the holder
			// separately as studyModeText or examModeText.
			var studyText = Label("StudyModeText", Obj("Info", study.gameObject));
			var exam = Btn("시험보기", root, holder, "OnClickedButton", "exam");
			var examText = Label("ExamModeText", Obj("Info", exam.gameObject));

			var coinLayer = Obj("CoinLayer", root);
			Img("CoinIcon", coinLayer);
			var coin = Label("CoinText", coinLayer);

			var menu = Obj("MenuLayer", root);
			Btn("유물", menu, holder, "OnClickedButton", "artifact");
			Btn("만화", menu, holder, "OnClickedButton", "catoon");
			Btn("뽑기", menu, holder, "OnClickedButton", "gacha");
			Btn("옵션", menu, holder, "OnClickedButton", "option");

			var option = Make<OptionController>("OptionPopup", root, false);
			var po = option.gameObject;
			Label("Title", po, "옵션");
			// The two sound buttons are kept so their child Text labels can go to the option
			// controller as uSoundBGText and uSoundFxText.
			var bg = Btn("배경음악", po, option, "onClickedSoundBGButton");
			var fx = Btn("효과음", po, option, "onClickedSoundFxButton");
			Btn("알람 신청", po, option, "OnClickedAlarmButton");
			Btn("알람 해제", po, option, "OnClickedDisableAlarmButton");
			Btn("오프닝 다시보기", po, option, "OnClickedOpeningButton");
			Btn("문제 신고", po, option, "OnClickedReportButton");
			Btn("팬페이지", po, option, "OnClickedTelnenorButton");
			Btn("닫기", po, option, "onClickedClose");
			Set(option, "soundObject", sound,
				"TelnenorPopup", Parts.Telnenor(root),
				"uSoundBGText", bg.GetComponentInChildren<Text>(),
				"uSoundFxText", fx.GetComponentInChildren<Text>());

			// ArtifactParts.Collection and Parts.CommonPopup are built inside this call, so they
			// join the root after the option popup.
			Set(holder, "AzCharacterNormal", normal, "AzCharacterFun", fun, "AzLayer", az, "MenuLayer", menu,
				"ExamModeButton", exam.gameObject, "StudyModeButton", study.gameObject, "LoadingText", loading,
				"OptionPopup", option,
				"artifactCollectionPopup", ArtifactParts.Collection(root),
				"CommonPopup", Parts.CommonPopup(root),
				"studyModeText", studyText, "examModeText", examText,
				"SoundObject", sound, "CoinText", coin);

			Parts.Ads(root);
			Parts.Exits(root, false);
		}
	}
}
