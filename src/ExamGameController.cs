/*
 * Runs exam mode, where quizzes come one after another and the answer must be typed letter by
 * letter against a time bar. A wrong letter or a timeout ends the run. Start wires DBController's
 * static events and the popups into one loop: start popup, startGame, then setQuiz for each quiz
 * index change. A 3-second count leads to showKeyboard, then addAnswer and solvedQuiz, and
 * readyToNextQuiz advances to the next quiz. A run ends through finishQuiz or failedQuiz, then the
 * game-over popup, ranking, and the bonus-star or start popup. Score, per-letter time and hint
 * flags live in DBController statics shared with the other controllers.
 */
using GPGSUtil;
using DrariTix.Exam.Ranking;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Analytics;
using UnityEngine.Advertisements;


public class ExamGameController : MonoBehaviour, IGameController
{
    public StageController Stage;

    public ExamStartController ExamStartPopup;

    public ExamGameOverController ExamGameOverPopup;

    public BonusStarController BonusStarPopup;

    public CommonPopupController CommonPopup;

    public PadController Pad;

    public SoundHolder SoundObject;

    public RankingPopupController RankingPopup;

    [SerializeField]
    Text scoreText;

    [SerializeField]
    Text maxScoreText;

    void Awake()
    {
        // The DB is initialized in Awake so it is ready before Start reads optionDB in
        // resetRecord.
        DBController.initDB();
    }

    // Use this for initialization
    void Start()
    {
        // These static subscriptions are undone in OnDestroy, because a static event would
        // otherwise keep calling into this destroyed controller.
        DBController.OnChangedCurrentComboAction += Stage.setCombo;
        DBController.OnChangedCurrentQuizIndexAction += setQuiz;
        // The timer runs in normal mode only, which a study replay may have left as collection.
        DBController.CurrentGameMode = GameMode.normal;

        // Each button-hint event calls playButtonHintByTime, which reveals one button.
        TimeController.Instance.ButtonHintInterval = 1;

        TimeController.Instance.OnButtonHintTime += playButtonHintByTime;
        TimeController.Instance.OnQuizTimeOut += failedQuiz;

        CommonPopup.Init();

        ExamStartPopup.OnClickedStartAction += startGame;

        ExamStartPopup.Open();

        // Retry does not restart at once. Ranking closes into CheckBonusStar, which opens the
        // bonus-star or start popup, and the bonus-star popup's close also returns to the start
        // popup.
        ExamGameOverPopup.OnClickedRetryAction += RankingPopup.Open;

        ExamGameOverPopup.Close();

        BonusStarPopup.Init();

        BonusStarPopup.OnClickedCloseAction += ExamStartPopup.Open;

        BonusStarPopup.Close();

        RankingPopup.OnClosed += CheckBonusStar;

        RankingPopup.Close();

        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        //pad
        Pad.Keyboard.OnClickedAnswerAction = addAnswer;
        Pad.Keyboard.OnClickedDeleteAction = deleteAnswer;
        Pad.Keyboard.OnClickedItem1Action = useItem1;
        Pad.Keyboard.OnClickedItem2Action = useItem2;
        Pad.Keyboard.OnClickedItem3Action = useItem3;

        // After the countdown, the keyboard opens and the timer starts. The count board's next
        // button leads to the game-over popup.
        Pad.Count.OnTimeOut = showKeyboard;
        Pad.Count.OnClickedNextAction += openGameOverPopup;

        Pad.Keyboard.SetEnabledMenu(false);

        Pad.Keyboard.SetEnabledItem(true);

        // The timer stays paused until the countdown hands over to the keyboard.
        TimeController.Instance.IsTimeCheck = false;

        resetRecord();

        AdsController.Instance.LoadRewardedInterstitials();

        // The handler is subscribed before Initialize and Login so that the login result reaches
        // enableButtons.
        Util.GetInstance().OnLoginActions += enableButtons;

        Util.GetInstance().Initialize(false, false, false, false);

        Util.GetInstance().Login();
    }

