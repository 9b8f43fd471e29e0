using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class EndingBoardController : MonoBehaviour
{
    [SerializeField]
    private telnenorController telnenorPopup;

    [SerializeField]
    private CollectionController collection;

    [SerializeField]
    private Text totalStarText;


    /// <summary>
    /// 클릭을 활성화, 비활성화 시키는 변수
    /// </summary>
    public bool IsEnabledTouch { get; set; }

    /// <summary>
    /// 초기화 함수
    /// </summary>
    public void Init()
    {

        //보드 비활성화
        SetEnbled(false);

        //클릭 활성화
        IsEnabledTouch = true;
    }

    /// <summary>
    /// 보드 활성화, 비활성화 시키는 함수
    /// </summary>
    /// <param name="_isEnabled">true = 활성화, false = 비활성화</param>
    public void SetEnbled(bool _isEnabled)
    {
        // Each time the board is shown, touch is turned on again and the star total is read fresh.
        // Init hides the board without updating the total.
        this.gameObject.SetActive(_isEnabled);

        if (_isEnabled == true)
        {
            //클릭 활성화
            IsEnabledTouch = true;

            totalStarText.text = DBController.getTotalStar().ToString();
        }
    }

    public void OnClickedCollection()
    {
        if (IsEnabledTouch == false)
        {
            return;
        }

        collection.open();
    }

    public void OnClickedTelnenor()
    {
        if (IsEnabledTouch == false)
        {
            return;
        }
        telnenorPopup.open();
    }

    public void OnClickedMain()
    {
        if (IsEnabledTouch == false)
        {
            return;
        }
        // Loads the scene by name, so a scene named "Title" must be in the build.
        SceneManager.LoadScene("Title");
    }
}
