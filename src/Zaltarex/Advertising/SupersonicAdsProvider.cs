/*
 * Adapts the IronSource SDK to the game's static ad, banner, rewarded video and offer wall
 * provider interfaces through one lazily created shared instance. Init runs the SDK start once,
 * and RegisterEvents wires SDK callbacks either to private handlers, which update per-unit
 * availability flags, or straight to the static Ads callbacks. Show and load calls go to
 * IronSource.Agent, and readiness comes back asynchronously through those events. Failures are
 * sent as BI events and may mark the connection as lost. A rewarded video show failure arms a
 * reinit that OnApplicationPause runs after a long pause.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Zaltarex.Collections;
using Zaltarex.Reporting;
using Zaltarex.Utils;

namespace Zaltarex.Advertising
{
	public class SupersonicAdsProvider : IStaticAdsProvider, IBannerAdsProvider, IRewardedVideoAdsProvider, IOfferWallProvider
	{
		/// <summary>
		/// Creates the single shared provider on first access; the static helpers below also reach
		/// instance state through it.
		/// </summary>
		public static SupersonicAdsProvider Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new SupersonicAdsProvider();
				}

				return _instance;
			}
		}

		public bool ClickClosesStaticAd { get { return false; } }

		public void Init()
		{
			// Only the first call does anything; later calls return without touching the SDK.
			if (initialized)
			{
				return;
			}

			initialized = true;

			IronSource.Agent.setUserId(GameState.Instance.UserId);
			IronSource.Agent.setConsent(false);
			IronSourceConfig.Instance.setClientSideCallbacks(true);

			// Chooses which ad units the SDK starts. The admobbanner test id gets only the offer
			// wall. A ShopEngagement of 10 or more leaves out interstitials, so 10 gets three
			// units while 9 gets all four.
			if (GameState.Instance.TestId == "admobbanner")
			{
				IronSource.Agent.init("YOUR_IRONSOURCE_APP_KEY", IronSourceAdUnits.OFFERWALL);
			}
			else if (GameState.Instance.ShopEngagement >= 10)
			{
				IronSource.Agent.init("YOUR_IRONSOURCE_APP_KEY", IronSourceAdUnits.REWARDED_VIDEO, IronSourceAdUnits.OFFERWALL, IronSourceAdUnits.BANNER);
			}
			else
			{
				IronSource.Agent.init("YOUR_IRONSOURCE_APP_KEY", IronSourceAdUnits.REWARDED_VIDEO, IronSourceAdUnits.OFFERWALL, IronSourceAdUnits.BANNER, IronSourceAdUnits.INTERSTITIAL);
			}
		}

		public void RegisterEvents()
		{
			// The flag keeps handlers from being added twice, which would make each callback run
			// twice.
			if (registered)
			{
				return;
			}

			IronSourceEvents.onInterstitialAdReadyEvent += OnInterstitialReady;
			IronSourceEvents.onInterstitialAdLoadFailedEvent += OnInterstitialLoadFailed;
			IronSourceEvents.onInterstitialAdShowSucceededEvent += Ads.OnStaticAdShown;
			IronSourceEvents.onInterstitialAdShowFailedEvent += OnInterstitialShowFail;
			IronSourceEvents.onInterstitialAdClickedEvent += Ads.OnStaticAdClicked;
			IronSourceEvents.onInterstitialAdOpenedEvent += OnInterstitialAdOpened;
			IronSourceEvents.onInterstitialAdClosedEvent += Ads.OnStaticAdClosed;

			IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += OnRewardedVideoAvailabilityChanged;
			IronSourceEvents.onRewardedVideoAdShowFailedEvent += OnRewardedVideoShowFailed;
			IronSourceEvents.onRewardedVideoAdOpenedEvent += OnRewardedVideoStarted;
			IronSourceEvents.onRewardedVideoAdClosedEvent += OnRewardedVideoEnded;
			IronSourceEvents.onRewardedVideoAdRewardedEvent += OnRewardedVideoFinished;

			IronSourceEvents.onOfferwallAvailableEvent += OnOfferWallAvailable;
			IronSourceEvents.onOfferwallOpenedEvent += Ads.OnOfferWallShown;
			IronSourceEvents.onOfferwallShowFailedEvent += OnOfferWallShowFailed;
			IronSourceEvents.onOfferwallClosedEvent += Ads.OnOfferWallClosed;
			IronSourceEvents.onOfferwallAdCreditedEvent += OnOfferWallAdCredited;
			IronSourceEvents.onGetOfferwallCreditsFailedEvent += OnGetOfferWallCreditsFailed;

			IronSourceEvents.onBannerAdLoadedEvent += Ads.OnBannerLoaded;
			IronSourceEvents.onBannerAdLoadFailedEvent += OnBannerLoadFailed;
			IronSourceEvents.onBannerAdClickedEvent += Ads.OnBannerClicked;
			IronSourceEvents.onBannerAdScreenPresentedEvent += OnBannerScreenPresented;
			IronSourceEvents.onBannerAdScreenDismissedEvent += OnBannerScreenDismissed;
			IronSourceEvents.onBannerAdLeftApplicationEvent += Ads.OnBannerLeftApplication;

			registered = true;
		}

		/// <summary>
		/// Removes every handler that RegisterEvents adds and clears the flag, so they can be added
		/// again.
		/// </summary>
		public void UnregisterEvents()
		{
			IronSourceEvents.onInterstitialAdReadyEvent -= OnInterstitialReady;
			IronSourceEvents.onInterstitialAdLoadFailedEvent -= OnInterstitialLoadFailed;
			IronSourceEvents.onInterstitialAdShowSucceededEvent -= Ads.OnStaticAdShown;
			IronSourceEvents.onInterstitialAdShowFailedEvent -= OnInterstitialShowFail;
			IronSourceEvents.onInterstitialAdClickedEvent -= Ads.OnStaticAdClicked;
			IronSourceEvents.onInterstitialAdOpenedEvent -= OnInterstitialAdOpened;
			IronSourceEvents.onInterstitialAdClosedEvent -= Ads.OnStaticAdClosed;

			IronSourceEvents.onRewardedVideoAvailabilityChangedEvent -= OnRewardedVideoAvailabilityChanged;
			IronSourceEvents.onRewardedVideoAdShowFailedEvent -= OnRewardedVideoShowFailed;
			IronSourceEvents.onRewardedVideoAdOpenedEvent -= OnRewardedVideoStarted;
			IronSourceEvents.onRewardedVideoAdClosedEvent -= OnRewardedVideoEnded;
			IronSourceEvents.onRewardedVideoAdRewardedEvent -= OnRewardedVideoFinished;

			IronSourceEvents.onOfferwallAvailableEvent -= OnOfferWallAvailable;
			IronSourceEvents.onOfferwallOpenedEvent -= Ads.OnOfferWallShown;
			IronSourceEvents.onOfferwallShowFailedEvent -= OnOfferWallShowFailed;
			IronSourceEvents.onOfferwallClosedEvent -= Ads.OnOfferWallClosed;
			IronSourceEvents.onOfferwallAdCreditedEvent -= OnOfferWallAdCredited;
			IronSourceEvents.onGetOfferwallCreditsFailedEvent -= OnGetOfferWallCreditsFailed;

			IronSourceEvents.onBannerAdLoadedEvent -= Ads.OnBannerLoaded;
			IronSourceEvents.onBannerAdLoadFailedEvent -= OnBannerLoadFailed;
			IronSourceEvents.onBannerAdClickedEvent -= Ads.OnBannerClicked;
			IronSourceEvents.onBannerAdScreenPresentedEvent -= OnBannerScreenPresented;
			IronSourceEvents.onBannerAdScreenDismissedEvent -= OnBannerScreenDismissed;
			IronSourceEvents.onBannerAdLeftApplicationEvent -= Ads.OnBannerLeftApplication;

			registered = false;
		}

		public void OnApplicationPause(bool isPaused)
		{
			IronSource.Agent.onApplicationPause(isPaused);

			// A pause records the real time since startup. A resume with no recorded pause
			// (pauseTime 0) skips the check.
			if (isPaused)
			{
				pauseTime = Time.realtimeSinceStartup;
			}
			else if (pauseTime > 0)
			{
				var timeJustPaused = Time.realtimeSinceStartup - pauseTime;
				// Cleared so that a repeated resume cannot measure from the same pause again.
				pauseTime = 0;
				// Reinit needs a rewarded video show failure since the last reinit, plus a
				// pause longer than 3600 s. For example, a pause at 100 s and a resume at 4000 s
				// gives 3900 s, so reinit runs.
				if (shouldReInit && timeJustPaused > MINIMIZED_TIME_TO_REINIT)
				{
					// The flag is cleared first, so one failure triggers at most one reinit.
					// initAttempt counts reinits and is sent as size in init events. Banners are
					// not reinitialized here.
					shouldReInit = false;
					++initAttempt;
					Ads.ReInitStaticAdsProvider(this);
					Ads.ReInitRewardedVideoAdsProvider(this);
					Ads.ReInitOfferWallProvider(this);
				}
			}
		}

#region static
		public void InitStaticAds()
		{
			Ads.OnStaticAdInitSuccess(this);
		}

		public void LoadStaticAd(string placement)
		{
			// Skips the load when MathsUtils.Approximately, with tolerance 0.5, matches Time.time
			// to the last load time; for example, a load at 10.0 followed by a call at 10.2 is
			// skipped.
			if (MathsUtils.Approximately(lastStaticAdLoadTime, Time.time, 0.5f))
			{
				return;
			}

			lastStaticAdLoadTime = Time.time;
			IronSource.Agent.loadInterstitial();
		}

		public bool CanShowStaticAd(string placement)
		{
			// Set by the ready event and cleared by a show or a load failure, so each loaded
			// interstitial is reported showable until it is shown.
			return canShowStaticAd;
		}

		public void ShowStaticAd(string placement)
		{
			IronSource.Agent.showInterstitial(placement.ToString());
			canShowStaticAd = false;
		}

		private void OnInterstitialReady()
		{
			canShowStaticAd = true;
		}

		void OnInterstitialLoadFailed(IronSourceError error)
		{
			canShowStaticAd = false;
			SendErrorEvent("StaticAdLoad", error.ToString());
			ProcessIronSourceError(error);
		}

		static void OnInterstitialShowFail(IronSourceError error)
		{
			// A failed show still reports the ad closed to Ads, so the same close path runs as
			// after a normal close.
			SendErrorEvent("StaticAdShow", error.ToString());
			Ads.OnStaticAdClosed();
			ProcessIronSourceError(error);
		}

		static void OnInterstitialAdOpened()
		{
		}
#endregion
#region banner

		public void InitBannerAds()
		{
			// Reports success at once without an SDK call.
			Ads.OnBannerInitSuccess(this);
		}
		public bool CanShowBanner(string placement)
		{
			// Banners are never refused here; load failures come back through OnBannerLoadFailed.
			return true;
		}

		public void ShowBanner(string placement, bool atTopOfScreen)
		{
			// The result arrives later through onBannerAdLoadedEvent or OnBannerLoadFailed.
			IronSource.Agent.loadBanner(IronSourceBannerSize.BANNER, atTopOfScreen ? IronSourceBannerPosition.TOP : IronSourceBannerPosition.BOTTOM, placement);
		}

		public void HideBanner()
		{
			// Hides without destroying, so RestoreHiddenBanner can show the same banner again;
			// DestroyBanner removes it.
			IronSource.Agent.hideBanner();
		}

		public void RestoreHiddenBanner()
		{
			IronSource.Agent.displayBanner();
		}

		public void DestroyBanner()
		{
			IronSource.Agent.destroyBanner();
		}

		static void OnBannerLoadFailed(IronSourceError error)
		{
			// The handler reports the error and updates the connection flag before telling Ads, so
			// Ads sees the connection state already changed.
			SendErrorEvent("BannerLoad", error.ToString());
			ProcessIronSourceError(error);
			Ads.OnBannerLoadFailed();
		}

		static void OnBannerScreenPresented()
		{
		}

		static void OnBannerScreenDismissed()
		{
		}
#endregion
#region rewarded videos
		public void InitRewardedVideo()
		{
			Ads.OnRewardedVideoInitSuccess(this);
		}

		public bool CanShowRewardedVideo(string placement)
		{
			// A capped placement is refused even while a video is available. Otherwise the answer
			// is the availability the SDK last reported.
			if (IronSource.Agent.isRewardedVideoPlacementCapped(placement))
			{
				return false;
			}

			return canShowRewardedVideo;
		}

		public void ShowRewardedVideo(string placement)
		{
			IronSource.Agent.showRewardedVideo(placement);
		}

		void OnRewardedVideoAvailabilityChanged(bool isAvailable)
		{
			canShowRewardedVideo = isAvailable;
			Ads.OnRewardedVideoAvailabilityChanged();
		}

		void OnRewardedVideoShowFailed(IronSourceError error)
		{
			// Clearing availability blocks further shows until the SDK reports availability again,
			// and shouldReInit arms the reinit in OnApplicationPause. The error is sent as
			// ERRORRewardedInit, carrying initAttempt.
			canShowRewardedVideo = false;
			shouldReInit = true;
			SendInitErrorEvent("Rewarded", error.ToString());
			ProcessIronSourceError(error);
		}

		static void OnRewardedVideoFinished(IronSourcePlacement placement)
		{
			// Only the SDK's rewarded event reaches Ads.OnRewardedVideoFinished; the placement
			// argument is not used.
			Ads.OnRewardedVideoFinished();
		}

		static void OnRewardedVideoStarted()
		{
			// Opening a video reports it to Ads as both started and shown.
			Ads.OnRewardedVideoStarted();
			Ads.OnRewardedVideoShown();
		}

		static void OnRewardedVideoEnded()
		{
			// Every close reports both ended and skipped, whether or not the rewarded event
			// arrived.
			Ads.OnRewardedVideoEnded();
			Ads.OnRewardedVideoSkipped();
		}
#endregion
#region offerwall

		public void InitOfferWall()
		{
			// As with the other units, success is reported at once.
			Ads.OnOfferWallInitSuccess();
		}

		public bool CanShowOfferWall()
		{
			return canShowOfferWall;
		}

		public void ShowOfferWall(string placement = null)
		{
			// A null or empty placement uses the SDK's default offer wall; a credit request
			// follows either way.
			if (string.IsNullOrEmpty(placement))
			{
				IronSource.Agent.showOfferwall();
			}
			else
			{
				IronSource.Agent.showOfferwall(placement);
			}

			IronSource.Agent.getOfferwallCredits();
		}

		private void OnOfferWallAvailable(bool isAvailable)
		{
			// Availability is stored as reported, and becoming available also requests credits.
			canShowOfferWall = isAvailable;
			if (isAvailable)
			{
				IronSource.Agent.getOfferwallCredits();
			}
		}

		static void OnOfferWallAdCredited(Dictionary<string, object> data)
		{
			// Data without a credits key is reported and dropped. An exception while reading or
			// crediting is reported instead of escaping the SDK callback.
			if (!data.ContainsKey("credits"))
			{
				SendErrorEvent("OfferWallCredited", "No 'credits' field");
				return;
			}

			try
			{
				Ads.OnOfferWallCredited(data.GetIntFromJson("credits", 0));
			}
			catch (Exception e)
			{
				SendErrorEvent("OfferWallCredited", e.ToString());
			}
		}

		void OnOfferWallShowFailed(IronSourceError error)
		{
			// Errors with code 510 whose description mentions visible are ignored, with no report
			// and no connection change.
			if (error.getCode() == 510 && error.getDescription().Contains("visible"))
			{
				return;
			}

			SendErrorEvent("OfferWallShow", error.ToString());
			ProcessIronSourceError(error);
		}

		void OnGetOfferWallCreditsFailed(IronSourceError error)
		{
			SendErrorEvent("GetOfferWallCredits", error.ToString());
			ProcessIronSourceError(error);
		}
#endregion
		private static void ProcessIronSourceError(IronSourceError error)
		{
			// Only code 520 has an effect, and it only ever sets the connection flag to false.
			if (error.getCode() == ERROR_NO_INTERNET_CONNECTION)
			{
				InternetConnectionChecker.IsConnected = false;
			}
		}

		static void SendEvent(string eventName, Dictionary<string, object> data)
		{
			// Every event is tagged with this provider's type before going to BI.
			data["type"] = "SupersonicAdsProvider";
			BI.Event(eventName, data);
		}

		static void SendErrorEvent(string suffix, string error)
		{
			var data = BI.GetDataObject();
			// The event name is ERROR plus the suffix, for example ERRORBannerLoad, and the error
			// text passes through Clamp(254) first.
			data["error"] = error.Clamp(254);
			SendEvent("ERROR" + suffix, data);
		}

		static void SendInitEvent(string adUnit)
		{
			var data = BI.GetDataObject();
			// Sends, for example, RewardedInit with size equal to the reinit count, which is 0
			// before any reinit.
			data["size"] = Instance.initAttempt;

			SendEvent(adUnit + "Init", data);
		}

		static void SendInitErrorEvent(string adUnit, string error)
		{
			var data = BI.GetDataObject();
			data["error"] = error.Clamp(254);
			data["size"] = Instance.initAttempt;

			SendEvent("ERROR" + adUnit + "Init", data);
		}

		public void DestroyStaticAd(string placement)
		{
		}

		public void LoadRewardedVideo()
		{
		}

		const int ERROR_NO_INTERNET_CONNECTION = 520;
		/// <summary>
		/// Seconds of real time a pause must exceed before a pending reinit runs.
		/// </summary>
		const float MINIMIZED_TIME_TO_REINIT = 3600.0f;

		static SupersonicAdsProvider _instance = null;

		bool canShowStaticAd;
		bool canShowRewardedVideo;
		bool canShowOfferWall;

		bool initialized;
		bool shouldReInit;
		int initAttempt = 0;
		/// <summary>
		/// Real time of the last pause; 0 means none is recorded.
		/// </summary>
		float pauseTime = 0;

		static bool registered;

		float lastStaticAdLoadTime = -1f;
	}
}
