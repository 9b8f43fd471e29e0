/*
 * Drives a quiz stage view. setAzState swaps which pose objects of the two characters are active,
 * while the quiz, answer, combo, grade and writer labels are set directly. Success, fail and hint
 * each run one close-up sequence on LeanTween: wait 0.2s, slide the panel in from x 1000 to 0,
 * type the text over about one second, switch poses, hold 1.5s, then slide out to -1000 and hide.
 * textTyping passes its text, duration and callback to the coroutine through shared fields, so a
 * second call before the first finishes overwrites them.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class StageController : MonoBehaviour
{
    public GameObject uAzCharacterNormal;
    public GameObject uAzCharacterSuccess;
    public GameObject uAzCharacterHint;
    public GameObject uAzCharacterFail;
    public GameObject uAzCharacterScream;
    public GameObject uMyCharacterNormal;
    public GameObject uMyCharacterSuccess;
    public GameObject uMyCharacterFail;

    public Text uQuizText;
    public Text uAnswerText;

    public Image uQuizBalloon;
    public Image uAnswerBalloon;

    public Image uCloseUpBack;
    public Text uCloseUpText;
    public Text uComboText;
	public Text uQuizNumber;
	public Text uQuizGrade;

	public Image uCloseUpSuccess;
	public Image uCloseUpFail;

	public GameObject uFaceLayer;

	public GameObject uWriterBack;

	/// <summary>
	/// Each pose object is active only when it matches the state, and my normal pose also covers
	/// hint and scream. The Az normal pose and the close-up panel have no null check, so they must
	/// be assigned.
	/// </summary>
	public void setAzState(AzState tAzState){
        this.uAzCharacterNormal.SetActive(tAzState == AzState.normal);

        if (this.uAzCharacterFail != null) {
            this.uAzCharacterFail.SetActive(tAzState == AzState.fail);
        }

        if (this.uAzCharacterHint != null) {
            this.uAzCharacterHint.SetActive(tAzState == AzState.hint);
        }
        
        if (this.uAzCharacterSuccess != null) {
            this.uAzCharacterSuccess.SetActive(tAzState == AzState.success);
        }

        if (this.uMyCharacterNormal != null) {
            this.uMyCharacterNormal.SetActive(tAzState == AzState.normal || tAzState == AzState.hint || tAzState == AzState.scream);
        }

        if (this.uMyCharacterSuccess != null) {
            this.uMyCharacterSuccess.SetActive(tAzState == AzState.success);
        }

        if (this.uMyCharacterFail != null) {
            this.uMyCharacterFail.SetActive(tAzState == AzState.fail);
        }
        
        if (this.uAzCharacterScream != null) {
            this.uAzCharacterScream.SetActive(tAzState == AzState.scream);
        }

        this.uCloseUpBack.gameObject.SetActive(false);
    }

    /// <summary>
    /// Calls setAzState for its resets, then puts both characters back to normal so the success
    /// poses appear only once the close-up text has typed. _callback runs after the panel slides
    /// out.
    /// </summary>
    public void setSuccess(Action _callback = null){
        this.setAzState(AzState.success);

        this.uAzCharacterNormal.SetActive(true);
        this.uAzCharacterSuccess.SetActive(false);    

        this.uMyCharacterNormal.SetActive(true);
        this.uMyCharacterSuccess.SetActive(false);

		this.SetCloseUpType(true);

        LeanTween.delayedCall(0.2f, ()=> {
            this.openCloseUp("!!!!!!!",()=>{
                this.uAzCharacterSuccess.SetActive(true);
                this.uAzCharacterNormal.SetActive(false);

                this.uMyCharacterNormal.SetActive(false);
                this.uMyCharacterSuccess.SetActive(true);

                this.uAnswerBalloon.gameObject.SetActive(false);
                this.uQuizBalloon.gameObject.SetActive(false);

                LeanTween.delayedCall(1.5f, ()=> {
                    this.finishCloseUp(_callback);
                });
            });
        });
    }

    /// <summary>
    /// Zero hides the label. Either way it pulses to 1.3 scale in 0.1s and back in 0.1s.
    /// </summary>
    public void setCombo(int tCombo){
        if (tCombo == 0) {
            this.uComboText.gameObject.SetActive(false);
            this.uComboText.text = "0";
            
        }else{
            this.uComboText.gameObject.SetActive(true);
            this.uComboText.text = tCombo.ToString();
            
        }

        LeanTween.scale(this.uComboText.gameObject, new Vector3(1.3f, 1.3f, 1f), 0.1f).setOnComplete(()=>{
            LeanTween.scale(this.uComboText.gameObject, new Vector3(1f, 1f, 1f), 0.1f);
        });
    }

    public void enabledComboText(bool tEnabled){
        this.uComboText.gameObject.SetActive(tEnabled);
    }

    public void setQuizNumber(int _number) {
        this.uQuizNumber.text = "문제 " + _number.ToString();
    }

    /// <summary>
    /// Grades 0 to 3 map to star strings, and any other value leaves the previous text.
    /// </summary>
    public void setQuizGrade(int _number){
        switch(_number){
            case 0:
            this.uQuizGrade.text = "☆";
            break;
            case 1:
            this.uQuizGrade.text = "★";
            break;
            case 2:
            this.uQuizGrade.text = "★★";
            break;
            case 3:
            this.uQuizGrade.text = "★★★";
            break;
        }
    }
    

    /// <summary>
    /// Runs the same sequence as setSuccess, but every toggle goes through setActiveSafety so
    /// unassigned objects are skipped. No callback runs after the slide-out.
    /// </summary>
    public void setFail(string tAnswer){

        this.setAzState(AzState.fail);

        this.setActiveSafety(this.uAzCharacterNormal, true);
		this.setActiveSafety(this.uAzCharacterFail, false);

		this.setActiveSafety(this.uMyCharacterNormal, true);
		this.setActiveSafety(this.uMyCharacterFail, false);

		this.setActiveSafety(this.uCloseUpSuccess, false);
		this.setActiveSafety(this.uCloseUpFail, true);

		LeanTween.delayedCall(0.2f, ()=> {
			this.openCloseUp(tAnswer ,()=>{
                this.setActiveSafety(this.uAzCharacterFail, true);
                this.setActiveSafety(this.uAzCharacterNormal, false);

                this.setActiveSafety(this.uMyCharacterNormal, false);
                this.setActiveSafety(this.uMyCharacterFail, true);

                this.setActiveSafety(this.uAnswerBalloon, false);
                this.setActiveSafety(this.uQuizBalloon, false);

                LeanTween.delayedCall(1.5f, ()=> {
                    this.finishCloseUp(null);
                });
            });
        });
    }

	/// <summary>
	/// Unity's overloaded null check also treats destroyed objects as null, so those are skipped as
	/// well.
	/// </summary>
	private void setActiveSafety(GameObject _object, bool _isActive) {
        if (_object != null) 
		_object.SetActive(_isActive);
    }

	/// <summary>
	/// Takes a component such as an Image and toggles its whole game object.
	/// </summary>
	private void setActiveSafety(MonoBehaviour _object, bool _isActive) {
        if (_object != null) 
		_object.gameObject.SetActive(_isActive);
    }

	/// <summary>
	/// Unlike success and fail, the hint keeps my normal pose and shows both balloons again after
	/// the close-up, so the quiz can go on.
	/// </summary>
	public void setHint(string tHint){
        this.setAzState(AzState.hint);

        this.uAzCharacterNormal.SetActive(true);
        this.uAzCharacterHint.SetActive(false);

        this.uMyCharacterNormal.SetActive(true);

        this.uCloseUpSuccess.gameObject.SetActive(false);
		this.uCloseUpFail.gameObject.SetActive(true);

        LeanTween.delayedCall(0.2f, ()=> {
            this.openCloseUp(tHint,()=>{
                this.uAzCharacterHint.SetActive(true);
                this.uAzCharacterNormal.SetActive(false);

                LeanTween.delayedCall(1.5f, ()=> {
                    this.finishCloseUp(null);
                    this.uAnswerBalloon.gameObject.SetActive(true);
                    this.uQuizBalloon.gameObject.SetActive(true);
                });
            });
        });
    }

    /// <summary>
    /// Resets the quiz text colour to black, clears the previous answer and hides any close-up
    /// panel left open.
    /// </summary>
    public void setQuiz(string tQuiz){
        this.uQuizText.color = Color.black;
        this.uQuizText.text = tQuiz;
        this.uAnswerText.text = string.Empty;
        this.uQuizBalloon.gameObject.SetActive(true);

        this.uCloseUpBack.gameObject.SetActive(false);
    }

	/// <summary>
	/// Only replaces the text; colour and balloon visibility stay as they are.
	/// </summary>
	public void setBossMent(string tMent){
		this.uQuizText.text = tMent;
	}

	/// <summary>
	/// The balloon shows only for non-empty text; tText must not be null, since Length is read.
	/// </summary>
	public void setAnswer(string tText){
        this.uAnswerBalloon.gameObject.SetActive(tText.Length > 0);
        this.uAnswerText.text = tText;
    }

    public string getAnswer(){
        return this.uAnswerText.text;
    }

	public void SetCloseUpType(bool _isSuccess){
		this.uCloseUpSuccess.gameObject.SetActive(_isSuccess);
		this.uCloseUpFail.gameObject.SetActive(!_isSuccess);
	}

    /// <summary>
    /// The face layer starts at x 20 and drifts to -20 over 5s while the text types. The panel
    /// keeps its y position and is cleared before it slides in, so no old text shows.
    /// </summary>
    public void openCloseUp(string tText, Action tCallback){
		this.uFaceLayer.transform.localPosition = new Vector3(20f, 0f, 0f);

		this.uCloseUpBack.transform.localPosition = new Vector3(1000f, this.uCloseUpBack.transform.localPosition.y, 0f);
        this.uCloseUpBack.gameObject.SetActive(true);

        this.uCloseUpText.text = string.Empty;

		LeanTween.moveLocalX(this.uCloseUpBack.gameObject, 0f, 0.2f).setOnComplete(() => 
			{
				this.textTyping(tText, 1f, tCallback);
				LeanTween.moveLocalX(this.uFaceLayer.gameObject, -20f, 5f);
			});
    }

    /// <summary>
    /// tCallback runs only once the 0.2s slide-out completes and the panel is hidden.
    /// </summary>
    public void finishCloseUp(Action tCallback){
		LeanTween.moveLocalX(this.uCloseUpBack.gameObject, -1000f, 0.2f).setOnComplete(() => 
			{
				this.uCloseUpBack.gameObject.SetActive(false);

				if (tCallback != null) {
					tCallback();
				}
			});
    }

    /// <summary>
    /// State shared between textTyping and typingTextCorutine, which is started by its name string.
    /// </summary>
    private string textForTyping = string.Empty;
    private float secForTyping = 0f;
    private Action typingCallback;
    public void textTyping(string tText, float tTime, Action tCallback){
        this.textForTyping = tText;
        this.secForTyping = tTime;
        this.typingCallback = tCallback;

        StartCoroutine("typingTextCorutine");
    }

    /// <summary>
    /// Waits once, then reveals one more character per step. Example: seven characters over 1s
    /// gives steps of about 0.143s, eight waits in all, so about 1.14s before the callback. Empty
    /// text calls the callback at once with no wait.
    /// </summary>
    public IEnumerator typingTextCorutine(){

		if (this.textForTyping.Length > 0) {
			var tWatingSec = this.secForTyping / this.textForTyping.Length;

			yield return new WaitForSeconds(tWatingSec);

			for (int i = 1; i <= this.textForTyping.Length; i++) {
				this.uCloseUpText.text = this.textForTyping.Substring (0, i);
				yield return new WaitForSeconds(tWatingSec);
			}


			if (this.typingCallback != null) 
			this.typingCallback();
			this.typingCallback = null;

			this.textForTyping = string.Empty;
			this.secForTyping = 0f;


		} else {
			if (this.typingCallback != null) 
				this.typingCallback();
		}
    }

	/// <summary>
	/// Hides the writer banner for null, empty or the literal text "null". Otherwise it writes into
	/// the first Text found among its children.
	/// </summary>
	public void setWriter(string tWriter){
        if (String.IsNullOrEmpty(tWriter) || tWriter == "null") {
            this.uWriterBack.SetActive(false);
        }else{

            this.uWriterBack.SetActive (true);
            this.uWriterBack.GetComponentInChildren<Text> ().text = tWriter + "님 출제"; 
        }
	}
}
