/*
 * Drives ads through static state shared by every instance. OnGameAwake rebuilds the provider list
 * and starts each ad kind a provider supports. Providers answer through the static On* calls,
 * which record the serving provider, load the next ad and track what is on screen. Show calls need
 * that provider already recorded, so callers check the matching Can or Should method first. The
 * showing flags let the full static-ad check turn down a static ad while a video or another static
 * ad is up.
 */
using System;
using System.Collections.Generic;
using Zaltarex.Messages;

namespace Zaltarex.Advertising
{
	/// <summary>
	/// The game's ads: banners, static ads, rewarded videos and the offer wall. Each kind is
	/// served by the provider that last reported a successful init for it; the providers report
	/// back through the static On* calls. The game's subclass adds its own rules and rewards.
	/// </summary>
	public abstract class Ads : ZaltarexScriptableObject
	{
		/// <summary>
		/// ShowBanner sets Loading, OnBannerLoaded sets Shown, and a failed load or HideBanner sets
		/// Hidden.
		/// </summary>
		public enum BannerState
		{
			Hidden,
			Loading,
			Shown
		}

		/// <summary>
		/// Set in OnGameAwake. OnOfferWallCredited calls through it.
		/// </summary>
		public static Ads Instance { get; private set; }

		public static BannerState CurrentBannerState { get; private set; }

		public static event Action OnRewardedVideoFinishedEvent;
		public static event Action OnRewardedVideoSkippedEvent;
		public static event Action OnRewardedVideoAvailabilityChangedEvent;
		public static event Action OnOfferWallInitSuccessEvent;
		public static event Action OnOfferWallInitFailedEvent;

		/// <summary>
		/// Cleared at each awake, so a second awake does not register the same provider twice.
		/// </summary>
		static readonly List<IAdsProvider> providers = new List<IAdsProvider>();
		/// <summary>
		/// The static-ad, banner and video providers are recorded only by their init-success
		/// callbacks.
		/// </summary>
		static IStaticAdsProvider staticAdsProvider;
		static IBannerAdsProvider bannerAdsProvider;
		static IRewardedVideoAdsProvider rewardedVideoAdsProvider;
		static IOfferWallProvider offerWallProvider;

		/// <summary>
		/// Starts at GameOver. ShowStaticAd changes it, and a close reloads for it.
		/// </summary>
		static string staticAdPlacement = AdsConfig.Placement.GameOver.ToString();
		static bool showingStaticAd;
		static bool showingRewardedVideo;
		/// <summary>
		/// Cleared when a video starts and set when it finishes. The skip check reads it.
		/// </summary>
		static bool rewardedVideoFinished;
		static bool bannerAtTopOfScreen;

		public override void OnGameAwake()
		{
			base.OnGameAwake();
			Instance = this;

			providers.Clear();
			// SupersonicAdsProvider is the only provider added.
			providers.Add(SupersonicAdsProvider.Instance);
			foreach (var provider in providers)
			{
				provider.Init();
				provider.RegisterEvents();
				// The checks are independent, so one provider can serve several ad kinds.
				if (provider is IStaticAdsProvider)
				{
					((IStaticAdsProvider)provider).InitStaticAds();
				}
				if (provider is IBannerAdsProvider)
				{
					((IBannerAdsProvider)provider).InitBannerAds();
				}
				if (provider is IRewardedVideoAdsProvider)
				{
					((IRewardedVideoAdsProvider)provider).InitRewardedVideo();
				}
				if (provider is IOfferWallProvider)
				{
					// Unlike the other kinds, the offer wall provider is recorded here at init,
					// before any success is reported.
					ReInitOfferWallProvider((IOfferWallProvider)provider);
				}
			}
		}

		public override void OnApplicationPause(bool isPaused)
		{
			base.OnApplicationPause(isPaused);
			foreach (var provider in providers)
			{
				provider.OnApplicationPause(isPaused);
			}
		}

		/// <summary>What the game grants for offer wall credits.</summary>
		protected virtual void GrantReward(int amount)
		{
		}

		static void Raise(Action handlers)
		{
			// An event with no subscribers is null, so the call is skipped.
			if (handlers != null)
			{
				handlers();
			}
		}

#region static ads
		public static void OnStaticAdInitSuccess(IStaticAdsProvider provider)
		{
			staticAdsProvider = provider;
			// The first ad is loaded as soon as init succeeds, for the current placement.
			provider.LoadStaticAd(staticAdPlacement);
		}

		public static void ReInitStaticAdsProvider(IStaticAdsProvider provider)
		{
			provider.InitStaticAds();
		}

		/// <summary>A static ad that is not ready yet is loaded for a later ask.</summary>
		public static bool CanShowStaticAd(string placement)
		{
			if (staticAdsProvider == null)
			{
				return false;
			}
			if (staticAdsProvider.CanShowStaticAd(placement))
			{
				return true;
			}
			// A miss starts a load, so a later ask for the same placement may succeed.
			staticAdsProvider.LoadStaticAd(placement);
			return false;
		}

