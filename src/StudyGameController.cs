/*
 * Runs the study-mode quiz scene. Start wires DBController change events, TimeController timer
 * events, and Pad keyboard, result, share and hint callbacks to this controller. It then moves to
 * the last quiz index, whose change notification drives setQuiz. Typed letters pass through
 * addAnswer, and a full match calls solvedQuiz. A timeout calls failedQuiz. Both paths record the
 * quiz number in collectionDB and show the result board. A quiz already in collectionDB replays in
 * collection mode, which skips combos, grade saving and ads. The remaining time is mirrored into
 * DBController.StudyTime so the next scene load can resume it once.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Analytics;
using UnityEngine.Advertisements;
using System.Collections.Generic;

public class StudyGameController : MonoBehaviour,IGameController
{
	public StageController uStageController;
	public PadController Pad;
	public SoundHolder SoundObject;
	public CollectionController uCollectionController;
	public CommonPopupController CommonPopup;
	public GameObject TakeCoinLayer;
	
	/// <summary>
	/// Set once a saved StudyTime has been applied, so later quizzes in the same scene start with a
	/// full bar.
	/// </summary>
	public bool isRestored = false;
	
	private void Start()
	{
		DBController.initDB();
		DBController.OnChangedCurrentComboAction += uStageController.setCombo;
		DBController.OnChangedCurrentQuizIndexAction += setQuiz;
		
		TimeController.Instance.ButtonHintInterval = 8;
		TimeController.Instance.OnChangedTimeValueAction += backupTime;
		TimeController.Instance.OnAutoHintTime += playLetterCountHintByTime;
		TimeController.Instance.OnLastChanceTime += showDiectHintButton;
		TimeController.Instance.OnButtonHintTime += playButtonHintByTime;
		TimeController.Instance.OnQuizTimeOut += failedQuiz;
		
		// Keeps the device screen on while a quiz timer is running.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		// Each time the scene opens, the combo starts from zero.
		DBController.ClearCurrentCombo ();
		
		CommonPopup.Init();
		uCollectionController.Init();
		Pad.Keyboard.OnClickedAnswerAction = addAnswer;
		Pad.Keyboard.OnClickedDeleteAction = deleteAnswer;
		Pad.Keyboard.OnClickedHintAction = EnabledHintBoard;
		Pad.Keyboard.OnClickedOptionAction = moveToTitle;
		Pad.Keyboard.OnClickedDirectHintAction = playAdsForDirectAds;
		Pad.Keyboard.OnClickedCollectionAction =uCollectionController.open;
		Pad.Result.OnClickedCollectionAction = uCollectionController.open;
		Pad.Result.OnClickedShareAction = Pad.Share.StartNativeShare;
		Pad.Result.OnClickedNextAction = playInterstitialAds;
		
		Pad.Share.OnFinishedShare+=finishedShare;
		Pad.Keyboard.OnClickedShareAction += Pad.Share.Open;
		Pad.Hint.OnFinishedAdsForHint += processResultOfAdsForHint;
		Pad.Hint.OnFinishedAdsForPass += processResultOfAdsForPass;
		
		// This comes after the setQuiz subscription, so the index change it makes can reach
		// setQuiz and build the first quiz.
		DBController.SetCurrentQuizIndexToLastIndex();
		
		AdsController.Instance.LoadBanner();
		AdsController.Instance.LoadInterstitials();
		AdsController.Instance.LoadRewardedInterstitials();
		AdsController.Instance.loadNativeAds();
		AdsController.Instance.hideNativeBanner();
	}
	
	/// <summary>
	/// Runs on every timer change. StudyTime uses -1 for "nothing to resume", which setQuiz tests
	/// with &gt;= 0.
	/// </summary>
	private void backupTime(float _time)
	{
		DBController.StudyTime = _time;
	}
	
	/// <summary>
	/// These actions belong to the static DBController and outlive the scene. Clearing them stops
	/// setCombo and setQuiz from being called on destroyed objects. Note that this clears every
	/// handler, not only this scene's.
	/// </summary>
	private void OnDestroy()
	{
		DBController.ClearChangedCurrentComboAction();
		DBController.ClearChangedCurrentQuizAction();
	}
	
	/// <summary>
	/// Shows the log condition, stack trace and the Resources path in the shared popup.
	/// </summary>
	public void sendExceptionLog(string condition, string stackTrace, LogType type)
	{
		CommonPopupController.Instance.Open(condition +"\n--------------------\n"+stackTrace+ "\n ----------\n"+Application.dataPath + "/Resources/", true);
	}

	/// <summary>
	/// Records a banner click event in Unity Analytics before opening the store page.
	/// </summary>
	public void onClickedBanner()
	{
		var eventName = "bannerClick";
		var eventParameters = new Dictionary<string, object> { { "type", "wakeuphero" } };
		Analytics.CustomEvent(eventName, eventParameters);
		Application.OpenURL("market://details?id=com.example.heroes&referrer=utm_source%3Dpartner%26utm_campaign%3Dbanner");
	}

	public void setQuiz(int tQuizIndex)
	{
		// Past the last quiz, the ending board is shown and the method returns before any timer or
		// keyboard setup.
		if (tQuizIndex >= DBController.quizDB.getSize()) {
			uStageController.setQuiz("이럴수가!!! 이제 더이상 개그가 생각나지 않아!!");
			uStageController.setAzState(AzState.success);
			Pad.SetEnabledBoard(BottomLayer.ending);
			return;
		}

		Pad.Keyboard.enabledCollectionButton();
		Pad.SetEnabledBoard(BottomLayer.keyboard);

		uStageController.setQuiz(DBController.GetCurrentQuizInfo()["no"].AsInt.ToString()+"."+DBController.GetCurrentQuizInfo()["quiz"].AsString);
		uStageController.setWriter(DBController.GetCurrentQuizInfo()["writer"].AsString);
		// Spaces are stripped so the answer can be compared with typed letters. The keyboard gets
		// the answer letters plus any extra reference letters. A stored literal "null" means there
		// are no extras.
		string tAnswer = DBController.GetCurrentQuizInfo()["answer"].AsString.Replace(" ", string.Empty);
		string tReferenceLetter = DBController.GetCurrentQuizInfo()["referenceLetter"].AsString;
		if (tReferenceLetter == "null") {
			tReferenceLetter = string.Empty;
		}
		Pad.Keyboard.ResetButtons(tAnswer + tReferenceLetter);
		uStageController.setAnswer(string.Empty);
		
		// The time field is in seconds; the bar drops 60 units a second, so 60 becomes 3600.
		TimeController.Instance.SetTimeBarMax(DBController.GetCurrentQuizInfo()["time"].AsInt*60);
		// Resume happens only once. The bar takes the saved time, and StudyTime is reset to -1 so
		// a later quiz does not reuse it.
		if (DBController.StudyTime >= 0 && !isRestored)
		{
			TimeController.Instance.TimeValue = DBController.StudyTime;
			isRestored = true;
			DBController.StudyTime = -1;
		}
		else
		{
			TimeController.Instance.TimeValue = TimeController.Instance.GetTimeBarMax();
		}
		// Both hint flags reset for every quiz, so the timed hints can fire again.
		TimeController.Instance.IsTimeCheck = true;
		DBController.IsPlayedAutoHint = false;
		DBController.IsPlayedLastChance = false;

		QuabeNex.DBRow row = DBController.collectionDB.getRow("quizNo",DBController.GetCurrentQuizInfo()["no"].AsInt.ToString());
		// A collectionDB row for this quiz number means it was already seen, which selects
		// collection mode. getNullRow is the "not found" sentinel.
		if (row != QuabeNex.DBRow.getNullRow()) {
			DBController.CurrentGameMode = GameMode.collection;
			DBController.ClearCurrentCombo();
			Pad.Keyboard.SetHintButtonTitle("모르겠다!");
			Pad.Keyboard.enabledShareButton();
			TimeController.Instance.SetGrade(row["grade"].AsInt);
			// The time that shows a replay's stars is no time to resume a quiz with.
			DBController.StudyTime = -1;
		}
		else
		{
			DBController.CurrentGameMode = GameMode.normal;
			// The button-hint counter starts at the full bar value for this quiz.
			DBController.ButtonHintCounter = (int)TimeController.Instance.GetTimeBarMax();
			Pad.Keyboard.SetHintButtonTitle("자.. 잠깐!!");
			Pad.Keyboard.enabledOptionButton();
			TimeController.Instance.SetEnabledGrade(true);
		}

		Pad.Keyboard.ReloadTotalStar();
		uStageController.setAzState(AzState.normal);
	}
	
	private void playInterstitialAds()
	{
		SoundObject.Laugh.Stop();
		SoundObject.Fright.Stop();
		// In normal mode the ad type depends on whether time ran out. Collection mode skips ads
		// and advances directly. The 0 passed to moveToNextQuiz is ignored there.
		if (DBController.CurrentGameMode == GameMode.normal && TimeController.Instance.TimeValue <= 0){
			AdsController.Instance.playAdsForFail(moveToNextQuiz);
		}
		else if (DBController.CurrentGameMode == GameMode.normal && TimeController.Instance.TimeValue > 0) {
			AdsController.Instance.playAdsForSuccess(moveToNextQuiz);
		} 
		else {
			moveToNextQuiz(0);
		}
	}


	/// <summary>
	/// The ad result is ignored. Advancing the index raises the change event, which calls setQuiz
	/// for the next quiz.
	/// </summary>
	public void moveToNextQuiz(ShowResult _result)
	{
		// 다음 문제로 이동
		DBController.SetCurrentQuizIndexToNextIndex();
	}
	
	private void moveToTitle() {
		// The Yes action is assigned before the popup opens, and it replaces any earlier Yes
		// action.
		CommonPopup.OnClickedYesAction = delegate() {
			SceneManager.LoadScene("Title");
		};
		CommonPopup.Open ("메인화면으로 이동하시겠습니까?", false);
	}

	private void deleteAnswer()
	{
		var tText = uStageController.getAnswer();
		// Deleting from an empty answer does nothing.
		if (tText.Length > 0) {
			tText = tText.Substring(0,tText.Length-1);
			uStageController.setAnswer(tText);
		}
	}

	private void addAnswer (int tButtonIndex)
	{
		// 유저인풋
		var tText = uStageController.getAnswer();
		tText += Pad.Keyboard.GetLetterInButton(tButtonIndex);
		uStageController.setAnswer(tText);
		// Four fixed input strings, each paired with one fixed answer, make the boss scream and
		// say a line. The quiz text comes back after 3 s. These checks do not stop the solve check
		// below.
		if (tText == "박그네" && DBController.GetCurrentQuizInfo()["answer"].AsString.Replace(" ", string.Empty) == "안마사") {
			uStageController.setBossMent("판사님 저는 죄가 없습니다. 이 문제의 답은 안마사입니다. 박그네는 이 고양이가 넣은 겁니다.");
			uStageController.setAzState(AzState.scream);
			LeanTween.delayedCall(3f, delegate() {
				uStageController.setBossMent(DBController.GetCurrentQuizInfo()["quiz"].AsString);
			});
		}
		if (tText == "우병우" && DBController.GetCurrentQuizInfo()["answer"].AsString.Replace(" ", string.Empty) == "다이소") {
			uStageController.setBossMent("판사님 저는 죄가 없습니다. 이 문제의 답은 다이소입니다. 우병우는 이 고양이가 넣은 겁니다.");
			uStageController.setAzState(AzState.scream);
			LeanTween.delayedCall(3f, delegate() {
				uStageController.setBossMent(DBController.GetCurrentQuizInfo()["quiz"].AsString);
			});
		}
		if (tText == "정유라" && DBController.GetCurrentQuizInfo()["answer"].AsString.Replace(" ", string.Empty) == "목장주인") {
			uStageController.setBossMent("판사님 저는 죄가 없습니다. 이 문제의 답은 목장주인입니다. 정유라는 이 고양이가 넣은 겁니다.");
			uStageController.setAzState(AzState.scream);
			LeanTween.delayedCall(3f, delegate() {
				uStageController.setBossMent(DBController.GetCurrentQuizInfo()["quiz"].AsString);
			});
		}
		if (tText == "최순실" && DBController.GetCurrentQuizInfo()["answer"].AsString.Replace(" ", string.Empty) == "태양초고추장") {
			uStageController.setBossMent("판사님 저는 죄가 없습니다. 이 문제의 답은 태양초고추장입니다. 최순실은 이 고양이가 넣은 겁니다.");
			uStageController.setAzState(AzState.scream);
			LeanTween.delayedCall(3f, delegate() {
				uStageController.setBossMent(DBController.GetCurrentQuizInfo()["quiz"].AsString);
			});
		}
		// Compares the full typed text with the answer minus its spaces. A partial entry never
		// matches.
		if (tText == DBController.GetCurrentQuizInfo()["answer"].AsString.Replace(" ", string.Empty)) {
			solvedQuiz (DBController.CurrentQuizIndex);
		}
	}

	private void solvedQuiz (int tQuizIndex)
	{
		// Touch and the timer stop at once, so no more input or timeout can arrive during the
		// success animation.
		Pad.IsEnabledTouch = false;
		TimeController.Instance.IsTimeCheck = false;
		
		// 승리 애니매이션
		int tStageNum = DBController.quizDB[tQuizIndex]["no"].AsInt;
		QuabeNex.DBRow collectionRow = DBController.collectionDB.getRow("quizNo", tStageNum.ToString());
		
		if (collectionRow == QuabeNex.DBRow.getNullRow()) {
			collectionRow = DBController.collectionDB.addRow();
		}
		int tGrade = 0;
		// The grade comes from the remaining time against the bar maximum (time × 60). For time 30
		// the maximum is 1800: 1200 or more gives 3 stars, 600 or more gives 2, anything less
		// gives 1. The combo grows only on 3 stars in normal mode.
		if (TimeController.Instance.TimeValue >= DBController.quizDB[tQuizIndex]["time"].AsInt*60*2/3)
		{
			tGrade = 3;
			if (DBController.CurrentGameMode == GameMode.normal){
				DBController.AddCurrentCombo();
			}
		}else if(TimeController.Instance.TimeValue >= DBController.quizDB[tQuizIndex]["time"].AsInt*60/3)
		{
			tGrade = 2;
			DBController.ClearCurrentCombo();
		}else{
			tGrade = 1;
			DBController.ClearCurrentCombo();
		}
		
		if (DBController.CurrentGameMode == GameMode.normal)
		{
			collectionRow["quizNo"].AsInt = tStageNum;
			// The stored grade only ever rises, so a slower replay keeps the best grade.
			if (collectionRow["grade"].AsInt < tGrade)
				collectionRow["grade"].AsInt = tGrade;
			DBController.collectionDB.saveToFile();
			Analytics.CustomEvent("solved", new Dictionary<string, object>{{"stage", tStageNum}, {"grade", tGrade}, {"gradeNmae", "star"+tGrade}});
		}
		
		uStageController.setSuccess(delegate {
			// The touch that setSuccess restores comes through this callback. After the fifth quiz
			// index, a random success line replaces the quiz text.
			if (DBController.CurrentQuizIndex > 5)
			{
				uStageController.setQuiz(DBController.StudySuccessMent[Random.Range(0,DBController.StudySuccessMent.Length)]);
			}
			Pad.IsEnabledTouch = true;
		});
		LeanTween.delayedCall(0.4f, delegate() {
			SoundObject.Fright.Play();
		});
		// The result board appears after 1 s. StudyTime is reset so a finished quiz is not
		// resumed.
		LeanTween.delayedCall(1f, delegate() {
			Pad.SetEnabledBoard(BottomLayer.result);
			DBController.StudyTime = -1;
			Pad.Result.setResult(DBController.GetCurrentQuizInfo(), tGrade);
		});
	}

	/// <summary>
	/// Analytics logs the timeout as grade 0 in normal mode only. The combo is always cleared.
	/// </summary>
	private void failedQuiz()
	{
		if (DBController.CurrentGameMode == GameMode.normal)
			Analytics.CustomEvent("solved", new Dictionary<string, object>{{"stage", DBController.quizDB[DBController.CurrentQuizIndex]["no"].AsInt}, {"grade", 0}});
		
		TimeController.Instance.IsTimeCheck = false;
		Pad.IsEnabledTouch = true;
		DBController.ClearCurrentCombo();
		showAnswerByBoss();
	}

	/// <summary>
	/// Writes a collectionDB row for the quiz, so the next visit opens it in collection mode. A
	/// positive stored grade is kept, and anything lower becomes 0. The answer is then revealed,
	/// and the result board shows grade 0 after 1 s.
	/// </summary>
	public void showAnswerByBoss()
	{
		int tStageNum = DBController.quizDB[DBController.CurrentQuizIndex]["no"].AsInt;
		QuabeNex.DBRow collectionRow = DBController.collectionDB.getRow("quizNo", tStageNum.ToString());
		
		if (collectionRow == QuabeNex.DBRow.getNullRow()) {
			collectionRow = DBController.collectionDB.addRow();
		}
		collectionRow["quizNo"].AsInt = tStageNum;
		if (collectionRow["grade"].AsInt <= 0)
			collectionRow["grade"].AsInt = 0;
		
		DBController.collectionDB.saveToFile();
		
		uStageController.setFail(DBController.quizDB[DBController.CurrentQuizIndex]["answer"].AsString);
		LeanTween.delayedCall(1f, delegate() {
			Pad.SetEnabledBoard(BottomLayer.result);
			DBController.StudyTime = -1;
			Pad.Result.setResult(DBController.GetCurrentQuizInfo(), 0);
			Pad.IsEnabledTouch = true;
		});
	}
	public void EnabledHintBoard()
	{
		// In collection mode the hint button gives up instead. It stops the timer, reveals the
		// answer and shows grade 0 without touching collectionDB.
		if (DBController.CurrentGameMode == GameMode.normal) {
			Pad.SetEnabledBoard(BottomLayer.hint);
		} else {
			TimeController.Instance.IsTimeCheck = false;
			uStageController.setFail(DBController.quizDB[DBController.CurrentQuizIndex]["answer"].AsString);
			LeanTween.delayedCall(1f, delegate() {
				Pad.SetEnabledBoard(BottomLayer.result);
				Pad.Result.setResult(DBController.GetCurrentQuizInfo(), 0);
			});
		}
	}
	
	private void playButtonHintByTime()
	{
		Pad.Keyboard.SetButtonHint(1);
	}

	private void playAdsForDirectAds()
	{
		// The timer pauses while the ad plays. processResultOfAdsForHint resumes it whatever the
		// result.
		TimeController.Instance.IsTimeCheck = false;
		AdsController.Instance.playAdsForDirectHint(processResultOfAdsForHint);
	}
	
	private void showDiectHintButton()
	{
		// The direct-hint button appears only if a hint ad is ready when the last-chance time
		// arrives.
		if (AdsController.Instance.isReadyHintAds())
		{
			Pad.Keyboard.enabledDirectHintButton();
		}
	}
	
	private void playLetterCountHintByTime()
	{
		// Appends the answer length, spaces excluded, to the quiz text in blue. It hides the combo
		// text and pulses the text to 1.2× and back over 0.2 s each way.
		uStageController.uQuizText.text += " "+DBController.quizDB[DBController.CurrentQuizIndex]["answer"].AsString.Replace(" ", string.Empty).Length+"글자!";
		uStageController.uQuizText.color = new Color(0.0f,0.0f,1.0f);
		uStageController.enabledComboText(false);
		LeanTween.scale(uStageController.uQuizText.gameObject, new Vector3(1.2f, 1.2f, 1f), 0.2f).setOnComplete(delegate() {
			LeanTween.scale(uStageController.uQuizText.gameObject, new Vector3(1.0f, 1.0f, 1f), 0.2f);
		});
	}
	
	private void finishedShare()
	{
		// A finished share grants five button hints. The combo text is restored because the
		// letter-count hint may have hidden it.
		PlayButtonHint(5);
		if (DBController.CurrentCombo > 0)
		{
			uStageController.enabledComboText(true);
		}
	}
	
	public void PlayButtonHint(int _count)
	{
		// Refills the bar to its current maximum and re-enables grading before showing the length
		// hint and marking the given number of buttons.
		TimeController.Instance.TimeValue = TimeController.Instance.GetTimeBarMax();
		TimeController.Instance.SetEnabledGrade(true);
		TimeController.Instance.SetTimeBarMax(TimeController.Instance.GetTimeBarMax());
		
		uStageController.setHint(DBController.quizDB[DBController.CurrentQuizIndex]["answer"].AsString.Replace(" ", string.Empty).Length+"글자!");
		Pad.SetEnabledBoard(BottomLayer.keyboard);
		Pad.Keyboard.SetButtonHint(_count);
	}
	
	private void processResultOfAdsForHint(ShowResult tResult)
	{
		TimeController.Instance.IsTimeCheck = true;
		// Any result other than Finished shows a failure popup with no hint. Finished grants five
		// button hints.
		if (tResult != ShowResult.Finished) {
			CommonPopupController.Instance.Open("광고재생에 실패하였습니다ㅜㅜ\n친구찬스를 이용해보세요!\n(와이파이를 켜야 광고가 잘 들어와요!)",true);
		} else {
			PlayButtonHint(5);
		}
	}
	
	private void processResultOfAdsForPass(ShowResult tResult)
	{
		// Leaves the bar one unit above empty with the timer running, so the quiz runs out almost
		// immediately.
		TimeController.Instance.TimeValue = 1;
		TimeController.Instance.IsTimeCheck = true;
	}
}
