using System;

/// <summary>
/// The quiz timer as the game scenes reach it through TimeController.Instance.
/// </summary>
public interface ITimeController
{
	event Action<float> OnChangedTimeValueAction;
	event Action OnAutoHintTime;
	event Action OnLastChanceTime;
	event Action OnQuizTimeOut;
	event Action OnButtonHintTime;

	float TimeValue { get; set; }
	float ButtonHintInterval { get; set; }
	bool IsTimeCheck { get; set; }

	void SetGrade(int _grade);
	void SetEnabledGrade(bool _isEnabled);
	void SetEnabledTimeBar(bool _isEnabled);
	void SetTimeBarMax(float _time);
	float GetTimeBarMax();
}
