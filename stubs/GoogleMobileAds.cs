// Stand-in for the AdMob plug-in (GoogleMobileAds.Api): an ad loads at LoadAd, raising its loaded
// event, unless the ad service has no fill; Show prints which ad shows, and a full-screen ad then
// raises its closing event (the rewarded one its reward first, unless the player closes it early)
// and loads again only at the next LoadAd.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	/// <summary>NoFill: the ad service has nothing to give, so no ad ever loads.</summary>
	public static class MobileAds { public static bool NoFill; }

	public class AdRequest
	{
		public class Builder { public AdRequest Build() { return new AdRequest(); } }
	}

	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize(0, 0);
		public AdSize(int width, int height) { }
	}

	public enum AdPosition { Top }

	public class Reward : EventArgs { }

	public abstract class AdBase
	{
		protected bool loaded;
		protected readonly string kind;
		protected AdBase(string kind) { this.kind = kind; }
		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<EventArgs> OnAdClosed;
		public bool IsLoaded() { return loaded; }

		protected void load()
		{
			if (MobileAds.NoFill) return;
			loaded = true;
			if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty);
		}

		protected void close() { if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty); }
		public void Destroy() { loaded = false; }
	}

	public class BannerView : AdBase
	{
		public BannerView(string adUnitId, AdSize size, AdPosition position) : base("배너 광고") { }
		public void LoadAd(AdRequest request) { load(); }
		public void Show() { if (loaded) Host.Say("[광고] " + kind); }
		public void Hide() { }
	}

	public class NativeExpressAdView : AdBase
	{
		public NativeExpressAdView(string adUnitId, AdSize size, AdPosition position) : base("네이티브 광고") { }
		public void LoadAd(AdRequest request) { load(); }
		public void Show() { if (loaded) Host.Say("[광고] " + kind); }
		public void Hide() { }
	}

	public class InterstitialAd : AdBase
	{
		public InterstitialAd(string adUnitId) : base("전면 광고") { }
		public void LoadAd(AdRequest request) { load(); }

		public void Show()
		{
			if (!loaded) return;
			loaded = false;
			Host.Say("[광고] " + kind);
			close();
		}
	}

	public class RewardBasedVideoAd : AdBase
	{
		public static readonly RewardBasedVideoAd Instance = new RewardBasedVideoAd();
		/// <summary>ClosedEarly: the player closes each video before its reward point.</summary>
		public static bool ClosedEarly;
		RewardBasedVideoAd() : base("보상형 광고") { }
		public event EventHandler<Reward> OnAdRewarded;
		public void LoadAd(AdRequest request, string adUnitId) { load(); }

		public void Show()
		{
			if (!loaded) return;
			loaded = false;
			Host.Say("[광고] " + kind);
			if (OnAdRewarded != null && !ClosedEarly) OnAdRewarded(this, new Reward());
			close();
		}
	}
}
