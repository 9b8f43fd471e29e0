using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CountBoardController : MonoBehaviour
{
    public System.Action OnTimeOut;

    /// <summary>
    /// 클릭을 활성화, 비활성화 시키는 변수
    /// </summary>
    public bool IsEnabledTouch { get; set; }

    [SerializeField]
    private Text countText;
    [SerializeField]
    private Text assistText;
    [SerializeField]
    private Button nextButton;

    private int count;
 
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
        this.gameObject.SetActive(_isEnabled);
    }

    private void setEnabledAssistText(bool _isEnabled)
    {
        assistText.gameObject.SetActive(_isEnabled);
    }

    /// <summary>
    /// 카운팅 보드에 텍스트(준비!) 변경 함수
    /// </summary>
    public void Ready()
    {
        countText.text = "준비!";
        countText.fontSize = 100;
        assistText.text = "지금 문제를 읽으세요!";
        // The assist text is filled in here but stays hidden until the countdown or Finish shows
        // it.
        setEnabledAssistText(false);
    }

    public void Finish()
    {
        countText.text = "끝!";
        countText.fontSize = 100;
        assistText.text = "기출문제에서 더 많은 문제를 확보하세요!";
        setEnabledAssistText(true);

        // Touch is turned back on so the next button works after the round ends.
        IsEnabledTouch = true;
    }

    /// <summary>
    /// 카운팅 보숻의 숫자 변경 활성화 함수
    /// </summary>
    /// <param name="_time">초</param>
    public void StartTime(int _time)
    {
        count = _time;
        countText.text = count.ToString();
        countText.fontSize = 300;

        // The coroutine is started by its name, so renaming CountingAnimation breaks this call
        // without a compile error.
        StartCoroutine("CountingAnimation");
    }

    /// <summary>
    /// 카운팅 보드의 숫자 변경 코르틴 함수
    /// </summary>
    /// <returns>카운팅 대기</returns>
    System.Collections.IEnumerator CountingAnimation()
    {
        setEnabledAssistText(true);
        while (count != 0)
        {
            countText.text = count.ToString();
            count--;

            yield return new WaitForSeconds(1);
        }

        OnTimeOut();

    }

    #region OnClickedButton

    /// <summary>
    /// 다음 버튼 클릭시
    /// </summary>
    public event System.Action OnClickedNextAction;
    public void OnClickedNextButton()
    {
        if (IsEnabledTouch == false)
        {
            return;
        }

        OnClickedNextAction();
    }

    #endregion

    public void SetEnabledNextButton(bool _isEnabled)
    {
        nextButton.gameObject.SetActive(_isEnabled);
    }
}
