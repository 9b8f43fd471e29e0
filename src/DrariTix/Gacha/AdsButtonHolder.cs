/*
 * Unity component holding the ad button's countdown label, popup and sound, and dispatching clicks
 * by name to actions that other components register.
 */
namespace DrariTix.Gacha
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	using UnityEngine.UI;

	public class AdsButtonHolder : MonoBehaviour
	{
		public Text TimeCountText;
		public CommonPopupController CommonPopup;
		public SoundHolder Sound;

		public Dictionary<string, Action> OnClickedButtonActions = new Dictionary<string, Action>();

		public void OnClickedButton(string _buttonName)
		{
			if (this.OnClickedButtonActions.ContainsKey(_buttonName))
			{
				this.OnClickedButtonActions[_buttonName]();
			}
		}
	}
}
