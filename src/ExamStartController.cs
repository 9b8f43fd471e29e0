/*
 * Start screen for the exam mode: it shows the stored best score and item count, cycles a random
 * greeting line, and offers start, back-to-title and watch-an-ad-for-items actions. Start hides
 * the panel and raises OnClickedStartAction for the owner; the other actions go through the shared
 * CommonPopupController, setting its yes-callback before opening it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class ExamStartController : MonoBehaviour
{

    public event System.Action OnClickedStartAction;

    [SerializeField]
    private Text maxScore;

    [SerializeField]
    private Text assitMent;

    [SerializeField]
    private GameObject itemCountBack;

    [SerializeField]
    private Text itemCountText;

    public void SetMaxScore(int _score)
    {
        maxScore.text = _score.ToString();
    }

    public void Start()
    {

        playAssistMent();

    }

    /// <summary>
    /// Picks a random line from ExamStartMent (the int upper bound of Random.Range is exclusive, so
    /// every index is valid) and reschedules itself 2.5 seconds later, tied to this gameObject,
    /// forming an endless loop.
    /// </summary>
    private void playAssistMent()
    {
        assitMent.text = DBController.ExamStartMent[Random.Range(0, DBController.ExamStartMent.Length)];

        LeanTween.delayedCall(gameObject, 2.5f, playAssistMent);
    }

    /// <summary>
    /// Cancels the pending delayed call so the greeting loop stops with the object.
    /// </summary>
    private void OnDestroy()
    {
        LeanTween.cancel(gameObject);
    }

    public void OnClickedStart()
    {
        gameObject.SetActive(false);
        OnClickedStartAction();
    }

    public void OnClickedMainButton()
    {
        CommonPopupController.Instance.OnClickedYesAction = () =>
        {
            SceneManager.LoadScene("Title");
        };
        CommonPopupController.Instance.Open("메인화면으로 이동하시겠습니까?", false);
    }

    public void OnClickedItemButton()
    {
        CommonPopupController.Instance.OnClickedYesAction = playAdsForItem;
        CommonPopupController.Instance.Open("광고를 보고 나면 5판 동안\n모든 아이템이 하나씩 채워져 있는 상태로 시작합니다.\n광고를 보면서 긴장을 푸시겠습니까?",false);
    }

    private void playAdsForItem()
    {
        AdsController.Instance.playAdsForItem(_result =>{
            if (_result == ShowResult.Finished){
                CommonPopupController.Instance.Open("아이템 5개가 충전되었습니다.\n충전된 아이템은 게임시작시 자동으로 사용됩니다.", true);
                // Adds five to the stored count and saves it to file before refreshing the badge;
                // for example, 2 becomes 7.
                DBController.optionDB["examItemCount"]["value"].AsInt
                    = DBController.optionDB["examItemCount"]["value"].AsInt + 5;
                DBController.optionDB.saveToFile();
                refreshItemCount();
            }
            else{
                CommonPopupController.Instance.Open("광고를 재생하는데 실패하였습니다.\n다음에 이용해 주세요.", true);
            }
        });
    }


    private void refreshItemCount()
    {
        // The badge shows only for a positive count; zero or less hides it.
        if (DBController.optionDB["examItemCount"]["value"].AsInt > 0)
        {
            itemCountBack.SetActive(true);
            itemCountText.text = DBController.optionDB["examItemCount"]["value"].AsInt.ToString();
        }
        else
        {
            itemCountBack.SetActive(false);
        }
    }


    public void Open()
    {
        maxScore.text = DBController.optionDB["examMaxScore"]["value"].AsInt.ToString() + "점";
        gameObject.SetActive(true);
        refreshItemCount();
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
