/*
 * Drives the screen shown after a quiz is answered: setResult fills in the question, answer and
 * explanation. In normal mode it also draws the experience and class bars at their previous values
 * and starts levelUpCorutine, which animates both bars and then shows the buttons. In other modes
 * the buttons just appear after a delay. Button handlers do nothing while IsEnabledTouch is false;
 * otherwise they call the assigned actions.
 */
using QuabeNex;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ResultBoardController : MonoBehaviour 
{
    public bool IsEnabledTouch { get; set; }
    public System.Action OnClickedNextAction;
	public System.Action OnClickedCollectionAction;
	public System.Action OnClickedShareAction;

    [SerializeField]
    public GameObject gradeLayer;
    [SerializeField]
    public Text gradeName;
    [SerializeField]
    public Slider gradeBar;

    [SerializeField]
    public Text className;
    [SerializeField]
    public Slider classBar;

    public Text uQuestionText;
	public Text uAnswerText;
    public Text uTotalStarText;
    public Text uDiscriptionText;
    public GameObject uButtonLayer;
    public telnenorController TelnenorPopup;
    public ReviewController ReviewPopup;
    public AlarmController AlarmPopup;
    public SoundHolder Sound;

    /// <summary>
    /// Stars earned on this result, saved by setResult so the coroutine can work out the experience
    /// before this quiz.
    /// </summary>
    int grade;

    /// <summary>
    /// Starts hidden with touch enabled.
    /// </summary>
    public void init()
    {
        setEnabled(false);
        if (ReviewPopup != null) ReviewPopup.init();
        if (TelnenorPopup != null) TelnenorPopup.init();
        IsEnabledTouch = true;
    }

	public void setEnabled(bool tIsEnabled)
	{
		gameObject.SetActive(tIsEnabled);
	}

	/// <summary>
	/// If OpenCatoon returns true, this click does not reach OnClickedNextAction.
	/// </summary>
	public void OnClickedNext()
	{
		if (!IsEnabledTouch) return;

        if (DrariTix.Catoon.CatoonController.OpenCatoon()) return;
        OnClickedNextAction();
	}

	public void OnClickedCollection()
	{
		if (!IsEnabledTouch) return;
		OnClickedCollectionAction();
	}

	public void OnClickedShare()
	{
		if (!IsEnabledTouch) return;
		OnClickedShareAction();
	}

    /// <summary>
    /// Index of the current class, raised by one when the class bar fills.
    /// </summary>
    int classPoint;
	public void setResult(DBRow tQuizInfo, int tGrade)
	{
        // Buttons stay hidden until the animation or delay below ends.
        uButtonLayer.SetActive(false);
		uQuestionText.text = tQuizInfo["no"].AsInt + "." + tQuizInfo["quiz"].AsString;
		uAnswerText.text = tQuizInfo["answer"].AsString;
        // An explanation that is empty or the literal text "null" counts as missing.
        if (tQuizInfo["explanation"].AsString != string.Empty && tQuizInfo["explanation"].AsString != "null")
        {
            uDiscriptionText.text = tQuizInfo["explanation"].AsString;
        }
        else
        {
            uDiscriptionText.text = string.Empty;
        }

        gradeLayer.SetActive(tGrade > 0);
        uTotalStarText.text = DBController.getTotalStar().ToString();
        grade = tGrade;

        if (DBController.CurrentGameMode == GameMode.normal)
        {
            //경험치 
            gradeLayer.SetActive(true);
            // Bar starts from the total before this quiz: with 120 total stars and grade 3,
            // progress is taken at 117.
            int tLastExp = DBController.getTotalStar() - tGrade;
            float tLastPersent = DBController.remainPersentForLevelUp(tLastExp);
            gradeBar.value = tLastPersent * 100;
            gradeName.text = DBController.getGradeName(tLastExp);

            //등급 
            LeanTween.delayedCall(0.5f, () => { StartCoroutine("levelUpCorutine"); });
            var tExamClassInfo = DBController.GetCurrentExamClassInfo(-1);
            // Class bar units are index steps times ten: MinIndex 20, MaxIndex 30 and CurrentIndex
            // 25 give maxValue 100 and value 50.
            var tTotalIndex = tExamClassInfo.MaxIndex - tExamClassInfo.MinIndex;
            var tCurrent = tExamClassInfo.CurrentIndex - tExamClassInfo.MinIndex;
            classBar.maxValue = tTotalIndex * 10;
            classBar.value = tCurrent * 10;
            classPoint = tExamClassInfo.CurrentClass;
            className.text = DBController.GetClassName(classPoint);
        }
        else
        {
            gradeLayer.SetActive(false);
            // No bars in this mode, so the buttons show after 2 seconds.
            LeanTween.delayedCall(2.0f, () => { uButtonLayer.SetActive(true); });
        }
	}

    public IEnumerator levelUpCorutine()
    {
        Sound.Levelup.Play();
        var tNextClassVlaue = classBar.value + 10;
        var tCurrentClassValue = classBar.value;
        // Adds one unit every 0.03 s, so one index step of ten units takes about 0.3 s.
        while(tNextClassVlaue > tCurrentClassValue)
        {
            tCurrentClassValue++;
            classBar.value = tCurrentClassValue;
            yield return new WaitForSeconds(0.03f);
        }
        // A full bar advances the class, and its name pops to 1.3 times size and back.
        if(classBar.value >= classBar.maxValue)
        {
            classPoint++;
            className.text = DBController.GetClassName(classPoint);
            LeanTween.scale(className.gameObject, new Vector3(1.3f, 1.3f, 1), 0.1f).setOnComplete(() =>
            {
                LeanTween.scale(className.gameObject, new Vector3(1,1,1), 0.1f);
            });
        }
        if (grade > 0)
        {
            Sound.Levelup.Play();
            int tLastExp = DBController.getTotalStar() - grade;
            int tNowExp = DBController.getTotalStar();

            string tNowName = DBController.getGradeName(tNowExp);
            string tLastName = DBController.getGradeName(tLastExp);
            float tLastPersent = DBController.remainPersentForLevelUp(tLastExp);
            float tNowPresent = DBController.remainPersentForLevelUp(tNowExp);
            float tCurrent = tLastPersent;
            // Loops until the bar reaches the new fraction when the grade name is unchanged, or
            // reaches 1 (full) when it changed. Going from 0.40 to 0.55 under one name takes 15
            // steps of 0.01.
            while (!(tNowName == tLastName && tCurrent >= tNowPresent || tNowName != tLastName && tCurrent >= 1))
            {
                tCurrent += 0.01f;
                gradeBar.value = tCurrent * 100;
                yield return new WaitForSeconds(0.03f);
            }

            // A new grade name means a level-up, which awards 100 coins.
            if (tNowName != tLastName)
            {
                DBController.addUserNumber("coin", 100); //레벨업 하면 코인 100개 
                gradeName.text = DBController.getCurrentGradeName();
                LeanTween.scale(gradeName.gameObject, new Vector3(1.3f, 1.3f, 1), 0.1f).setOnComplete(() =>
                {
                    LeanTween.scale(gradeName.gameObject, new Vector3(1, 1, 1), 0.1f);
                });
            }
        }

        // Ends the animation: one second later the grade layer hides and the buttons appear.
        LeanTween.delayedCall(1.0f, () => { gradeLayer.SetActive(false); uButtonLayer.SetActive(true); }); //레벨업 끝 
    }

}
