/*
 * Runs the exit dialog. open hides the top banner, then shows either a local ad with a game button
 * or the native banner, and lays out the finish layer for whichever it chose. close restores the
 * banners and pops its back-key entry. Exiting disables every button, plays a finish animation and
 * quits after 1.5 seconds, while the title button loads the Title scene instead.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using DrariTix;

public class ExitController : MonoBehaviour {

	[SerializeField] LocalAds.LocalAdsController localAds;

	[SerializeField] GameObject	_exitLayer;
	[SerializeField] GameObject	_finishAdsLayer;
	[SerializeField] GameObject	_finishDance;

	[SerializeField] GameObject	_gameButton;
	[SerializeField] Text	_azText;

	/// <summary>
	/// Set by open and read by exitGame, so the finishAds event is logged only when a local ad was
	/// on screen.
	/// </summary>
	bool	_isLoadLocalAds	= false;
	public void init ()			{
		gameObject.SetActive(false);
	}

	public void open ()			{
		gameObject.SetActive(true);
		BackKeyController.Instance.AddBackButtonAction(close);

		if (AdsController.Instance != null)
		{
			AdsController.Instance.hideBanner();
		}

		if (localAds == null) return;

		if (localAds.Load())
		{
			// Random.Range with ints excludes 10, so only 8 or 9 pass, a 2-in-10 chance. The local
			// ad is also used whenever no native banner is loaded.
			if (Random.Range(0, 10) > 7 || AdsController.Instance == null || !AdsController.Instance.isLoadedNativeBanner())
			{
				_isLoadLocalAds = true;
				localAds.gameObject.SetActive(true);
				localAds.ShowBanner();

				_azText.text = "게임하나 추천함세!";
				_gameButton.SetActive(true);
				// Both layouts keep the exit layer's x; y is 167 when the game button is shown and
				// 69 when it is not.
				_finishAdsLayer.transform.localPosition = new Vector2(_exitLayer.transform.localPosition.x, 167);
				return;
			}
		}

		// Reached when the local ad fails to load or the random draw falls through.
		_isLoadLocalAds = false;
		localAds.gameObject.SetActive(false);
		if (AdsController.Instance != null)
		{
			AdsController.Instance.showNativeBanner();
		}

		_azText.text = "벌써가는가?";
		_gameButton.SetActive(false);
		_finishAdsLayer.transform.localPosition = new Vector2(_exitLayer.transform.localPosition.x, 69);
	}

	public void close ()		{
		if (localAds != null)
		{
			localAds.HideBanner();
		}
		
		BackKeyController.Instance.RemoveLastBackButtonAction();
		
		gameObject.SetActive(false);

		if (AdsController.Instance != null)
		{
			AdsController.Instance.showBanner();
			AdsController.Instance.hideNativeBanner();
		}
	}

	/// <summary>
	/// Cleared once exitGame starts, so taps during the wait before quitting are ignored; nothing
	/// sets it back.
	/// </summary>
	bool	_isTouchEnabled = true;

	public void OnClickedCloseButton ()	{
		if (!_isTouchEnabled) return;
		close();
	}

	public void OnClickedExitButton ()	{
		if (!_isTouchEnabled) return;
		exitGame();
	}

	public void OnClickedTitleButton ()	{
		if (!_isTouchEnabled) return;
		moveToTitle();
	}

	public void OnClickedGameInfoButton ()	{
		if (!_isTouchEnabled) return;
		openGameInfoPage();
	}

	void moveToTitle ()		{
		SceneManager.LoadScene("Title");
	}
	void exitGame ()
	{
		if (AdsController.Instance != null)
		{
			AdsController.Instance.hideNativeBanner();
		}
		// Pops the back-key entry that open pushed without calling close, so the top banner is not
		// shown again before quitting.
		BackKeyController.Instance.RemoveLastBackButtonAction();
		
		_isTouchEnabled = false;
		if (_isLoadLocalAds)		Analytics.CustomEvent("finishAds",new Dictionary<string,object> { { "type", "exit" } });

		_exitLayer		.SetActive(false);
		_finishDance	.SetActive(true);

		LeanTween.delayedCall(1.5f, () => {
			Application.Quit();
		});
	}

	void openGameInfoPage ()	
	{
		Analytics.CustomEvent("clickLocalAds",new Dictionary<string,object> { { "type", "exit" }, { "id", localAds.GetAppId() }  });
		localAds.MoveToStore("exit");
	}
}
