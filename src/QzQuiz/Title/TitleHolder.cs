/*
 * Holds the title scene's UI references for TitleController and routes button clicks by name.
 * OnClickedButton runs the action registered under that name in OnClickedButtonActions and
 * silently ignores unknown names. The artifact popup is serialized as its concrete controller but
 * exposed through its interface.
 */
using System;
using System.Collections.Generic;
using DrariTix.Artifact.Collection;
using UnityEngine;
using UnityEngine.UI;


namespace QzQuiz.Title
{
	public class TitleHolder : MonoBehaviour
	{
		public GameObject AzCharacterNormal;
		public GameObject AzCharacterFun;
		public GameObject AzLayer;
		public GameObject MenuLayer;
		public GameObject ExamModeButton;
		public GameObject StudyModeButton;
		public GameObject LoadingText;
		
		public OptionController OptionPopup;
		public CommonPopupController CommonPopup;
		public Text studyModeText;
		public Text examModeText;
		public SoundHolder SoundObject;
		public Text CoinText;

		
		public Dictionary<string, Action> OnClickedButtonActions = new Dictionary<string, Action> ();
		
		[SerializeField]
		private ArtifactCollectionController artifactCollectionPopup;
		public IArtifactCollectionController ArtifactCollectionPopup {
			get {
				return artifactCollectionPopup;
			}
		}

		/// <summary>
		/// A name with no registered action does nothing, so a button wired to a misspelled key
		/// fails silently.
		/// </summary>
		public void OnClickedButton (string _buttonName)
		{
			if (OnClickedButtonActions.ContainsKey (_buttonName)) {
				OnClickedButtonActions [_buttonName] ();
			}
		}
	}
}
