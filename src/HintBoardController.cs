using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Advertisements;

public class HintBoardController : MonoBehaviour
{
    /// <summary>
    /// 패드 컨트롤러
    /// </summary>
    private PadController pad;

    /// <summary>
    /// 클릭을 활성화, 비활성화 시키는 변수
    /// </summary>
    public bool IsEnabledTouch { get; set; }

    /// <summary>
    /// Each callback receives the ad's ShowResult.
    /// </summary>
    public System.Action<ShowResult> OnFinishedAdsForHint;
    public System.Action<ShowResult> OnFinishedAdsForPass;



    /// <summary>
    /// 초기화 함수
    /// </summary>
    /// <param name="_pad">패드 컨트롤러 정보</param>
    public void Init(PadController _pad)
    {

        this.pad = _pad;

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
        this.gameObject.SetActive(_isEnabled);
    }


    #region OnClickedButton

    /// <summary>
    /// 닫기 버튼 클릭시
    /// </summary>
    public void OnClickedCloseButton()
    {

        // Unlike the other buttons, close is not blocked by IsEnabledTouch. It needs Init to have
        // set pad.
        pad.SetEnabledBoard(BottomLayer.keyboard);
    }

    /// <summary>
    /// 힌트 보기 버튼 클릭시
    /// </summary>
    public void OnClickedHintButton()
    {
        if (IsEnabledTouch == false)
        {
            return;
        }
        ShowAdsForHint();
    }

    /// <summary>
    /// 공유하기 버튼 클릭시
    /// </summary>
    public void OnClickedShareButton()
    {
        if (IsEnabledTouch == false)
        {
            return;
        }
        pad.Share.Open();
    }

    /// <summary>
    /// 패스! 버튼 클릭시
    /// </summary>
    public void OnClickedFailButton()
    {
        if (IsEnabledTouch == false)
        {
            return;
        }
        showAdsForFail();
    }

    #endregion



    private void ShowAdsForHint()
    {

        // The time check is switched off before the ad starts and is not switched back on here.
        TimeController.Instance.IsTimeCheck = false;
        AdsController.Instance.playAdsForHint(OnFinishedAdsForHint);
    }

    private void showAdsForFail()
    {

        // The board is hidden before the pass ad plays, whereas the hint ad leaves it open.
        this.gameObject.SetActive(false);
        TimeController.Instance.IsTimeCheck = false;
        AdsController.Instance.playAdsForPass(OnFinishedAdsForPass);
    }
}
