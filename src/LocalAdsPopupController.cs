/*
 * Shows a local ad in a popup that cannot be dismissed until a countdown ends. open pauses the
 * time check, disables the back key and starts the counting coroutine, which then swaps the
 * counter for the close and store buttons. close restores both settings and calls the callback
 * that open received. IsReady limits how often the popup may be shown.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;

public class LocalAdsPopupController : MonoBehaviour
{
	[SerializeField] Text	countText;
	[SerializeField] Button	closeButton;
	[SerializeField] Button	gameInfoButton;

	[SerializeField] Text	bossMessageText;

	[SerializeField] LocalAds.LocalAdsController	localAds;

	public Action	onClosedCallback;

	/// <summary>
	/// Starts one day in the past, so the first IsReady check passes the 180-second gap.
	/// </summary>
	DateTime		_lastPlayTime = DateTime.Now.AddDays(-1);

	bool			_wasTimeCheck;

	public void open (Action _onClosedCallback, int _time = 10)
	{
		// Saved here so that close restores the earlier value instead of forcing it back on.
		_wasTimeCheck = TimeController.Instance.IsTimeCheck;
		TimeController.Instance.IsTimeCheck = false;

		gameObject.SetActive(true);
		onClosedCallback = _onClosedCallback;
		BackKeyController.Instance.EnabledBackbutton = false;

		closeButton		.gameObject.SetActive(false);
		gameInfoButton	.gameObject.SetActive(false);
		countText		.gameObject.SetActive(true);

		localAds.Load();
		localAds.ShowBanner();

		// With the default of 10, the counter shows 10 down to 1, one second each, before the
		// buttons appear.
		StartCoroutine("counting", _time);
	}

	public void close ()		
	{
		_lastPlayTime = DateTime.Now;
 
		localAds.HideBanner();
		TimeController.Instance.IsTimeCheck = _wasTimeCheck;

		gameObject.SetActive(false);
		onClosedCallback();
		BackKeyController.Instance.EnabledBackbutton = true;
	}

	IEnumerator counting (int _count)
	{
		while (_count > 0)
		{
			countText.text = _count.ToString();
			yield return new WaitForSeconds(1f);
			_count--;
		}

		yield return new WaitForEndOfFrame();

		countText.gameObject.SetActive(false);
		closeButton.gameObject.SetActive(true);
		gameInfoButton.gameObject.SetActive(true);
	}

	public void OnClickedCloseButton ()
	{
		close();
	}
	public void OnClickedGameInfoButton ()
	{
		Analytics.CustomEvent("clickLocalAds",new Dictionary<string,object> { { "type", "localads" }, { "id", localAds.GetAppId() }  });

		// close runs before the store move, so the time check, back key and callback are all
		// restored first.
		close();
		localAds.MoveToStore("localads");
	}

	public bool IsReady ()
	{
		// Ready only when more than 180 seconds have passed since the last close and the ad then
		// loads. For example, a popup closed 100 seconds ago gives false without trying to load.
		if (new TimeSpan(DateTime.Now.Ticks - _lastPlayTime.Ticks).TotalSeconds > 180)
		{
			return localAds.Load();
		}

		return false;
	}
}
