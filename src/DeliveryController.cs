/*
 * Shows a post-quiz delivery screen and grants 300 coins each time it starts. When QuizNo is
 * nonzero, it shows that quiz from quizDB, fills the hint letters and lets the answer button
 * reveal the answer. When QuizNo is 0, it shows the static QuizText instead. The static fields are
 * read in Start, so callers must set them before loading this scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class DeliveryController : MonoBehaviour
{
    public static int QuizNo;
    public static bool IsLastDelivery;

    public static string QuizText = string.Empty;

    [SerializeField]
    Text quizText;

    [SerializeField]
    Text[] characterTexts;

    [SerializeField]
    Text answerText;

    [SerializeField]
    GameObject answerButton;

    [SerializeField]
    Text nextButtonTitle;

    // Use this for initialization
    void Start()
    {
        answerText.text = string.Empty;

        // QuizNo 0 means there is no quiz, so the answer button is hidden and both answer paths
        // are skipped.
        if (QuizNo != 0)
        {
            quizText.text = DBController.quizDB[QuizNo.ToString()]["quiz"].AsString;

            string answer = DBController.quizDB[QuizNo.ToString()]["answer"].AsString;

            // The list must hold at least characterTexts.Length entries, because the loop below
            // indexes it up to that count.
            List<string> answerList = GameInfo.GetHintCharacterList(answer, characterTexts.Length);

            for (int i = 0; i < characterTexts.Length; i++)
            {
                characterTexts[i].text = answerList[i];
            }
        }
        else
        {
            answerButton.SetActive(false);

            quizText.text = QuizText;
        }

        if (IsLastDelivery == true)
        {
            nextButtonTitle.text = "배달 연장 \n(메인으로)";
        }

        // This runs on every Start, so reloading the scene grants the coins again.
        DBController.addUserNumber("coin", 300);
    }

    public void OnClickedAnswerButton()
    {
        answerButton.SetActive(false);

        if (QuizNo != 0)
        {
            answerText.text = DBController.quizDB[QuizNo.ToString()]["answer"].AsString;
        }
    }

    public void OnClickedTitleButton()
    {
        if (IsLastDelivery == true)
        {
            QzQuiz.Title.TitleController.isNeedToOpenOption = true;

            SceneManager.LoadScene("Title");
        }
        else
        {
            // Once the last quiz index reaches the size of quizDB, no study quiz is left, so play
            // moves to ExamGame.
            if (DBController.GetLastQuizIndex() >= DBController.quizDB.getSize())
            {
                SceneManager.LoadScene("ExamGame");
            }
            else
            {
                SceneManager.LoadScene("StudyGame");
            }
        }
    }
}
