/*
 * Runs a fan-page popup. Opening it marks the fanpage option as "yes" in optionDB, saves it, hides
 * the banner and pushes close onto the back-key stack; close shows the banner and pops that entry.
 * The link methods log an analytics event and open an outside page without closing the popup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
using DrariTix;

public class telnenorController : MonoBehaviour 
{
	public void init ()
	{
		gameObject.SetActive(false);
	}
	/// <summary>
	/// Unlike open and close, this changes only visibility and touches neither the back-key stack
	/// nor the banner.
	/// </summary>
	public void setEnabled (bool tIsEnabled)
	{
		gameObject.SetActive(tIsEnabled);
	}
	public void openFacebookPage ()
	{
		Analytics.CustomEvent("fanpage",new Dictionary<string,object> { { "type", "facebook" } });
		Application.OpenURL("https://www.facebook.com/examplestudio/");
	}
	public void openTwitterPage ()
	{
		Analytics.CustomEvent("fanpage",new Dictionary<string,object> { { "type", "twitter" } });
		Application.OpenURL("https://twitter.com/examplestudio");
	}
	public void close ()
	{
		if (AdsController.Instance != null) {
			AdsController.Instance.showBanner();
		}
		BackKeyController.Instance.RemoveLastBackButtonAction();
		gameObject.SetActive(false);
	}
	public void open ()
	{
		if (AdsController.Instance != null) {
			AdsController.Instance.hideBanner();
		}

		// This is written and saved on every open, even when the value is already "yes".
		DBController.optionDB["fanpage"]["value"].AsString = "yes";
		DBController.optionDB.saveToFile();

		BackKeyController.Instance.AddBackButtonAction(close);
		gameObject.SetActive(true);
	}
	public void openOtherGame ()
	{
		Analytics.CustomEvent("othergame",new Dictionary<string,object> { { "count", 1 } });
		Application.OpenURL("market://search?q=pub:ExampleStudio");
	}
}
