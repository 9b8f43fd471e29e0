/*
 * Inspector-filled references for the gacha machine, its sounds and popups, plus a name-to-action
 * table that UI buttons reach through OnClickedButton.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine;
using Spine.Unity;
using DrariTix.Gacha.Result;
using System.Collections.Generic;

namespace DrariTix.Gacha{
	public class GachaHolder : MonoBehaviour {

		public Dictionary<string, System.Action> OnClickedButtonActions = new Dictionary<string, System.Action> ();

		public Image Coin;
		public Image Lever;
		public Image ResultBall;

		public Image AllLight;

		public GameObject Gear;

		public GameObject CoinHole;
		public GameObject CoinLayer;

		public SkeletonGraphic ResultEffect;

		public Image CoinViewCoinImage;
		public Text CoinText;

		public Button GachaButton;

		public CommonPopupController CommonPopup;

		/// <summary>
		/// Exposed as the interface, so the controller reaches the result popup only through
		/// IGachaResultController.
		/// </summary>
		public IGachaResultController GachaResultPopup{
			get{
				return gachaResultPopup;
			}
		}
		[SerializeField]
		private GachaResultController gachaResultPopup;

		public SpriteRenderer[] gachaArtifacts;

		public GameObject GachaMachineRect;

		public GameObject ButtonLayer;

		public SoundHolder Sound;

		public void OnClickedButton(string _buttonName){


			// An unregistered name is ignored here, unlike the unchecked lookups in the cartoon
			// and collection holders.
			if (OnClickedButtonActions.ContainsKey (_buttonName)) {
				OnClickedButtonActions [_buttonName]();
			}

		}

	}
}
