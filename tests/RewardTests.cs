/*
 * Tests the reward buttons, purchase buttons, ad fallbacks, post-win diamond bonus and popups by
 * loading a scene through GameTest, clicking named objects with run, and checking on-screen text
 * plus counts of matching lines in Host.Output. Tests control the ad networks' NoFill flags and
 * can hand Purchaser a PaidStore.
 */
using System.Linq;
using EpicBattle;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class RewardTests : GameTest {
	/// <summary>
	/// said counts output lines containing these strings, so the counts show which network served
	/// each video.
	/// </summary>
	const string UNITY_VIDEO = "[Unity Ads test ad] video shown", ADMOB_VIDEO = "[AdMob test ad] rewarded video shown";
	const string NO_VIDEO = "Don't have video reward right now!\nPlease try again later!";

	/// <summary>A store that is paid for every purchase: set by the tests alone.</summary>
	class PaidStore : IStoreController {
		public ProductCollection products { get; set; }
		/// <summary>
		/// Completes every purchase at once by passing the product with that id straight to
		/// Purchaser.ProcessPurchase.
		/// </summary>
		public void InitiatePurchase (string productId) {
			Purchaser.Instance.ProcessPurchase (new PurchaseEventArgs (products.WithID (productId)));
		}
	}

	/// <summary>
	/// Unlike shown, this also finds inactive buttons, so a test can press a button after it was
	/// hidden or locked; First throws when none matches.
	/// </summary>
	static Button hidden (string name) { return Host.All<Button> ().First (b => b.name == name); }

	[Fact]
	public void TheMeatVideoRaisesTheBudgetAndLeavesAnUnpaidPurchaseButton () {
		load ("lv1");
		run ("click AddMeat");
		Assert.Equal (1, said (UNITY_VIDEO));
		// The video adds 50 meat: 40 at load becomes 90.
		Assert.Equal ("90", text ("TextMeat"));
		Assert.Null (shown ("AddMeat"));
		Assert.Equal ("$0.99", text ("Price"));
		run ("click AddMeatIAP");
		// No store was handed to Purchaser here, so the purchase reports failure and meat stays at
		// 90.
		Assert.Equal ("Add gold failed!", text ("Content"));
		run ("click OK");
		Assert.Null (find<Popup> ());
		Assert.Equal ("90", text ("TextMeat"));
	}

	[Fact]
	public void TheHeadCountVideoRaisesTheLimitByTwo () {
		load ("lv1");
		run ("click AddHeadCount");
		Assert.Equal ("0/12", text ("TextSoldierCount"));
		Assert.NotNull (shown ("AddHeadCountIAP"));
	}

	[Fact]
	public void ARewardReachesOnlyItsReceiverAndASecondPressDoesNothing () {
		load ("lv1");
		// A head-count reward moves only the limit to 12; meat stays 40 and AddMeat stays visible.
		RewardController.getInstance ().ReportReward (RewardType.AddHeadCount);
		Assert.Equal (new[] { "40", "0/12" }, new[] { text ("TextMeat"), text ("TextSoldierCount") });
		Assert.NotNull (shown ("AddMeat"));
		run ("click AddMeat");
		// Pressing the now hidden button again plays no second video and leaves meat at 90.
		hidden ("AddMeat").onClick.Invoke ();
		Assert.Equal (1, said (UNITY_VIDEO));
		Assert.Equal ("90", text ("TextMeat"));
	}

	[Fact]
	public void AReloadBringsTheVideoButtonsBackAndHidesThePurchaseButtons () {
		load ("lv1");
		run ("click AddMeat");
		GameplayCanvas.Instance.reloadLevel ();
		// Gives the reload a tenth of a second to rebuild the scene before checking it.
		Host.Run (0.1f);
		Assert.NotNull (shown ("AddMeat"));
		Assert.Null (shown ("AddMeatIAP"));
		Assert.Equal ("40", text ("TextMeat"));
	}

	[Fact]
	public void APaidPurchaseAddsItsBonusAndLocksTheButton () {
		load ("lv1");
		// Handing over a PaidStore built on Purchaser's own products makes each purchase succeed.
		Purchaser.Instance.OnInitialized (new PaidStore { products = Purchaser.Instance.Products }, null);
		run ("click AddHeadCount");
		run ("click AddHeadCountIAP");
		// The video limit of 12 plus the purchase bonus of 100 gives 112.
		Assert.Equal ("0/112", text ("TextSoldierCount"));
		Assert.False (shown ("AddHeadCountIAP").GetComponent<Button> ().interactable);
		Assert.NotNull (shown ("Check"));
		hidden ("AddHeadCountIAP").onClick.Invoke ();
		Assert.Equal ("0/112", text ("TextSoldierCount"));
	}

	[Fact]
	public void UnityAdsComeFirstThenAdMob () {
		load ("lv1");
		// With Unity Ads unfilled, the request falls through to AdMob: counts 0 and 1.
		Advertisement.NoFill = true;
		run ("click AddMeat");
		Assert.Equal (new[] { 0, 1 }, new[] { said (UNITY_VIDEO), said (ADMOB_VIDEO) });
		Assert.Equal ("90", text ("TextMeat"));
	}

	[Fact]
	public void WithNoVideoAnywhereAPopupSaysSo () {
		// Both networks are set unfilled before the scene loads.
		Advertisement.NoFill = true;
		MobileAds.NoFill = true;
		load ("lv1");
		run ("click AddMeat");
		Assert.Equal (NO_VIDEO, text ("Content"));
		Assert.False (RewardController.getInstance ().CheckShowVideoReward (RewardType.AddMeat));
		Assert.Equal ("40", text ("TextMeat"));
	}

	[Fact]
	public void TheDiamondVideoPaysAfterAWinAndTheTotalRisesLater () {
		win ();
		Host.Run (1.6f);
		Assert.Equal (1, said ("[AdMob test ad] interstitial shown"));
		Assert.Equal ("+ 130", label ("AddDiamond"));
		run ("click AddDiamond");
		// The doubled bonus (130 to 260) reaches the stored total at once, while TotalDiamond
		// still reads 130 until the two flying diamonds land 1.2 seconds later.
		Assert.Equal (260, diamonds);
		Assert.Equal (2, Object.FindObjectsOfType<FlyingDiamond> ().Length);
		Assert.False (shown ("AddDiamond").GetComponent<Button> ().interactable);
		Assert.Null (shown ("Shine"));
		Assert.Equal ("130", text ("TotalDiamond"));
		Host.Run (1.2f);
		Assert.Equal ("260", text ("TotalDiamond"));
		Host.Run (1f);
		Assert.Empty (Object.FindObjectsOfType<FlyingDiamond> ());
	}

	[Fact]
	public void TheAdControllersShowBannersAndVideosOnRequest () {
		AdmobControler admob = AdmobControler.getInstance ();
		admob.ShowBanner ();
		admob.HideBanner ();
		UnityAdsController.getInstance ().ShowAd ();
		Assert.Equal (new[] { 1, 1, 1, 1 }, new[] { said ("banner shown"), said ("banner hidden"), said (UNITY_VIDEO), said ("Ad Finished") });
	}

	[Fact]
	public void APopupAlwaysHasAnOkAndIgnoresEmptyOrMissingButtons () {
		bool called = false;
		Popup popup = Popup.showPopup ("Title", "Message");
		// An empty label and an index past the buttons are both ignored, leaving only the OK
		// button.
		popup.addCallback (1, "");
		popup.addCallback (3, "Four");
		Assert.Equal ("OK", label ("PopupButton1"));
		Assert.Null (shown ("PopupButton2"));
		Popup.showPopup ("Title", "Message", "Go", () => called = true);
		Host.Frame ();
		// Showing a second popup leaves a single Popup after one frame.
		Assert.Single (Object.FindObjectsOfType<Popup> ());
		run ("click Go");
		Assert.True (called);
		Assert.Null (find<Popup> ());
	}
}