    void OnDestroy()
    {
        DBController.ClearChangedCurrentComboAction();
        DBController.ClearChangedCurrentQuizAction();

        Util.GetInstance().OnLoginActions -= enableButtons;
    }

    public void sendExceptionLog(string condition, string stackTrace, LogType type)
    {
        // Builds one popup message from the log condition, the stack trace and the Resources path
        // under Application.dataPath, each separated by divider lines.
        CommonPopupController.Instance.Open(condition + "\n--------------------\n" + stackTrace + "\n ----------\n" + Application.dataPath + "/Resources/", true);
    }
    //로그인 여부
    void enableButtons(bool _isSuccessLogin)
    {
        Debug.Log("gpgs login result = " + _isSuccessLogin.ToString());
    }


    #region Common Level Game

    void startGame()
    {
        // The score panel is the parent of scoreText. openGameOverPopup hides it again.
        scoreText.transform.parent.gameObject.SetActive(true);

        Pad.Keyboard.ResetItem();

        resetRecord();

        // Builds the exam's quiz list. Quizzes are then shown through the quiz-index change event
        // that calls setQuiz.
        DBController.SetExamQuizList();

        TimeController.Instance.SetEnabledTimeBar(false);

        Pad.Count.SetEnabledNextButton(false);
    }

    void resetRecord()
    {
        DBController.CurrentExamPoint = 0;

        maxScoreText.text = DBController.optionDB["examMaxScore"]["value"].AsInt.ToString() + "점";

        scoreText.text = "0점";
    }

    void showKeyboard()
    {
        Pad.SetEnabledBoard(BottomLayer.keyboard);
        TimeController.Instance.IsTimeCheck = true;
        TimeController.Instance.SetEnabledTimeBar(true);
    }
    void setQuiz(int tQuizIndex)
    {
        // Every quiz opens on the count board with a 3-second countdown, whose timeout calls
        // showKeyboard.
        Pad.SetEnabledBoard(BottomLayer.count);
        Pad.Count.StartTime(3);
        Pad.IsEnabledTouch = true;

        SoundObject.Laugh.Stop();
        SoundObject.Fright.Stop();


        // An index past the end of quizDB has no quiz to show, so the run ends here.
        if (tQuizIndex >= DBController.quizDB.getSize())
        {

            finishQuiz();

            return;
        }


        Stage.setQuiz(DBController.GetCurrentQuizInfo()["quiz"].AsString + " [" + DBController.GetCurrentQuizInfo()["point"].AsInt.ToString() + "점]");
        Stage.setWriter(DBController.GetCurrentQuizInfo()["writer"].AsString);

        // Spaces are removed so the answer can be matched one letter per keypress. The literal
        // "null" reference letter means there are no extra letters. The keyboard is built from the
        // answer letters plus any extra letters.
        string tAnswer = DBController.GetCurrentQuizInfo()["answer"].AsString.Replace(" ", string.Empty);
        string tReferenceLetter = DBController.GetCurrentQuizInfo()["referenceLetter"].AsString;

        if (tReferenceLetter == "null")
        {
            tReferenceLetter = string.Empty;
        }

        Pad.Keyboard.ResetButtons(tAnswer + tReferenceLetter);

        Stage.setAnswer(string.Empty);
        Stage.setQuizNumber(DBController.CurrentExamQuizOrder + 1);
        Stage.setQuizGrade(DBController.collectionDB[DBController.GetCurrentQuizInfo()["no"].AsInt.ToString()]["grade"].AsInt);

        // The time added per letter falls by 20 with each quiz, with a floor of 75. Order 0 gives
        // 240 and order 8 gives 80. Order 9 gives 60, which is raised to 75.
        float tAddTime = (12 - DBController.CurrentExamQuizOrder) * 20;
        tAddTime = Mathf.Max(tAddTime, 75);

        DBController.CurrentExamAddTime = (int)tAddTime;

        // Only up to 3 letters count toward the bar. A 5-letter answer at order 0 gets 240 × 3 =
        // 720.
        int tRemainTime = (int)(tAddTime * Mathf.Min(tAnswer.Length, 3));

        TimeController.Instance.SetTimeBarMax(tRemainTime);

        // The bar starts full but stays paused until the countdown ends.
        TimeController.Instance.TimeValue = TimeController.Instance.GetTimeBarMax();
        TimeController.Instance.IsTimeCheck = false;
        TimeController.Instance.SetEnabledGrade(false);


        DBController.IsPlayedAutoHint=false;
        DBController.IsPlayedLastChance=false;

        DBController.ButtonHintCounter = (int)TimeController.Instance.GetTimeBarMax();
        Stage.setAzState(AzState.normal);
    }
    void deleteAnswer()
    {

    }

