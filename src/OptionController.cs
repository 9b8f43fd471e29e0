/*
 * Runs the options panel. The sound toggles flip the stored flags in optionDB, save them and
 * reapply them through the sound holder. Other buttons open the fan-page popup, load the Catoon or
 * Opening scene, open a store page, or cancel every scheduled local notification. open and close
 * push and pop this panel's back-key entry, and most buttons play the click sound first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using DrariTix;
using VoxelBusters.NativePlugins;

public class OptionController : MonoBehaviour 
{
	[SerializeField] SoundHolder		soundObject;
	[SerializeField] AlarmController	alarmPopup;
	public telnenorController TelnenorPopup;

	public Text				uSoundBGText;
	public Text				uSoundFxText;

	public void open ()
	{
		gameObject.SetActive(true);
		BackKeyController.Instance.AddBackButtonAction(close);
		// The labels are refreshed from optionDB each time the panel opens, so they match values
		// stored since the last open.
		setSoundOption();
	}

	public void close ()
	{
		BackKeyController.Instance.RemoveLastBackButtonAction();
		gameObject.SetActive(false);
	}

	public void onClickedClose ()
	{
		soundObject.Button.Play();
		close();
	}

	public void OnClickedAlarmButton ()
	{
		soundObject.Button.Play();

		// Both static settings on CatoonController are set before LoadScene, so the Catoon scene
		// can read them when it starts.
		DrariTix.Catoon.CatoonController.SetDirectOpen(2);
		DrariTix.Catoon.CatoonController.BackSceneName = "Title";

		SceneManager.LoadScene("Catoon");
	}

	public void OnClickedDisableAlarmButton ()
	{
		Debug.Log("cancel alarm");
		NPBinding.NotificationService.CancelAllLocalNotification ();

		soundObject.Button.Play();

		// This panel's entry is popped before the common popup pushes its own, so the popup's
		// entry ends up last on the back-key stack.
		close();

		Analytics.CustomEvent("alarmSetting",new Dictionary<string,object> { { "type", "cancel" } });
		CommonPopupController.Instance.Open("모든 알람이 해제되었습니다!\n다시 신청하려면 옵션메뉴를 이용해주세요!");
	}

	public void OnClickedOpeningButton ()
	{
		soundObject.Button.Play();
		loadOpening();
	}
	public void OnClickedReportButton ()
	{
		soundObject.Button.Play();
		Application.OpenURL("market://details?id=com.example.quiz&referrer=utm_source%3Dexamplestudio%26utm_campaign%3Dreport");
	}

	public void OnClickedTelnenorButton ()
	{
		TelnenorPopup.open();
	}

	public void onClickedSoundBGButton ()
	{
		// optionDB is written to disk on every toggle, then the labels and sound settings are
		// refreshed from the stored values.
		DBController.optionDB["sound_bg"]["value"].AsBool = !DBController.optionDB["sound_bg"]["value"].AsBool;
		DBController.optionDB.saveToFile();
		setSoundOption();
	}
	public void onClickedSoundFxButton ()
	{
		DBController.optionDB["sound_fx"]["value"].AsBool = !DBController.optionDB["sound_fx"]["value"].AsBool;
		DBController.optionDB.saveToFile();
		setSoundOption();
	}

	/// <summary>
	/// Both flags are read fresh, so the labels always mirror what is stored; ApplySoundOption runs
	/// after the labels are set.
	/// </summary>
	private void setSoundOption ()
	{
		if (DBController.optionDB["sound_fx"]["value"].AsBool == true)
		{
			uSoundFxText.text = "효과음 ON";
		}
		else
		{
			uSoundFxText.text = "효과음 OFF";
		}

		if (DBController.optionDB["sound_bg"]["value"].AsBool == true)
		{
			uSoundBGText.text = "배경음악 ON";
		}
		else
		{
			uSoundBGText.text = "배경음악 OFF";
		}

		soundObject.ApplySoundOption();
	}

	private void loadOpening ()
	{
		SceneManager.LoadScene("Opening");
	}
}
