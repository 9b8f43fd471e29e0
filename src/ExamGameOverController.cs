/*
 * Exam-mode game-over panel: Open reports the score to a leaderboard, shows it beside the stored
 * best score and makes the panel visible; retry raises OnClickedRetryAction and then hides the
 * panel, while main loads Title.
 */
using GPGSUtil;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ExamGameOverController : MonoBehaviour
{

    [SerializeField]
    private Text scoreText;

    [SerializeField]
    private Text maxScoreText;

    public event System.Action OnClickedRetryAction;

    public void Open(int _score)
    {
        Util.GetInstance().ReportScore(_score, "LEADERBOARD_ID_PLACEHOLDER");
        // The best score is only read here; nothing in Open stores the new score.
        maxScoreText.text = "최고점수 " + DBController.optionDB["examMaxScore"]["value"].AsInt.ToString() + "점";
        scoreText.text = _score.ToString() + "점";
        gameObject.SetActive(true);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    public void OnClickedRetry()
    {
        OnClickedRetryAction();
        Close();
    }

    public void OnClickedMain()
    {
        SceneManager.LoadScene("Title");
    }
}
