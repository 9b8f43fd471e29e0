/*
 * Handles a review prompt where both choices close it, store "no" or "yes" under the review
 * option, save optionDB and log a review event with result 0 or 1. Accepting also opens the store
 * page. open hides the ad banner and pushes close onto the back-key stack, and close shows the
 * banner and pops that entry.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
using DrariTix;

public class ReviewController : MonoBehaviour 
{
	public void init ()
	{
		
	}
	public void justClose ()
	{
		close();

		DBController.optionDB["review"]["value"].AsString = "no";
		DBController.optionDB.saveToFile();

		Analytics.CustomEvent("review",new Dictionary<string,object> { {"result", 0} });
	}
	public void review ()
	{
		close();

		DBController.optionDB["review"]["value"].AsString = "yes";
		DBController.optionDB.saveToFile();

		Analytics.CustomEvent("review",new Dictionary<string,object> { {"result", 1} });

		Application.OpenURL("market://details?id=com.example.quiz&referrer=utm_source%3Dexamplestudio%26utm_campaign%3Dreview");
	}

	public void open ()
	{
		if (AdsController.Instance != null) {
			AdsController.Instance.hideBanner();
		}

		// The back key calls close directly, which stores no answer and logs no event.
		BackKeyController.Instance.AddBackButtonAction(close);
		gameObject.SetActive(true);
	}
	public void close ()
	{
		if (AdsController.Instance != null) {
			AdsController.Instance.showBanner();
		}
		BackKeyController.Instance.RemoveLastBackButtonAction();
		gameObject.SetActive(false);
	}
}
