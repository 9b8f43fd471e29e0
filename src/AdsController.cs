/*
 * Schedules and plays AdMob banner, native, interstitial and rewarded-video ads for a quiz game,
 * and reports each outcome to the caller's ShowResult callback. Update grows two timers each
 * frame. The playAdsFor* entry points check those timers, a stage counter and the quiz index, then
 * route through playAdsInterstitial or playAdsForRewardedInterstitial. Those two fall back to a
 * local popup and log every outcome to Unity Analytics. Interstitials and rewarded videos answer
 * through shared callback fields that are set just before showing and invoked later from SDK close
 * or reward events. LoadInterstitials must run before any interstitial play, and OnDestroy
 * releases the views and unhooks the handlers.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using GoogleMobileAds.Api;
using System;
using System.Collections.Generic;
using UnityEngine.Analytics;

public class AdsController : MonoBehaviour {
    
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so callers see null once the controller is destroyed;
    /// with more than one instance the last to wake wins.
    /// </summary>
    public static AdsController Instance;
    
    [SerializeField]
    private LocalAdsPopupController localAds;
    
    
#region ADS INTERVAL
    
    /// <summary>
    /// Seconds counted by Update; starting at 200 against the 400 interval, a success ad first
    /// becomes eligible after about 200 seconds.
    /// </summary>
    private float _adsTimeCountSuccess = 200f;
    public static float AdsIntervalSuccess = 400f;
    
    /// <summary>
    /// Same for failure ads: starting at 100 against 200 leaves about 100 seconds before the first
    /// one.
    /// </summary>
    private float _adsTimeCountFail = 100f;
    public static float AdsIntervalFail = 200f;

    /// <summary>
    /// Counts calls to playAdsForFail and playAdsForSuccess since the last shown ad; above 10 it
    /// forces an ad even when the timer has not run out.
    /// </summary>
    private int _adsStageCount = 0;
    
#endregion
    
    
#region ADMOB
    
    #region ADS_ID
    
    private static string AdmobIDBanner = "ca-app-pub-0000000000000000/0000000001";

    private static string AdmobIDJustShow = "ca-app-pub-0000000000000000/0000000002";
    private static string AdmobIDReward = "ca-app-pub-0000000000000000/0000000003";
    private static string AdmobIDFinish = "ca-app-pub-0000000000000000/0000000004";
    
    #endregion
    
    /// <summary>
    /// Callback of the rewarded video now showing; HandleRewardBasedVideoRewarded clears it, so the
    /// close that follows reports nothing.
    /// </summary>
    private System.Action<ShowResult> _admobResultCallback;
    /// <summary>
    /// Keyed by ad unit id; initInterstitial adds with Dictionary.Add, so each id can be
    /// initialised only once.
    /// </summary>
    private Dictionary<string, InterstitialAd> _interstitials = new Dictionary<string, InterstitialAd>();
    private BannerView _admobBannerView;
    private NativeExpressAdView _nativeExpressAdView;
    private bool _isLoadedNativeBanner = false;
    /// <summary>
    /// Shared by every interstitial; set on each play and invoked by the close handler.
    /// </summary>
    private System.Action<ShowResult> _admobInterstitialsResultCallback;
    /// <summary>
    /// Records that the close handler was attached to the shared RewardBasedVideoAd, so
    /// destroyRewardedInterstitial detaches only what was attached.
    /// </summary>
    private bool _isInitRewardedInterstitial = false;
    /// <summary>
    /// Used by the close handler to reload the unit that was last shown.
    /// </summary>
    private string _lastShowedRewardedAdUnitId = string.Empty;
    
    /// <summary>
    /// Guards the one-time OnAdRewarded subscription in setAdmob and its removal on destroy.
    /// </summary>
    private bool _isSetAdmob = false;
    
#endregion
    
    private void Awake () {
        Instance = this;
    }
    
    private void Update() {
        // Time.deltaTime is scaled frame time, so both timers stand still while Time.timeScale is
        // 0.
        _adsTimeCountFail += Time.deltaTime;
        _adsTimeCountSuccess += Time.deltaTime;
    }
    
    /// <summary>
    /// Releases native ad views and unhooks the shared rewarded-video close and reward handlers
    /// before the static Instance is cleared.
    /// </summary>
    void OnDestroy() {
        destroyBanner();
        destroyInterstitials();
        destroyRewardedInterstitial();
        destroyNativeBanner();
        
        Instance = null;
    }
    
    public void LoadBanner () {
        // Creates a top smart banner; hideBanner and showBanner do nothing until this has run.
        _admobBannerView = new BannerView (AdmobIDBanner, AdSize.SmartBanner, AdPosition.Top);
        
        AdRequest request = new AdRequest.Builder ().Build ();
        _admobBannerView.LoadAd (request);
    }
    
    public void hideBanner () {
        if (_admobBannerView != null) {
            _admobBannerView.Hide ();
        }
    }
    
    public void showBanner () {
        if (_admobBannerView != null) {
            _admobBannerView.Show ();
        }
    }
    
    private void destroyBanner () {
        if (_admobBannerView != null) {
            _admobBannerView.Destroy ();
        }
    }
    
    
    public void loadNativeAds () {
        _nativeExpressAdView = new NativeExpressAdView(AdmobIDFinish,
        new AdSize(280,280),
        AdPosition.Top);
        
        AdRequest request = new AdRequest.Builder().Build();
        // The flag set here only ever turns true; nothing here resets it after hide or destroy.
        _nativeExpressAdView.OnAdLoaded += (sender, e) => {
            _isLoadedNativeBanner = true;
        };
        _nativeExpressAdView.LoadAd(request);
        
    }
    
    public bool isLoadedNativeBanner () {
        return _isLoadedNativeBanner;
    }
    
    public void hideNativeBanner () {
        if (_nativeExpressAdView != null) {
            _nativeExpressAdView.Hide ();
        }
    }
    
    public void showNativeBanner () {
        if (_nativeExpressAdView != null) {
            _nativeExpressAdView.Show ();
        }
    }
    
    private void destroyNativeBanner () {
        if (_nativeExpressAdView != null) {
            _nativeExpressAdView.Destroy ();
        }
    }
    
    public void LoadInterstitials() {
        // Must run before playAdsForFail or playAdsForSuccess, which index the dictionary by this
        // id; a second call would throw on the duplicate key.
        initInterstitial (AdmobIDJustShow);
    }
    
    private void initInterstitial (string _adUnitId) {
        InterstitialAd interstitial = new InterstitialAd(_adUnitId);
        _interstitials.Add (_adUnitId, interstitial);
        
        // The close handler reloads the same unit it was created for.
        interstitial.OnAdClosed += (sender, e) => {
            // Reports Finished for any close of a shown interstitial, then waits half a second
            // before requesting the next one.
            _admobInterstitialsResultCallback (ShowResult.Finished);
            LeanTween.delayedCall(0.5f, () => {
                loadInterstitial (_adUnitId);
            });
        };

        loadInterstitial (_adUnitId);
    }
    
    private void loadInterstitial (string _adUnitId) {
        AdRequest request = new AdRequest.Builder().Build();
        _interstitials [_adUnitId].LoadAd(request);
    }
    
    private void destroyInterstitials () {
        foreach (var pair in _interstitials) {
            pair.Value.Destroy ();
        }
    }
    
    private void playAdsInterstitial (string _adUnitId, string _adName, System.Action<ShowResult> _callback) {
        _admobInterstitialsResultCallback = _callback;
        // There are three logged outcomes. A loaded AdMob ad is shown and answers later through
        // the close handler. Otherwise the local popup stands in and answers Finished directly.
        // Otherwise Failed is reported at once. Both fallbacks request a new AdMob ad, so the next
        // call may find one loaded.
        if (_interstitials [_adUnitId].IsLoaded ()) {
            adsStats (_adName, "success");
            _interstitials [_adUnitId].Show ();
        } else if (localAds != null && localAds.IsReady ()) {
            adsStats (_adName, "local");
            // The popup reports through the callback captured here, not through the shared field.
            localAds.open (() => {
                _callback (ShowResult.Finished);
            }, 5);
            
            loadInterstitial (_adUnitId);
        } else {
            adsStats (_adName, "fail");
            loadInterstitial (_adUnitId);
            _admobInterstitialsResultCallback (ShowResult.Failed);
        }
    }
    
    public void LoadRewardedInterstitials() {
        initRewardedInterstitial (AdmobIDReward);
    }
    
    private void destroyRewardedInterstitial () {
        if (_isInitRewardedInterstitial) {
            // RewardBasedVideoAd.Instance is the SDK's single shared object, so handlers added to
            // it outlive this component unless removed.
            RewardBasedVideoAd rewardBasedVideo = RewardBasedVideoAd.Instance;
            rewardBasedVideo.OnAdClosed -= OnRewardedInterstitialClosed;
        }
        if (_isSetAdmob) {
            RewardBasedVideoAd.Instance.OnAdRewarded -= HandleRewardBasedVideoRewarded;
        }
    }
    
    private void initRewardedInterstitial (string _adUnitId) {
        RewardBasedVideoAd rewardBasedVideo = RewardBasedVideoAd.Instance;
        
        rewardBasedVideo.OnAdClosed += OnRewardedInterstitialClosed;
        
        loadRewardedInterstitial (_adUnitId);
        
        _isInitRewardedInterstitial = true;
    }
    
    /// <summary>
    /// A close before the reward point reports Skipped; a rewarded view was already answered by
    /// HandleRewardBasedVideoRewarded, which clears the callback.
    /// </summary>
    private void OnRewardedInterstitialClosed (object sender, EventArgs e) {
        if (_admobResultCallback != null) {
            _admobResultCallback (ShowResult.Skipped);
        }
        // Waits one second, then reloads the unit recorded by playAdsForRewardedInterstitial.
        LeanTween.delayedCall(1f, () => {
            loadRewardedInterstitial (_lastShowedRewardedAdUnitId);
        });
    }
    
    public void loadRewardedInterstitial (string _adUnitId) {
        AdRequest request = new AdRequest.Builder().Build();
        RewardBasedVideoAd rewardBasedVideo = RewardBasedVideoAd.Instance;
        rewardBasedVideo.LoadAd(request, _adUnitId);
    }
    
    public void playAdsForFail (System.Action<ShowResult> _callback) {
        
        // Incremented before the checks, so after a reset the 11th call is the first where the
        // count exceeds 10.
        _adsStageCount++;
        
        Debug.Log ("ads play playAdsForFail " + DBController.CurrentQuizIndex + " / _adsTimeCountFail: " + _adsTimeCountFail + "/ AdsIntervalFail :" + AdsIntervalFail + "/ _adsStageCount : " + _adsStageCount );
        // No ad before quiz index 11; callers then get Failed at once, which here means no ad was
        // shown.
        if (DBController.CurrentQuizIndex > 10) {
            // Either gate is enough. For example, with a fail timer of 150 against 200, the stage
            // count alone triggers the ad on the 11th call.
            if ( _adsTimeCountFail > AdsIntervalFail || _adsStageCount > 10 ) {
                Debug.Log ("ads play do playAdsInterstitial!!");
                playAdsInterstitial (AdmobIDJustShow, "fail", (ShowResult _result) => {
                    // Counters reset only when an ad actually played, whether AdMob or local; on
                    // Failed they keep growing, so the next call tries again.
                    if (_result != ShowResult.Failed) {
                        _adsTimeCountFail = 0;
                        _adsTimeCountSuccess = 0;
                        _adsStageCount = 0;
                    }
                    _callback (_result);
                });
            } else {
                _callback (ShowResult.Failed);
            }
        } else {
            _callback (ShowResult.Failed);
        }
    }
    
    public void playAdsForPass (System.Action<ShowResult> _callback) {
        // Pushes the failure timer toward its interval without showing anything. For example, 80
        // becomes 120, and 150 becomes 225, which exceeds 200 and makes the next failure eligible.
        _adsTimeCountFail = _adsTimeCountFail * 1.5f;
        // Always reports Failed, meaning no ad was shown.
        _callback (ShowResult.Failed);
    }
    
    public void playAdsForSuccess (System.Action<ShowResult> _callback) {
        
        _adsStageCount++;
        
        
        // Same gating as playAdsForFail, but with the success timer and interval; a shown ad
        // resets both timers and the stage count.
        if (DBController.CurrentQuizIndex > 10) {
            if ( _adsTimeCountSuccess > AdsIntervalSuccess || _adsStageCount > 10 ) {
                playAdsInterstitial (AdmobIDJustShow, "success", (ShowResult _result) => {
                    if (_result != ShowResult.Failed) {
                        _adsTimeCountFail = 0;
                        _adsTimeCountSuccess = 0;
                        _adsStageCount = 0;
                    }
                    _callback (_result);
                });
            } else {
                _callback (ShowResult.Failed);
            }
        } else {
            _callback (ShowResult.Failed);
        }
    }
    
    public void playAdsForHint (System.Action<ShowResult> _callback) {
        playAdsForRewardedInterstitial (AdmobIDReward, "hint", (ShowResult _result) => {
            // A completed hint video resets all counters. A skipped or failed one sets both timers
            // to their intervals; because the checks use a strict greater-than, the next frame's
            // time makes both interstitial kinds eligible again.
            if (_result == ShowResult.Finished) {
                _adsTimeCountFail = 0;
                _adsTimeCountSuccess = 0;
                _adsStageCount = 0;
            } else {
                _adsTimeCountSuccess = AdsIntervalSuccess;
                _adsTimeCountFail = AdsIntervalFail;
            }
            
            _callback (_result);
        });
    }
    
    public void playAdsForCoin (System.Action<ShowResult> _callback) {
        playAdsForRewardedInterstitial (AdmobIDReward, "coin", (ShowResult _result) => {
            // Unlike hints, a coin video that is not finished leaves the counters as they are.
            if (_result == ShowResult.Finished) {
                _adsTimeCountFail = 0;
                _adsTimeCountSuccess = 0;
                _adsStageCount = 0;
            }
            
            _callback (_result);
        });
    }
    
    public void playAdsForDirectHint (System.Action<ShowResult> _callback) {
        // Same counter handling as playAdsForHint.
        playAdsForRewardedInterstitial (AdmobIDReward, "direct", (ShowResult _result) => {
            if (_result == ShowResult.Finished) {
                _adsTimeCountFail = 0;
                _adsTimeCountSuccess = 0;
                _adsStageCount = 0;
            } else {
                _adsTimeCountSuccess = AdsIntervalSuccess;
                _adsTimeCountFail = AdsIntervalFail;
            }
            
            _callback (_result);
        });
    }
    
    public bool isReadyHintAds () {
        return true;
    }
    
    public bool isReadyCoinAds () {
        return true;
    }
    
    public void playAdsForItem (System.Action<ShowResult> _callback) {
        // Passes the callback straight through, so item videos never touch the interval counters.
        playAdsForRewardedInterstitial (AdmobIDReward, "item", _callback);
    }
    
    private void playAdsForRewardedInterstitial (string _adUnitId, string _adName, System.Action<ShowResult> _callback) {

        // Stores the callback before Show, since the reward and close events arrive later through
        // the shared fields.
        setAdmob (_callback);

        _lastShowedRewardedAdUnitId = _adUnitId;
        
        RewardBasedVideoAd rewardBasedVideo = RewardBasedVideoAd.Instance;
        // A loaded video answers later through HandleRewardBasedVideoRewarded or
        // OnRewardedInterstitialClosed. The local popup answers Finished through the captured
        // callback. With neither, a reload is requested and Failed goes through the shared
        // callback at once.
        if (rewardBasedVideo.IsLoaded ()) {
            adsStats (_adName, "success");
            rewardBasedVideo.Show ();
        } else if (localAds != null && localAds.IsReady ()) {
            adsStats (_adName, "local");
            localAds.open (() => {
                _callback (ShowResult.Finished);
            }, 10);
        } else {
            adsStats (_adName, "fail");
            loadRewardedInterstitial (_adUnitId);
            _admobResultCallback (ShowResult.Failed);
        }
    }
    
    private void adsStats (string _adName, string _state)   {
        string eventName = "ads";
        Dictionary<string, object> eventProperties = new Dictionary<string, object>();
        // Sends a Unity Analytics custom event named ads whose case value joins both parts, e.g.
        // hint and local give hint_local.
        eventProperties.Add ("case", _adName + "_" + _state);
        Analytics.CustomEvent(eventName, eventProperties);
    }
    
    private void setAdmob (System.Action<ShowResult> _callback) {
        _admobResultCallback = _callback;

        if (!_isSetAdmob) {
                RewardBasedVideoAd rewardBasedVideo = RewardBasedVideoAd.Instance;
                rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
                _isSetAdmob = true;
        }
    }

    void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        // Shows the banner again before reporting the reward, once: the close that follows
        // finds no callback.
        showBanner();
        // Copy, then clear before invoking, so a callback that starts another rewarded play sets a
        // fresh callback that this handler does not wipe.
        System.Action<ShowResult> tCallback = _admobResultCallback;
        _admobResultCallback = null;
        tCallback (ShowResult.Finished);
    }
}
