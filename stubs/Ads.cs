// Stand-ins for the ad services GoogleMobileAds.Api (AdMob) and UnityEngine.Advertisements (Unity
// Ads): not the services, plain test ads. They load at once and raise their loaded events; a shown
// ad prints one line and raises the events that a shown ad raises. NoFill (host-only) makes every
// load fail, as a network with no ad to give.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api {
	public static class MobileAds {
		public static bool NoFill;
		public static void Initialize (string appId) { }
		internal static void Reset () {
			NoFill = false;
			RewardBasedVideoAd.s_Instance = null;
		}
	}

	public class AdRequest {
		public class Builder {
			public AdRequest Build () { return new AdRequest (); }
		}
	}

	public class AdSize {
		public static readonly AdSize SmartBanner = new AdSize ();
	}

	public enum AdPosition { Top, Bottom }

	public class AdFailedToLoadEventArgs : EventArgs {
		public string Message { get; set; }
	}

	public class Reward : EventArgs {
		public string Type { get; set; }
		public double Amount { get; set; }
	}

	public abstract class TestAd {
		protected bool m_Loaded;
		public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

		public bool IsLoaded () { return m_Loaded; }

		protected void Load () {
			m_Loaded = !MobileAds.NoFill;
			if (m_Loaded) {
				OnAdLoaded?.Invoke (this, EventArgs.Empty);
			} else {
				OnAdFailedToLoad?.Invoke (this, new AdFailedToLoadEventArgs { Message = "No fill" });
			}
		}

		/// <summary>Prints the ad and raises opening, then what the kind of ad adds, then closed.</summary>
		protected void Present (string kind, Action whileOpen = null) {
			if (!m_Loaded) return;
			m_Loaded = false;
			Host.Print ("[AdMob test ad] " + kind + " shown");
			OnAdOpening?.Invoke (this, EventArgs.Empty);
			whileOpen?.Invoke ();
			OnAdClosed?.Invoke (this, EventArgs.Empty);
		}
	}

	public class BannerView : TestAd {
		public BannerView (string adUnitId, AdSize size, AdPosition position) { }
		public void LoadAd (AdRequest request) { Load (); }
		public void Show () { if (m_Loaded) Host.Print ("[AdMob test ad] banner shown"); }
		public void Hide () { Host.Print ("[AdMob test ad] banner hidden"); }
	}

	public class InterstitialAd : TestAd {
		public InterstitialAd (string adUnitId) { }
		public void LoadAd (AdRequest request) { Load (); }
		public void Show () { Present ("interstitial"); }
		public void Destroy () { m_Loaded = false; }
	}

	public class RewardBasedVideoAd : TestAd {
		internal static RewardBasedVideoAd s_Instance;
		public static RewardBasedVideoAd Instance { get { return s_Instance ?? (s_Instance = new RewardBasedVideoAd ()); } }
		public event EventHandler<EventArgs> OnAdStarted;
		public event EventHandler<Reward> OnAdRewarded;

		public void LoadAd (AdRequest request, string adUnitId) { Load (); }
		public void Show () {
			Present ("rewarded video", () => {
				OnAdStarted?.Invoke (this, EventArgs.Empty);
				OnAdRewarded?.Invoke (this, new Reward { Type = "reward", Amount = 1 });
			});
		}
	}
}

namespace UnityEngine.Advertisements {
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions {
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement {
		public static bool NoFill;
		static bool s_Initialized;
		public static bool isShowing { get { return false; } }

		public static void Initialize (string gameId, bool testMode) { s_Initialized = true; }
		public static bool IsReady (string placementId = null) { return s_Initialized && !NoFill; }

		/// <summary>A shown video plays to its end.</summary>
		public static void Show (string placementId, ShowOptions options) {
			if (!IsReady (placementId)) return;
			Host.Print ("[Unity Ads test ad] video shown" + (placementId == null ? "" : " (" + placementId + ")"));
			options?.resultCallback?.Invoke (ShowResult.Finished);
		}

		internal static void Reset () {
			NoFill = false;
			s_Initialized = false;
		}
	}
}
