/*
 * Picks and shows one house ad, taken either from Manager's downloaded list or from the built-in
 * exit-popup ad when one is assigned. Load must run first, because it sets ad and isBuiltIn, and
 * ShowBanner, GetAppId and MoveToStore all read them.
 */
using UnityEngine;

namespace LocalAds {
    /// <summary>
    /// Shows one house ad: one of the server's list, or the built-in one of the exit popup.
    /// </summary>
    public class LocalAdsController : MonoBehaviour {
        [SerializeField] LocalAdsHolder holder;
        [SerializeField] FinishAdsInfinityDuals finishAds;

        IFinishAds FinishAds {
            get { return finishAds; }
        }

        Manager.Ad ad;
        bool isBuiltIn;

        /// <summary>
        /// Picks one ad at random; false when none is ready.
        /// </summary>
        public bool Load () {
            var ads = Manager.GetInstance ().Ads;
            // The built-in ad counts as one extra slot after the list. With three listed ads plus
            // the built-in one, count is 4, and a pick of 3 selects the built-in ad.
            int count = ads.Count + (finishAds != null ? 1 : 0);
            if (count == 0) return false;
            int pick = Random.Range (0, count);
            isBuiltIn = pick == ads.Count;
            ad = isBuiltIn ? null : ads[pick];
            return true;
        }

        public void ShowBanner () {
            // Only the chosen kind stays active: the server banner for a listed ad, the built-in
            // view otherwise.
            holder.gameObject.SetActive (!isBuiltIn);
            if (finishAds != null) finishAds.gameObject.SetActive (isBuiltIn);
            if (isBuiltIn) {
                FinishAds.startAnimation ();
                return;
            }
            // The sprite is loaded from Resources by the banner's file path.
            holder.BannerImages.sprite = Resources.Load<Sprite> (ad.Banner.FilePath.Value);
            holder.MentText.text = ad.Message;
        }

        public void HideBanner () {
            if (finishAds != null) {
                FinishAds.stopAnimation ();
                finishAds.gameObject.SetActive (false);
            }
            holder.gameObject.SetActive (false);
        }

        public string GetAppId () {
            // For the built-in ad the id is the name of its GameObject.
            return isBuiltIn ? finishAds.name : ad.AppId;
        }

        public void MoveToStore (string _campaignName) {
            if (isBuiltIn) {
                FinishAds.MoveToStore (_campaignName);
                return;
            }
            // Opens the store page of the ad's app, with the campaign name carried in the
            // referrer.
            Application.OpenURL ("market://details?id=" + ad.AppId + "&referrer=utm_source%3Dsamplestudio%26utm_campaign%3D" + _campaignName);
        }
    }
}
