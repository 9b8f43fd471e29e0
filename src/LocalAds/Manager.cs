/*
 * Holds the house-ad list in a single static instance. LoadByServer clears the list and refills it
 * from a JSON array fetched from ServerUrl, where each entry gives appId, message and banner.
 */
using System.Collections.Generic;
using System.Net;
using UnityEngine;
using TaldaRix;

namespace LocalAds {
    /// <summary>
    /// The house-ad list, read from the ad server whose address the LOCAL_ADS_URL setting names.
    /// </summary>
    public class Manager {
        public class Ad {
            public string AppId;
            public string Message;
            public LocalAdsResourceModel Banner = new LocalAdsResourceModel ();
        }

        static Manager instance = new Manager ();
        public List<Ad> Ads = new List<Ad> ();

        public static Manager GetInstance () {
            return instance;
        }

        public static string ServerUrl {
            get {
                string url = System.Environment.GetEnvironmentVariable ("LOCAL_ADS_URL");
                // Without the setting, a localads.json file in the data folder is read, turned
                // into a file URI so that WebClient can fetch it.
                return string.IsNullOrEmpty (url) ? new System.Uri (System.IO.Path.Combine (Application.dataPath, "localads.json")).AbsoluteUri : url;
            }
        }

        public void LoadByServer () {
            Ads.Clear ();
            try {
                JSONValue list = JSONValue.Parse (new WebClient { Encoding = System.Text.Encoding.UTF8 }.DownloadString (ServerUrl));
                for (int i = 0; i < list.Count; i++) {
                    Ad ad = new Ad { AppId = list[i]["appId"].AsString, Message = list[i]["message"].AsString };
                    ad.Banner.SetByJson (list[i]["banner"]);
                    Ads.Add (ad);
                }
            } catch (System.Exception e) {
                // A failed download or parse is only logged, and the ads added before the failure
                // stay in the list.
                Debug.Log ("local ads: " + e.Message);
            }
        }
    }
}
