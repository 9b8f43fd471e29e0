/*
 * Exposes an artifact icon's UI parts and sends button clicks to handlers stored by button name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DrariTix.Artifact
{
    public class ArtifactIconHolder : MonoBehaviour
    {
        public Text NameText;
        public Image Image;
        public Text ClassText;
        public Image BorderImage;
        public Image BackImage;
        public Text CountText;

        public Dictionary<string, System.Action> OnClickedButtonActions = new Dictionary<string, System.Action>();

        public void OnClickedButton(string _buttonName)
        {
            // The indexer throws KeyNotFoundException when no handler is registered under
            // _buttonName.
            OnClickedButtonActions[_buttonName]();
        }
    }
}
