using UnityEngine;
using System.Collections;
using VoxelBusters.NativePlugins;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Analytics;

/// <summary>
/// Alarm settings popup: schedules one notification per day with a distinct random quiz.
/// </summary>
public class AlarmController : MonoBehaviour {

	public CommonPopupController commonPopup;

	[SerializeField]
	private Dropdown hourDropdown, minuteDropdown;

	[SerializeField]
	private InputField dayInput;

	public void close(){

		if (AdsController.Instance != null) {
			AdsController.Instance.showBanner ();
		}
		// Pops the top back-key entry, assuming this popup's close is still the one on top.
		BackKeyController.Instance.RemoveLastBackButtonAction ();
		gameObject.SetActive (false);
	}

	public void open(){

		if (AdsController.Instance != null) {
			AdsController.Instance.hideBanner ();
		}

		gameObject.SetActive (true);

		BackKeyController.Instance.AddBackButtonAction (close);
	}

	public void OnClickedCloseButton(){

		Analytics.CustomEvent ("alarmSetting", new Dictionary<string, object>{
			{ "type", "close"},
		});
		
		close ();
	}

	public void OnClickedAlarmButton(){

		int _daysToAdd;
		// An empty or non-numeric day count leaves the popup open and the earlier alarms in place;
		// negative values schedule nothing.
		if (!int.TryParse (dayInput.text, out _daysToAdd)) {
			return;
		}

		close ();

		// Clears earlier alarms first so a new setting replaces rather than adds to them.
		CancelAllLocalNotifications ();

		DateTime _now = DateTime.Now;

		int _dbsize = DBController.quizDB.getSize ();

		List<int> _quizNoList = new List<int> ();

		// Capped at 100 and below the quiz count, and the loop is inclusive, so up to 101 days are
		// considered, today included, each with a distinct quiz.
		_daysToAdd = Math.Min (_daysToAdd, Math.Min (100, _dbsize - 1));

		for (int i = 0; i <= _daysToAdd; i ++) {
			
			DateTime _notifyDate = _now.AddDays(i);
			// Minute comes from the caption text while hour comes from the dropdown index.
			DateTime _fireTime = new DateTime(_notifyDate.Year,_notifyDate.Month,_notifyDate.Day,hourDropdown.value,int.Parse(minuteDropdown.captionText.text),0);
			
			TimeSpan _timeSpan = new TimeSpan (_fireTime.Ticks - _now.Ticks);

			// Skips today when the chosen time has already passed.
			if(_timeSpan.TotalSeconds < 0){
				continue;
			}

			int _rand = 10;
			// Draws until an unused quiz row is found; the cap above leaves one for every day.
			do{
				_rand = UnityEngine.Random.Range (0, _dbsize);
			}while(_quizNoList.IndexOf(_rand) >= 0);
			_quizNoList.Add (_rand);

			string _title = DBController.quizDB[_rand]["quiz"].AsString + "(눌러서 정답 확인 + 300코인획득!)";
			bool _last = false;
			// The last day's text asks the player to sign up again and is flagged in the user
			// info.
			if (i == _daysToAdd) {
				_title = _title + " 마지막 배달이네~! 옵션메뉴에서 다시 신청하시게~!";
				_last = true;
			}

			this.ScheduleLocalNotification (
				CreateNotification (
					_fireTime,
					"아재개그배달!", 
					_title,
					DBController.quizDB[_rand]["no"].AsInt,
					_last)
			);

		}

		Analytics.CustomEvent ("alarmSetting", new Dictionary<string, object>{
			{ "type", "set"},
			{ "hour", "hour"+ hourDropdown.captionText.text},
		});

		commonPopup.Open ("알람이 설정 되었습니다!\n설정하신 기간 동안 김부장이 알람을 전달해 드립니다!\n알람이 끝나면 다시 신청해 주세요!\n취소는 옵션메뉴에서 할 수 있어요!", true);
	}

	public void OnClickedCancelButton(){

		close ();

		CancelAllLocalNotifications ();

		Analytics.CustomEvent ("alarmSetting", new Dictionary<string, object>{
			{ "type", "cancel"},
		});

		commonPopup.Open ("모든 알람이 해제되었습니다!\n다시 신청하려면 옵션메뉴를 이용해주세요!", true);
	}
	

	/// <summary>
	/// Schedules the local notification. Please refer to the documentation for additional details on notifications.
	/// </summary>
	private string ScheduleLocalNotification (VoxelBusters.NativePlugins.CrossPlatformNotification _notification)
	{
		return NPBinding.NotificationService.ScheduleLocalNotification (_notification);
	}

	/// <summary>
	/// Creates the notification. Please refer documentation for additional details on creating and scheduling notifications.
	/// </summary>
	private VoxelBusters.NativePlugins.CrossPlatformNotification CreateNotification (DateTime _fireDateTime, string _title, string _message, int _number, bool _isLast)
	{

		// quizNo and isLast are carried as strings in the notification's user info.
		System.Collections.IDictionary _userInfo		= new Dictionary <string, string> ();
		_userInfo ["quizNo"] = _number.ToString();
		_userInfo ["isLast"] = (_isLast)? "yes" : "no";	

		VoxelBusters.NativePlugins.CrossPlatformNotification.iOSSpecificProperties _iOSProperties			= new VoxelBusters.NativePlugins.CrossPlatformNotification.iOSSpecificProperties ();
		_iOSProperties.HasAction		= true;
		_iOSProperties.AlertAction		= "확인";
		_iOSProperties.BadgeCount		= 0;									// For reseting badge to old value, set it to zero

		VoxelBusters.NativePlugins.CrossPlatformNotification.AndroidSpecificProperties _androidProperties	= new VoxelBusters.NativePlugins.CrossPlatformNotification.AndroidSpecificProperties ();
		_androidProperties.ContentTitle	= _title;
		_androidProperties.TickerText	= "아재개그 배달 왔네! 300코인도 받으시게! from 김부장";
		_androidProperties.LargeIcon	= "alarmIcon.png";
		_androidProperties.BadgeCount	= 0;

		return new VoxelBusters.NativePlugins.CrossPlatformNotification  ()
		{
			AlertBody		= _message,
			FireDate		= _fireDateTime,
			RepeatInterval	= VoxelBusters.NativePlugins.eNotificationRepeatInterval.NONE,
			SoundName		= "alarmSound.wav",
			UserInfo		= _userInfo,
			iOSProperties	= _iOSProperties,
			AndroidProperties = _androidProperties,
		};
	}

	private void CancelAllLocalNotifications ()
	{
		NPBinding.NotificationService.CancelAllLocalNotification ();
	}
	
	
}