    /// <summary>
    /// Each keypress refills the timer by CurrentExamAddTime, capped at the bar's max, before the
    /// letter is checked.
    /// </summary>
    void addAnswer(int tButtonIndex)
    {
        TimeController.Instance.TimeValue = Mathf.Min(TimeController.Instance.TimeValue + DBController.CurrentExamAddTime, TimeController.Instance.GetTimeBarMax());

        string tMyAnswer = Stage.getAnswer();

        // The expected letter is the one at the position equal to the typed length. This needs the
        // typed answer to be shorter than the answer, which holds because a finished quiz turns
        // touch off.
        string tRightAnswer = DBController.GetCurrentQuizInfo()["answer"].AsString.Replace(" ", "").Substring(tMyAnswer.Length, 1);

        string tInputLetter = Pad.Keyboard.GetLetterInButton(tButtonIndex);

        // Any wrong letter ends the run at once. There is no retry within a quiz.
        if (tRightAnswer != tInputLetter)
        {
            failedQuiz();

            return;
        }


        tMyAnswer += Pad.Keyboard.GetLetterInButton(tButtonIndex);
        Stage.setAnswer(tMyAnswer);

        if (tMyAnswer == DBController.GetCurrentQuizInfo()["answer"].AsString.Replace(" ", string.Empty))
        {
            solvedQuiz(DBController.CurrentQuizIndex);
        }

        return;
    }

    void solvedQuiz(int tQuizIndex)
    {
        Pad.IsEnabledTouch = false;

        DBController.CurrentExamPoint += DBController.GetCurrentQuizInfo()["point"].AsInt;

        scoreText.text = DBController.CurrentExamPoint.ToString() + "점!";

        TimeController.Instance.IsTimeCheck = false;

        #region Win At Last
        // On the last quiz the run ends straight away. The other branch earns an item point and
        // plays the success close-up.
        if (DBController.IsLastExamQuiz())
        {
            // The last quiz is answered too, so the bonus stars count it.
            DBController.CurrentExamQuizOrder++;
            finishQuiz();
        }
        #endregion // Win At Last
        else
        {
            // The item point is scaled by the ratio of remaining time to the bar's max.
            // readyToNextQuiz runs once the point is added.
            Pad.Keyboard.AddItemPoint(TimeController.Instance.TimeValue / TimeController.Instance.GetTimeBarMax(), readyToNextQuiz);
            Stage.SetCloseUpType(true);
            Stage.openCloseUp(DBController.ExamSuccessMent[UnityEngine.Random.Range(0, DBController.ExamSuccessMent.Length)], null);
        }


    }

    void readyToNextQuiz()
    {
        // A 1-second delay comes before moving on. The next quiz is only set after the close-up
        // finishes, and that change fires setQuiz.
        LeanTween.delayedCall(1, () =>
        {
            TimeController.Instance.SetEnabledTimeBar(false);
            if (DBController.IsLastExamQuiz())
            {
                finishQuiz();
            }
            else
            {
                Pad.SetEnabledBoard(BottomLayer.count);
                Pad.Count.Ready();
                Stage.finishCloseUp(() => DBController.SetNextExamQuiz());
            }
        });

    }

