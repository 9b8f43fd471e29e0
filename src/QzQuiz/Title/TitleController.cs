/*
 * Drives the title screen. Awake maps button names to handlers in the holder's dictionary, which
 * TitleHolder.OnClickedButton dispatches into. Start loads the database, plays the intro tweens,
 * fills the study and exam summary labels, opens the option popup if a static flag asks for it,
 * and subscribes the coin label to coin updates. OnDestroy removes that coin subscription. Exam
 * mode and gacha are refused with a popup until the player's progress passes fixed thresholds.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Analytics;

namespace QzQuiz.Title
{
	public class TitleController : MonoBehaviour
	{
		[SerializeField]
		private TitleHolder holder;
		/// <summary>
		/// Static, so it survives a scene load; once set, the next title Start opens the option
		/// popup and clears the flag.
		/// </summary>
		public static bool isNeedToOpenOption = false;
		
		void Awake ()
		{
			holder.CommonPopup.Init ();
			
			// Dictionary.Add throws on a duplicate key, so these keys must stay distinct. Each
			// must match the exact string a button passes to TitleHolder.OnClickedButton.
			holder.OnClickedButtonActions.Add ("artifact", openArtifact);
			holder.OnClickedButtonActions.Add ("catoon", openCatoon);
			holder.OnClickedButtonActions.Add ("gacha", openGacha);
			holder.OnClickedButtonActions.Add ("option", openOption);
			holder.OnClickedButtonActions.Add ("study", openStudyMode);
			holder.OnClickedButtonActions.Add ("exam", openExamMode);
		}

		private void OnDestroy ()
		{
			// Drops the coin subscription made in Start, so the database no longer calls
			// updateCoin on this destroyed object.
			DBController.userNumberDB.removeUpdateNotify ("coin", updateCoin);
		}

		// Use this for initialization
		void Start ()
		{
			DBController.initDB ();

			playOpeningAnimation ();
			initInfo ();

			checkToOpenOption ();
			
			DBController.userNumberDB.addUpdateNotify ("coin", updateCoin, true);
			AdsController.Instance.loadNativeAds ();
			AdsController.Instance.hideNativeBanner ();
		}

		/// <summary>
		/// Sets the start pose, then animates in steps. After 0.2 s the characters swap, the
		/// loading text hides, AzLayer eases to y = 210 and the menu appears. After 0.3 s more,
		/// both mode buttons slide from x = ±1000 to 0.
		/// </summary>
		private void playOpeningAnimation ()
		{
			holder.AzCharacterFun.SetActive (false);
			holder.AzCharacterNormal.SetActive (true);
			holder.MenuLayer.SetActive (false);

			holder.AzLayer.transform.localPosition = new Vector2 (0, 0);
			holder.ExamModeButton.transform.localPosition = new Vector2 (-1000f, holder.ExamModeButton.transform.localPosition.y);
			holder.StudyModeButton.transform.localPosition = new Vector2 (1000f, holder.StudyModeButton.transform.localPosition.y);
			LeanTween.delayedCall (0.2f, delegate() {
				holder.AzCharacterFun.SetActive (true);
				holder.AzCharacterNormal.SetActive (false);
				holder.LoadingText.SetActive (false);
				LeanTween.moveLocalY (holder.AzLayer, 210, 0.5f).setEase (LeanTweenType.easeInOutBack);
				holder.MenuLayer.SetActive (true);
				LeanTween.delayedCall (0.3f, delegate() {
					LeanTween.moveLocalX (holder.ExamModeButton, 0, 0.5f).setEase (LeanTweenType.easeInOutQuad);
					LeanTween.moveLocalX (holder.StudyModeButton, 0, 0.5f).setEase (LeanTweenType.easeInOutQuad);
				});
			});
		}

		private void initInfo ()
		{
			holder.studyModeText.text = "Class" + DBController.GetCurrentExamClassInfo(0).CurrentClass + " / " + DBController.GetLastQuizIndex() + "문제 획득 / " + DBController.getCurrentGradeName();
			holder.examModeText.text = "최고점수 " + DBController.optionDB["examMaxScore"]["value"].AsInt +"점";
		}

		private void checkToOpenOption ()
		{
			// The popup opens 0.3 s after Start, and the flag is cleared inside the callback, so
			// it fires only once per request.
			if (isNeedToOpenOption) {
				LeanTween.delayedCall (0.3f, delegate() {
					holder.OptionPopup.open ();
					isNeedToOpenOption = false;
				});
			}
		}

		private void openExamMode ()
		{
			holder.SoundObject.Button.Play ();
			// Exam mode needs class 2 or higher. Below that, the popup shows 30 minus the last
			// quiz index, so at index 12 it asks for 18 more.
			if (DBController.GetCurrentExamClassInfo(0).CurrentClass <= 1){
				int tValue = 30 - DBController.GetLastQuizIndex();
				CommonPopupController.Instance.Open("기출문제 Class1 수료 후 입장 가능합니다.\n기출문제에서 "+tValue+"문제를 더 획득 하세요!",true);
			}
			else{
				LeanTween.moveLocalX (holder.ExamModeButton, 1000f, 0.5f).setEase (LeanTweenType.easeInOutQuad);
				LeanTween.moveLocalX (holder.StudyModeButton, -1000f, 0.5f).setEase (LeanTweenType.easeInOutQuad);
				SceneManager.LoadScene("ExamGame");
			}
		}

		private void openStudyMode ()
		{
			holder.SoundObject.Button.Play ();
			SceneManager.LoadScene ("StudyGame");
		}

		private void openOption ()
		{
			holder.SoundObject.Button.Play ();
			holder.OptionPopup.open ();
		}

		private void openCatoon ()
		{
			holder.SoundObject.Button.Play ();
			DrariTix.Catoon.CatoonController.BackSceneName = "Title";
			SceneManager.LoadScene ("Catoon");
		}

		private void openGacha ()
		{
			holder.SoundObject.Button.Play ();

			// Gacha opens once the last quiz index reaches 30. At 25 the popup asks for 5 more.
			if (DBController.GetLastQuizIndex () < 30) {
				int tValue = 30 - DBController.GetLastQuizIndex ();
				CommonPopupController.Instance.Open ("기출문제 30번문제 획득 후 입장 가능합니다.\n기출문제에서 " + tValue + "문제를 더 획득 하세요!", true);
			} else {
				SceneManager.LoadScene ("Gacha");
			}
		}

		private void openArtifact ()
		{
			holder.SoundObject.Button.Play ();
			holder.ArtifactCollectionPopup.Open ();
		}

		/// <summary>
		/// Ignores the passed row and reads the coin total straight from the database.
		/// </summary>
		private void updateCoin (QuabeNex.DBRow _row)
		{
			holder.CoinText.text = DBController.getUserNumber ("coin").ToString ();
		}
	}
}
