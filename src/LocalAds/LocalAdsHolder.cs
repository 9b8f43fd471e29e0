/*
 * Component exposing an ad banner Image and its Text as public fields.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LocalAds {
    public class LocalAdsHolder : MonoBehaviour {
        public Image BannerImages;
        public Text MentText;
    }
}
