/*
 * Runs the quiz countdown in normal game mode and raises events as time crosses thresholds.
 * TimeValue falls by 60 units per second, and each change is pushed to OnChangedTimeValueAction
 * and the slider. Thresholds come from the current quiz's "time" times 60, split into thirds, with
 * three grade markers hidden as each is passed. One-shot flags and the button-hint counter live in
 * DBController.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class TimeController : MonoBehaviour, ITimeController{

	/// <summary>
	/// Set in Awake, so the last instance to wake is the one others reach.
	/// </summary>
	public static ITimeController Instance = null;

	public event Action<float> OnChangedTimeValueAction;
	public event Action OnAutoHintTime;
	public event Action OnLastChanceTime;
	public event Action OnQuizTimeOut;
	public event Action OnButtonHintTime;

	private float timeValue;
	public float ButtonHintInterval{ get; set;}
	public bool IsTimeCheck{get;set;}

	public float TimeValue{
		get{ 
			return timeValue;
		}
		set{ 
			timeValue = value;

			if (OnChangedTimeValueAction != null) {
				OnChangedTimeValueAction (timeValue);
			}
		}
	}

	[SerializeField]
	private GameObject grade1;
	[SerializeField]
	private GameObject grade2;
	[SerializeField]
	private GameObject grade3;

	[SerializeField]
	private Slider timeBar;

	void Awake() {
		Instance = this;
	}

	void Update () {

		if(IsTimeCheck && DBController.CurrentGameMode == GameMode.normal){

			// Multiplying by 60 turns seconds into the 60-per-second units the thresholds use.
			TimeValue -= Time.deltaTime * 60;

			SetTimeBar(TimeValue);

			// The DBController flag makes the auto hint fire only once per quiz, at the first
			// frame below the grade 3 threshold.
			if(DBController.IsPlayedAutoHint == false && TimeValue < getTimeForGarde(3)){
				DBController.IsPlayedAutoHint = true;
				if (OnAutoHintTime != null) {
					OnAutoHintTime ();
				}
			}

			if(DBController.IsPlayedLastChance == false && TimeValue < getTimeForGarde(2)){
				DBController.IsPlayedLastChance = true;
				if (OnLastChanceTime != null) {
					OnLastChanceTime ();
				}
			}

			// This stays true while checking is on, so OnQuizTimeOut is raised again on each such
			// frame.
			if (timeValue <= 0f) {
				OnQuizTimeOut ();
			}

			// Example: counter 1800 and interval 5 fire below 1500, then the counter drops to
			// 1500, so the next hint comes 300 units later.
			if (timeValue < DBController.ButtonHintCounter - ButtonHintInterval*60) {

				OnButtonHintTime ();
				DBController.ButtonHintCounter 	-= (int)(ButtonHintInterval*60);

			}

		}

	}

	public void SetGrade(int _grade){

		SetEnabledGrade (false);
		
		switch (_grade) {
		case 0:
			grade1.SetActive(true);
			grade1.GetComponent<Image> ().color = new Color(0f, 0f, 0f);
			// Grade 0 shows grade1 in black with no time left.
			Instance.TimeValue = 0;
			break;
		case 1:
			grade1.SetActive(true);
			Instance.TimeValue = getTimeForGarde(1);
			break;
		case 2:
			grade2.SetActive(true);
			Instance.TimeValue = getTimeForGarde(2);
			break;
		case 3:
			grade3.SetActive(true);
			Instance.TimeValue = getTimeForGarde(3);
			break;
		}
	}

	public void SetEnabledGrade(bool _isEnabled){
		// Restores grade1 to white, undoing the black set for grade 0 or low time.
		grade1.GetComponent<Image> ().color = new Color(1f, 1f, 1f);
		grade1.SetActive (_isEnabled);
		grade2.SetActive (_isEnabled);
		grade3.SetActive (_isEnabled);
	}

	public void SetEnabledTimeBar(bool _isEnabled){
		timeBar.gameObject.SetActive (_isEnabled);
	}

	public void SetTimeBarMax(float _time){

		SetEnabledGrade (true);

		timeBar.maxValue = _time;
	}

	public float GetTimeBarMax(){
		return timeBar.maxValue;
	}

	public void SetTimeBar(float _time){

		timeBar.value = _time;

		if (_time < getTimeForGarde(3)) {
			grade3.SetActive (false);
		}

		if (_time < getTimeForGarde(2)) {
			grade2.SetActive (false);
		}

		// The grade 1 threshold is 0, so this turns grade1 black only once time goes below zero.
		if (_time < getTimeForGarde(1)) {
			grade1.GetComponent<Image> ().color = new Color(0f, 0f, 0f);
		}

	}

	private float getTimeForGarde(int _grade){
		// Integer math before Max: a 30-second quiz gives 0, 600 and 1200 for grades 1 to 3.
		return Mathf.Max(DBController.GetCurrentQuizInfo()["time"].AsInt * 60 * (_grade - 1) / 3, 0);
	}
}