		/// <summary>The full check also needs no other ad on screen.</summary>
		public virtual bool ShouldShowStaticAd(string placement, bool onlyCheckAvailability = false)
		{
			// Availability-only checks ignore any ad already on screen.
			if (!onlyCheckAvailability && (showingStaticAd || showingRewardedVideo))
			{
				return false;
			}
			return CanShowStaticAd(placement);
		}

		public static void ShowStaticAd(string placement)
		{
			// Remembered so the ad loaded after this one closes is for the same placement.
			staticAdPlacement = placement;
			staticAdsProvider.ShowStaticAd(placement);
		}

		public static void OnStaticAdShown()
		{
			showingStaticAd = true;
		}

		public static void OnStaticAdClicked()
		{
		}

		public static void OnStaticAdClosed()
		{
			showingStaticAd = false;
			// Loads the next ad for the last placement shown.
			staticAdsProvider.LoadStaticAd(staticAdPlacement);
		}
#endregion
#region banner
		public static void OnBannerInitSuccess(IBannerAdsProvider provider)
		{
			bannerAdsProvider = provider;
		}

		public virtual bool ShouldShowBanner(string placement)
		{
			return bannerAdsProvider != null && bannerAdsProvider.CanShowBanner(placement);
		}

		public static void ShowBanner(string placement, bool atTopOfScreen)
		{
			bannerAtTopOfScreen = atTopOfScreen;
			// Stays Loading until the provider reports the banner loaded or failed.
			CurrentBannerState = BannerState.Loading;
			bannerAdsProvider.ShowBanner(placement, atTopOfScreen);
		}

		public static void HideBanner()
		{
			// An already hidden banner is left alone, so no second hidden message is sent.
			if (CurrentBannerState == BannerState.Hidden)
			{
				return;
			}
			CurrentBannerState = BannerState.Hidden;
			bannerAdsProvider.HideBanner();
			GlobalMessagesHub.Instance.Dispatch(BannerHiddenMessage.instance);
		}

		public static void OnBannerLoaded()
		{
			CurrentBannerState = BannerState.Shown;
			// The message carries whether the banner is at the top and its computed height.
			GlobalMessagesHub.Instance.Dispatch(new BannerShownMessage(bannerAtTopOfScreen, UI.BannerView.CalculateBannerHeight()));
		}

		public static void OnBannerLoadFailed()
		{
			CurrentBannerState = BannerState.Hidden;
		}

		public static void OnBannerClicked()
		{
		}

		public static void OnBannerLeftApplication()
		{
		}
#endregion
#region rewarded videos
		public static void OnRewardedVideoInitSuccess(IRewardedVideoAdsProvider provider)
		{
			rewardedVideoAdsProvider = provider;
			// As with static ads, the first video is loaded right after init.
			provider.LoadRewardedVideo();
		}

		public static void ReInitRewardedVideoAdsProvider(IRewardedVideoAdsProvider provider)
		{
			provider.InitRewardedVideo();
		}

		public static bool CanShowRewardedVideo(string placement)
		{
			return rewardedVideoAdsProvider != null && rewardedVideoAdsProvider.CanShowRewardedVideo(placement);
		}

		public virtual bool ShouldShowRewardedVideo(string placement)
		{
			return CanShowRewardedVideo(placement);
		}

		public static void ShowRewardedVideo(string placement)
		{
			rewardedVideoAdsProvider.ShowRewardedVideo(placement);
		}

		public static void OnRewardedVideoAvailabilityChanged()
		{
			Raise(OnRewardedVideoAvailabilityChangedEvent);
		}

		public static void OnRewardedVideoStarted()
		{
			showingRewardedVideo = true;
			// Each new video clears the reward flag, so an earlier finish cannot suppress this
			// video's skip.
			rewardedVideoFinished = false;
		}

		public static void OnRewardedVideoShown()
		{
		}

		/// <summary>The player watched to the end and earned the reward.</summary>
		public static void OnRewardedVideoFinished()
		{
			rewardedVideoFinished = true;
			Raise(OnRewardedVideoFinishedEvent);
		}

		public static void OnRewardedVideoEnded()
		{
			// Ending clears only the showing flag. Static ads are allowed again from this point.
			showingRewardedVideo = false;
		}

		/// <summary>Told at every close; only a video closed before its reward was skipped.</summary>
		public static void OnRewardedVideoSkipped()
		{
			if (!rewardedVideoFinished)
			{
				Raise(OnRewardedVideoSkippedEvent);
			}
		}
#endregion
#region offer wall
		public static void ReInitOfferWallProvider(IOfferWallProvider provider)
		{
			offerWallProvider = provider;
			provider.InitOfferWall();
		}

		public static void OnOfferWallInitSuccess()
		{
			Raise(OnOfferWallInitSuccessEvent);
		}

		public static bool CanShowOfferWall()
		{
			return offerWallProvider != null && offerWallProvider.CanShowOfferWall();
		}

		public static void ShowOfferWall(string placement = null)
		{
			offerWallProvider.ShowOfferWall(placement);
		}

		public static void OnOfferWallShown()
		{
		}

		public static void OnOfferWallClosed()
		{
		}

		public static void OnOfferWallCredited(int credits)
		{
			// Needs OnGameAwake to have run. The game's subclass decides the reward through
			// GrantReward.
			Instance.GrantReward(credits);
		}
#endregion
	}
}
