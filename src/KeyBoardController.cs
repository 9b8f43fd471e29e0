/*
 * Drives the quiz keyboard: answer letter buttons, menu and hint buttons, and three item buttons
 * that charge up over time. Each button handler checks IsEnabledTouch, plays the click sound and
 * invokes a callback Action that its owner must assign beforehand. Answer buttons are refilled per
 * quiz by ResetButtons, and SetButtonHint dims some of them. The dimmed state is stored in the
 * button's name. Each item's charge lives in a ValueNotify whose change event redraws that item's
 * button, count text and slider, so setting a point value is enough to refresh its UI.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

public class KeyBoardController : MonoBehaviour {
    
    [SerializeField] public Button[] AnswerButtons;
    
    [SerializeField] Text TotalStarText;
    [SerializeField] SoundHolder SoundObject;

    [SerializeField] Text hintButtonTitle;

    [SerializeField] Button optionButton;
    [SerializeField] Button shareButton;

    [SerializeField] GameObject menuButtonLayer;

    [SerializeField] GameObject itemButtonLayer;
    [SerializeField] Button directHintButton;
    [SerializeField] Button collectionButton;
    [SerializeField] Image item1Button;
    [SerializeField] Image item2Button;
    [SerializeField] Image item3Button;
    [SerializeField] Slider item1Slider;
    [SerializeField] Slider item2Slider;
    [SerializeField] Slider item3Slider;
    [SerializeField] Text item1Text;
    [SerializeField] Text item2Text;
    [SerializeField] Text item3Text;
    [SerializeField] GameObject item1CountBack;
    [SerializeField] GameObject item2CountBack;
    [SerializeField] GameObject item3CountBack;

    /// <summary>
    /// Charge needed to use an item; one use spends exactly this much.
    /// </summary>
    const float reachPoint = 1f;

    /// <summary>
    /// Whole part is the item's stock and fractional part is its progress toward the next one, e.g.
    /// 1.5 shows "1" with the slider at 50.
    /// </summary>
    ValueNotify<float> item1Point = new ValueNotify<float>(0f);
    ValueNotify<float> item2Point = new ValueNotify<float>(0f);
    ValueNotify<float> item3Point = new ValueNotify<float>(0f);

    #region properties
    public bool IsEnabledTouch { get; set; }

    public Action<int> OnClickedAnswerAction { get; set; }
    public Action OnClickedDeleteAction { get; set; }
    public Action OnClickedHintAction { get; set; }
    public Action OnClickedDirectHintAction { get; set; }
    public Action OnClickedOptionAction { get; set; }
    public Action OnClickedShareAction { get; set; }
    public Action OnClickedCollectionAction { get; set; }

    public Action OnClickedItem1Action { get; set; }
    public Action OnClickedItem2Action { get; set; }
    public Action OnClickedItem3Action { get; set; }
    #endregion

    #region main function
    /// <summary>
    /// Must run before any click is handled, because it wires the answer buttons and item
    /// listeners. The object starts hidden until SetEnabled(true).
    /// </summary>
    public void Init()
    {
        IsEnabledTouch = true;
        this.gameObject.SetActive(false);
        initButtons();
        initItem();
    }

    void initButtons()
    {
        // Each button's listener passes that button's array index to OnClickedAnswerButton.
        for (int ti = 0; ti < AnswerButtons.Length; ti++)
        {
            // Copy the loop variable so each lambda captures its own index; capturing ti directly
            // would give every button the final value, AnswerButtons.Length.
            int TempCount = ti;
            AnswerButtons[TempCount].onClick.AddListener(() => OnClickedAnswerButton(TempCount));
        }
    }

    public void OnClickedAnswerButton(int _buttonIndex)
    {
        if (IsEnabledTouch == false) {
            return;
        }
        SoundObject.Button.Play();
        // Invoking an unassigned Action throws, so the owner must set every OnClicked...Action
        // before touches are enabled.
        OnClickedAnswerAction(_buttonIndex);
    }

    public void OnClickedDeleteButton()
    {
        if (IsEnabledTouch == false) {
            return;
        }
        SoundObject.Button.Play();
        OnClickedDeleteAction();
    }

    public void OnClickedCollectionButton()
    {
        if (IsEnabledTouch == false) {
            return;
        }
        SoundObject.Button.Play();
        OnClickedCollectionAction();
    }

    public void OnClickedHintButton()
    {
        if (IsEnabledTouch == false) {
            return;
        }
        SoundObject.Button.Play();
        OnClickedHintAction();
    }

    public void OnClickedDirectHintButton()
    {
        if (IsEnabledTouch == false) {
            return;
        }
        SoundObject.Button.Play();
        OnClickedDirectHintAction();
    }

    public void OnClickedShareButton()
    {
        if (IsEnabledTouch == false) {
            return;
        }
        SoundObject.Button.Play();
        OnClickedShareAction();
    }

    public void OnClickedOptionButton()
    {
        if (IsEnabledTouch == false) {
            return;
        }
        SoundObject.Button.Play();
        OnClickedOptionAction();
    }

    public void OnClickedItem1Button()
    {
        if (IsEnabledTouch == false) {
            return;
        }

        // The button cannot be used until at least one whole charge exists. No sound plays and no
        // callback fires below that.
        if (item1Point.Value < reachPoint) {
            return;
        }

        SoundObject.Button.Play();
        useItem1();
    }

    public void OnClickedItem2Button()
    {
        if (IsEnabledTouch == false) {
            return;
        }

        if (item2Point.Value < reachPoint) {
            return;
        }

        SoundObject.Button.Play();
        useItem2();
    }

    public void OnClickedItem3Button()
    {
        if (IsEnabledTouch == false) {
            return;
        }

        if (item3Point.Value < reachPoint) {
            return;
        }

        SoundObject.Button.Play();
        useItem3();
    }

    public void SetEnabled(bool _isEnabled)
    {
        gameObject.SetActive(_isEnabled);
    }
    #endregion

    #region total star
    /// <summary>
    /// Rereads the star total from DBController each time, so call this after any change to the
    /// stored total.
    /// </summary>
    public void ReloadTotalStar()
    {
        TotalStarText.text = DBController.getTotalStar().ToString();
    }
    #endregion

    #region menu
    /// <summary>
    /// Option and share buttons share one slot, so showing one hides the other. The same applies to
    /// direct hint and collection below.
    /// </summary>
    public void enabledOptionButton()
    {
        optionButton.gameObject.SetActive(true);
        shareButton.gameObject.SetActive(false);
    }
    public void enabledShareButton()
    {
        optionButton.gameObject.SetActive(false);
        shareButton.gameObject.SetActive(true);
    }

    public void enabledCollectionButton()
    {
        directHintButton.gameObject.SetActive(false);
        collectionButton.gameObject.SetActive(true);
    }
    public void enabledDirectHintButton()
    {
        directHintButton.gameObject.SetActive(true);
        collectionButton.gameObject.SetActive(false);
    }
    #endregion

    public void SetEnabledMenu(bool _isEnabled)
    {
        menuButtonLayer.gameObject.SetActive(_isEnabled);
    }

    public void SetEnabledItem(bool _isEnabled)
    {
        itemButtonLayer.gameObject.SetActive(_isEnabled);
    }

    //힌트 - tCount 만큼 버튼을 제거
    public void SetButtonHint(int tCount)
    {
        //힌트 보여줄 수 있는 버튼 추리기.
        List<Button> tButtonList = new List<Button>();

        // Only buttons not yet dimmed are candidates. A name other than "off" counts as enabled.
        for (int ti = 0; ti < AnswerButtons.Length; ti++) {
            if(isEnabledAnswerButton( AnswerButtons[ti]) == true) {
                tButtonList.Add(AnswerButtons[ti]);
            }
        }

        //리스트 셔플
        tButtonList = tButtonList.OrderBy(x => UnityEngine.Random.value).ToList();

        //tCount 만큼 버튼을 제거
        int TempCount = 0;
        // Dims only buttons whose letter does not occur in the current answer, stopping after
        // tCount of them. If fewer wrong letters remain, fewer are dimmed. The count is checked
        // only after a dim, so a tCount of zero or less still dims one button.
        for (int ti = 0; ti < tButtonList.Count; ti++) {
            if (DBController.GetCurrentQuizInfo()["answer"].AsString.Contains(tButtonList[ti].GetComponentInChildren<Text>().text) == false) {
                setEnabledAnswerButton(tButtonList[ti], false);
                TempCount++;
                if (TempCount >= tCount) {
                    break;
                }
            }
        }
    }

    //버튼 활성/비활성
    void setEnabledAnswerButton(Button uButton, bool tIsEnabled)
    {
        // Besides graying the image, the name is the only record of the state.
        // isEnabledAnswerButton reads it back, so renaming buttons elsewhere changes hint
        // behaviour.
        if (tIsEnabled == false) {
            uButton.GetComponent<Image>().color = new Color(0.3f, 0.3f, 0.3f);
            uButton.name = "off";
        } else {
            uButton.GetComponent<Image>().color = new Color(1f, 1f, 1f);
            uButton.name = "on";
        }
    }

    //버튼 활성화 여부 확인
    bool isEnabledAnswerButton(Button uButton)
    {
        if (uButton.name == "off") {
            return false;
        } else {
            return true;
        }
    }

    //정답이 바뀔때, 버튼을 리셋.
    public void ResetButtons(string _answerString)
    {
        // The list is indexed once per button, so it needs at least AnswerButtons.Length entries.
        // Every button is re-enabled, which clears earlier hint dimming.
        List<string> hintCharacters = GameInfo.GetHintCharacterList(_answerString, AnswerButtons.Length);
        for (int ti = 0; ti < AnswerButtons.Length; ti++) {
            AnswerButtons[ti].GetComponentInChildren<Text>().text = hintCharacters[ti];
            setEnabledAnswerButton(AnswerButtons[ti], true);
        }
    }

    public string GetLetterInButton(int _buttonIndex)
    {
        return AnswerButtons[_buttonIndex].GetComponentInChildren<Text>().text;
    }

    public void SetHintButtonTitle(string _title)
    {
        hintButtonTitle.text = _title;
    }

    #region item
    void initItem()
    {
        // Without the item layer, no change handlers are attached, and point changes then update
        // no UI. The sliders are display-only, so user dragging is disabled.
        if (itemButtonLayer != null) {
            item1Point.OnChangedValue += onChangedItem1;
            item2Point.OnChangedValue += onChangedItem2;
            item3Point.OnChangedValue += onChangedItem3;
            item1Slider.interactable = false;
            item2Slider.interactable = false;
            item3Slider.interactable = false;
        }
    }

    public void ResetItem()
    {
        // Zeroing first means each quiz starts without charge unless a stored bonus applies below.
        item1Point.Value = 0f;
        item2Point.Value = 0f;
        item3Point.Value = 0f;

        // Spends one stored bonus from the option data and saves it immediately. That grants one
        // ready use of every item for this quiz.
        if (DBController.optionDB["examItemCount"]["value"].AsInt > 0) {
            DBController.optionDB["examItemCount"]["value"].AsInt = DBController.optionDB["examItemCount"]["value"].AsInt - 1;
            DBController.optionDB.saveToFile();

            item1Point.Value = 1f;
            item2Point.Value = 1f;
            item3Point.Value = 1f;
        }

        // A scale of 100 matches setItemUI, which writes the fractional charge times 100 into the
        // slider.
        item1Slider.maxValue = 100f;
        item2Slider.maxValue = 100f;
        item3Slider.maxValue = 100f;
    }

    void onChangedItem1(float _value)
    {
        setItemUI(item1Button ,item1Text, item1Slider, item1CountBack, _value);
    }

    void onChangedItem2(float _value)
    {
        setItemUI(item2Button, item2Text, item2Slider, item2CountBack, _value);
    }

    void onChangedItem3(float _value)
    {
        setItemUI(item3Button, item3Text, item3Slider, item3CountBack, _value);
    }

    void setItemUI(Image _button, Text _text, Slider _slider, GameObject _countBack, float _value)
    {
        //dim button
        if (_value >= reachPoint) {
            _button.color = new Color(_button.color.r, _button.color.g, _button.color.b, 1f);
            _countBack.SetActive(true);
        } else {
            _button.color = new Color(_button.color.r, _button.color.g, _button.color.b, 0.3f);
            _countBack.SetActive(false);
        }

        // Pulses the badge to 1.2 scale and back over 0.4 seconds, but only when the whole-number
        // stock actually changes, not on every fractional tick.
        if (_text.text != ((int)Math.Floor(_value)).ToString()) {
            LeanTween.scale(_countBack.gameObject, new Vector2(1.2f, 1.2f), 0.2f).setOnComplete(() => {
                LeanTween.scale(_countBack.gameObject, new Vector2(1f, 1f), 0.2f);
            });
        }

        //update text
        _text.text = ((int)Math.Floor(_value)).ToString();

        //update slider
        _slider.value = (int)((_value - Math.Floor(_value)) * 100d);
    }

    /// <summary>
    /// Animates the charge over one second, with the tween value running from 0 to _point. Each
    /// item gains at its own rate, so a _point of 2 adds 0.56, 0.46 and 0.32. _callback runs when
    /// the tween finishes.
    /// </summary>
    public void AddItemPoint(float _point, Action _callback)
    {
        float item1LastPoint = item1Point.Value;
        float item2LastPoint = item2Point.Value;
        float item3LastPoint = item3Point.Value;

        LeanTween.value(gameObject, (float _value) =>
        {
            // Every tick sets the value from the start value captured above, not from the current
            // value. Setting it fires the change handler, which redraws the UI.
            item1Point.Value = item1LastPoint + (_value * 0.28f);
            item2Point.Value = item2LastPoint + (_value * 0.23f);
            item3Point.Value = item3LastPoint + (_value * 0.16f);
        }, 0f, _point, 1f).setOnComplete(_callback);
    }

    void useItem1()
    {
        // The point drops by exactly one charge. Its change handler updates the UI before the
        // owner's callback runs.
        item1Point.Value--;

        OnClickedItem1Action();
    }

    void useItem2()
    {
        item2Point.Value--;

        OnClickedItem2Action();
    }

    void useItem3()
    {
        item3Point.Value--;

        OnClickedItem3Action();
    }
    #endregion
}
