/*
 * Drives the fail board, which shows a quiz text and fires onClickedAnswer at most once each time
 * it is shown. setEnabled(true) re-arms the answer button. Init enables touch and hides the board.
 */
using UnityEngine;
using UnityEngine.UI;

public class FailBoardController : MonoBehaviour
{
    /// <summary>
    /// 클릭을 활성화, 비활성화 시키는 변수
    /// </summary>
    public bool IsEnabledTouch { get; set; }

    public Text uQuizText;
    private bool isClickedAnswer;
    public event System.Action onClickedAnswer;

    /// <summary>
    /// 초기화 함수
    /// </summary>
    public void Init()
    {
        //클릭 활성화
        IsEnabledTouch = true;

        setEnabled(false);
    }

    public void onClickedAnswerButton()
    {
        if (IsEnabledTouch == false)
        {
            return;
        }

        // Later clicks are ignored until the board is enabled again.
        if (isClickedAnswer == false)
        {
            isClickedAnswer = true;

            if (onClickedAnswer != null)
            {
                onClickedAnswer();
            }

        }
    }

    public void setEnabled(bool tIsEnabled)
    {
        this.gameObject.SetActive(tIsEnabled);
        if (tIsEnabled == true)
        {
            // Hiding the board does not re-arm it; only showing it does.
            isClickedAnswer = false;
        }
    }

    public void setQuiz(string tText)
    {
        uQuizText.text = tText;
    }

}