    /// <summary>
    /// Saves the record and leaves the count board in its finished state with the next button on.
    /// That button opens the game-over popup.
    /// </summary>
    void finishQuiz()
    {
        saveNewRecord();

        TimeController.Instance.IsTimeCheck = false;

        Pad.SetEnabledBoard(BottomLayer.count);
        Pad.Count.Ready();
        Pad.Count.Finish();
        Pad.Count.SetEnabledNextButton(true);
    }
    /// <summary>
    /// Also called on quiz timeout. The close-up shows the correct answer and then opens the
    /// game-over popup.
    /// </summary>
    void failedQuiz()
    {
        saveNewRecord();
        Pad.IsEnabledTouch = false;
        TimeController.Instance.IsTimeCheck = false;
        Stage.SetCloseUpType(false);
        Stage.openCloseUp(DBController.GetCurrentQuizInfo()["answer"].AsString, openGameOverPopup);
    }

    void saveNewRecord()
    {
        // The max score is only written, and the file only saved, when the current points are
        // higher.
        if (DBController.optionDB["examMaxScore"]["value"].AsInt < DBController.CurrentExamPoint)
        {
            DBController.optionDB["examMaxScore"]["value"].AsInt = DBController.CurrentExamPoint;
            DBController.optionDB.saveToFile();
        }
    }

    void openGameOverPopup()
    {
        // Sends the final points as an analytics event, then waits 1 second before showing the
        // game-over popup.
        string tKey = "finishExam";
        Dictionary<string, object> tDic = new Dictionary<string, object>();
        tDic.Add("point", DBController.CurrentExamPoint);
        Analytics.CustomEvent(tKey, tDic);
        LeanTween.delayedCall(1, () =>
        {
            scoreText.transform.parent.gameObject.SetActive(false);
            ExamGameOverPopup.Open(DBController.CurrentExamPoint);
            Stage.textTyping("점.수.는.?", 0.5f, () =>
            {
                // The next button is turned off once the typing finishes, so the popup's retry
                // path is the way on.
                Pad.Count.SetEnabledNextButton(false);
            });
        });

    }

    void CheckBonusStar()
    {
        // When the built bonus list is empty, the start popup opens directly instead.
        DBController.BuildBonusUpExamQuiz();

        if (DBController.BonusUpQuizList.Count > 0)
        {
            Debug.Log("open bouns star" + DBController.BonusUpQuizList.Count);
            BonusStarPopup.Open();
        }
        else
        {
            ExamStartPopup.Open();
        }
    }

    #endregion //Common Level Game


    #region Hint

    void playButtonHintByTime()
    {
        Pad.Keyboard.SetButtonHint(1);
    }

    void playLetterCountHintByTime()
    {
        // Appends the space-free answer length to the quiz text and hides the combo text.
        Stage.uQuizText.text = Stage.uQuizText.text + " " + DBController.quizDB[DBController.CurrentQuizIndex]["answer"].AsString.Replace(" ", string.Empty).Length.ToString() + "글자!";
        Stage.enabledComboText(false);
    }

    #endregion //Hint


    #region Item
    void useItem1()
    {
        // Item 1 reveals 7 buttons, where the timed hint reveals 1.
        Pad.Keyboard.SetButtonHint(7);
    }

    void useItem2()
    {
        // Item 2 refills the timer to the bar's max.
        TimeController.Instance.TimeValue = TimeController.Instance.GetTimeBarMax();
    }

    void useItem3()
    {
        // Item 3 counts the quiz as solved, so it also awards the quiz's full points.
        solvedQuiz(DBController.CurrentQuizIndex);
    }

    #endregion // Item
}
