/*
 * Gates the game's ads on ownership of a no-ads purchase, on whether a continue was used, and on
 * how many games have been played, before deferring to the base ads checks. OnGameAwake registers
 * the no-ads purchase, rebroadcasts rewarded-video results as hub messages, and subscribes to
 * banner, static-ad and game-over messages. OnMessage routes each message to a show call, and each
 * show call first passes through the overridden ShouldShow checks. IsNoAdsOwned also keeps
 * GameState's flag in step with the store.
 */
using System;
using Zaltarex;
using Zaltarex.Advertising;
using UnityEngine;
using Zaltarex.Config;
using Zaltarex.InAppPurchase;
using Zaltarex.Messages;
using IAP = Zaltarex.InAppPurchase.IAP;

namespace Product.Advertising
{
	[CreateAssetMenu(menuName = "Hopeless/Setup/Ads")]
	public partial class GameAds : Zaltarex.Advertising.Ads, IMessageHandler
	{
		/// <summary>
		/// Read by ShouldShowStaticAd: once ContinueUsed is true, static ads are refused.
		/// </summary>
		[SerializeField] private ContinueModel continueModel;
		[SerializeField] private IAPModel noAdsIAPModel;

		/// <summary>
		/// Minimum GameState.Games before static ads may show; with 3, none show until three games
		/// have been counted.
		/// </summary>
		[SerializeField] private int gamesBeforeShowingStaticAds = GAMES_TO_START_STATIC_ADS;

		public ConfigurableFloat removeAdsPopupChance;

		/// <summary>
		/// Hides the base Instance so callers get this subclass; it is null if the registered ads
		/// object is another type.
		/// </summary>
		public static new GameAds Instance => Zaltarex.Advertising.Ads.Instance as GameAds;
		
		public override void OnGameAwake()
		{
			base.OnGameAwake();
			IAP.RegisterIAP(noAdsIAPModel);

			// Rewarded-video outcomes leave this class only as hub messages: success on finish,
			// failure on skip.
			OnRewardedVideoFinishedEvent += () => 
			{
				GlobalMessagesHub.Instance.Dispatch(RewardedVideoSuccessfulMessage.instance);
			};
			
			OnRewardedVideoSkippedEvent += () =>
			{
				GlobalMessagesHub.Instance.Dispatch(RewardedVideoFailedMessage.instance);
			};

			GlobalMessagesHub.Instance.Subscribe<RequestShowBannerMessage>(this);
			GlobalMessagesHub.Instance.Subscribe<RequestShowStaticAdMessage>(this);
			GlobalMessagesHub.Instance.Subscribe<GameOverMessage>(this);
		}

		/// <summary>
		/// Branches on the runtime type of message rather than on T, so a message passed through a
		/// base-typed variable still matches its branch.
		/// </summary>
		public void OnMessage<T>(T message) where T : class
		{
			Type type = message.GetType();
			if (type == typeof(RequestShowBannerMessage))
			{
				RequestShowBannerMessage bannerMessage = message as RequestShowBannerMessage;
				if (ShouldShowBanner(bannerMessage.placement))
				{
					Zaltarex.Advertising.Ads.ShowBanner(bannerMessage.placement, bannerMessage.atTopOfScreen);	
				}
			}
			else if (type == typeof(RequestShowStaticAdMessage))
			{
				RequestShowStaticAdMessage placementMessage = message as RequestShowStaticAdMessage;
				string placementType = placementMessage.Placement;
				if (ShouldShowStaticAd(placementType, true))
				{
					Zaltarex.Advertising.Ads.ShowStaticAd(placementType);
				}
			}
			else if (type == typeof(GameOverMessage))
			{
				OnGameOver();
			}
		}

		private void OnGameOver()
		{
			// Game over uses the GameOver placement and passes false for onlyCheckAvailability,
			// whereas explicit requests pass true.
			string placementString = AdsConfig.Placement.GameOver.ToString();
			
			if (ShouldShowStaticAd(placementString, false))
			{
				Zaltarex.Advertising.Ads.ShowStaticAd(placementString);
			}
		}

		public override bool ShouldShowBanner(string placement)
		{
			if (IsNoAdsOwned())
			{
				return false;
			}

			return base.ShouldShowBanner(placement);
		}
		
		public override bool ShouldShowStaticAd(string placement, bool onlyCheckAvailability = false)
		{
			if (IsNoAdsOwned())
			{
				return false;
			}

			return !continueModel.ContinueUsed && GameState.Games >= gamesBeforeShowingStaticAds && base.ShouldShowStaticAd(placement, onlyCheckAvailability);
		}

		/// <summary>
		/// When the store connection is up, the live ownership is written into GameState, so that
		/// stored flag answers later calls made while the connection is not initialized.
		/// </summary>
		public bool IsNoAdsOwned()
		{
			if (IAP.IsConnectionInitialized)
			{
				var owned = noAdsIAPModel.IsOwned();
				
				GameState.Instance.IsNoAdsOwned = owned;
				
				return owned;
			}
			else
			{
				return GameState.Instance.IsNoAdsOwned;
			}
		}
	}
}
