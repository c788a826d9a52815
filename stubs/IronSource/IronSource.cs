// Stand-in for the IronSource ads SDK (Unity plugin 6.x): it initialises, loads and "shows" ads by raising the SDK's events on the following frames; it plays nothing.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class IronSourceAdUnits
{
	public static string REWARDED_VIDEO { get { return "rewardedvideo"; } }
	public static string INTERSTITIAL { get { return "interstitial"; } }
	public static string OFFERWALL { get { return "offerwall"; } }
	public static string BANNER { get { return "banner"; } }
}

public class IronSourceConfig
{
	static readonly IronSourceConfig instance = new IronSourceConfig();
	public static IronSourceConfig Instance { get { return instance; } }

	/// <summary>
	/// Ignored here; in the SDK it turns on client-side rewarded callbacks.
	/// </summary>
	public void setClientSideCallbacks(bool status) {}
}

public class IronSourceBannerSize
{
	public static readonly IronSourceBannerSize BANNER = new IronSourceBannerSize("BANNER");

	readonly string description;
	IronSourceBannerSize(string description) { this.description = description; }
	public string Description { get { return description; } }
}

public enum IronSourceBannerPosition { TOP = 1, BOTTOM = 2 }

public class IronSourceError
{
	readonly int code;
	readonly string description;

	public IronSourceError(int errorCode, string errorDescription)
	{
		code = errorCode;
		description = errorDescription;
	}

	public int getCode() { return code; }
	public string getDescription() { return description; }
	public override string ToString() { return code + " : " + description; }
}

public class IronSourcePlacement
{
	readonly string placementName;
	public IronSourcePlacement(string placementName) { this.placementName = placementName; }
	public string getPlacementName() { return placementName; }
	public override string ToString() { return placementName; }
}

public static class IronSourceEvents
{
	public static event Action onInterstitialAdReadyEvent, onInterstitialAdShowSucceededEvent, onInterstitialAdClickedEvent,
		onInterstitialAdOpenedEvent, onInterstitialAdClosedEvent, onRewardedVideoAdOpenedEvent, onRewardedVideoAdClosedEvent,
		onOfferwallOpenedEvent, onOfferwallClosedEvent, onBannerAdLoadedEvent, onBannerAdClickedEvent,
		onBannerAdScreenPresentedEvent, onBannerAdScreenDismissedEvent, onBannerAdLeftApplicationEvent;
	public static event Action<IronSourceError> onInterstitialAdLoadFailedEvent, onInterstitialAdShowFailedEvent,
		onRewardedVideoAdShowFailedEvent, onOfferwallShowFailedEvent, onGetOfferwallCreditsFailedEvent, onBannerAdLoadFailedEvent;
	public static event Action<bool> onRewardedVideoAvailabilityChangedEvent, onOfferwallAvailableEvent;
	public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
	public static event Action<Dictionary<string, object>> onOfferwallAdCreditedEvent;

	internal static void InterstitialReady() { Raise(onInterstitialAdReadyEvent); }
	internal static void InterstitialLoadFailed(IronSourceError e) { Raise(onInterstitialAdLoadFailedEvent, e); }
	internal static void InterstitialShown() { Raise(onInterstitialAdOpenedEvent); Raise(onInterstitialAdShowSucceededEvent); }
	internal static void InterstitialShowFailed(IronSourceError e) { Raise(onInterstitialAdShowFailedEvent, e); }
	internal static void InterstitialClosed() { Raise(onInterstitialAdClosedEvent); }
	internal static void RewardedVideoAvailability(bool available) { Raise(onRewardedVideoAvailabilityChangedEvent, available); }
	internal static void RewardedVideoOpened() { Raise(onRewardedVideoAdOpenedEvent); }
	internal static void RewardedVideoRewarded(IronSourcePlacement p) { Raise(onRewardedVideoAdRewardedEvent, p); }
	internal static void RewardedVideoClosed() { Raise(onRewardedVideoAdClosedEvent); }
	internal static void RewardedVideoShowFailed(IronSourceError e) { Raise(onRewardedVideoAdShowFailedEvent, e); }
	internal static void OfferwallAvailable(bool available) { Raise(onOfferwallAvailableEvent, available); }
	internal static void OfferwallOpened() { Raise(onOfferwallOpenedEvent); }
	internal static void OfferwallClosed() { Raise(onOfferwallClosedEvent); }
	internal static void OfferwallShowFailed(IronSourceError e) { Raise(onOfferwallShowFailedEvent, e); }
	internal static void OfferwallCredited(Dictionary<string, object> data) { Raise(onOfferwallAdCreditedEvent, data); }
	internal static void BannerLoaded() { Raise(onBannerAdLoadedEvent); }
	internal static void BannerLoadFailed(IronSourceError e) { Raise(onBannerAdLoadFailedEvent, e); }

	static void Raise(Action a) { if (a != null) a(); }
	static void Raise<T>(Action<T> a, T value) { if (a != null) a(value); }
}

/// <summary>The SDK's agent. The members in the host's part at the end are for the host and tests:
/// what was asked of the SDK, and how the next ad request goes.</summary>
public class IronSource
{
	static IronSource agent = new IronSource();
	public static IronSource Agent { get { return agent; } }

	public void init(string appKey, params string[] adUnits)
	{
		AppKey = appKey;
		AdUnits.AddRange(adUnits);
		// No ad is fetched: rewarded video and offerwall, when named in adUnits, just report
		// available on the next frame, where the SDK reports once an ad has loaded.
		if (Initialized(IronSourceAdUnits.REWARDED_VIDEO)) Later(() => IronSourceEvents.RewardedVideoAvailability(true));
		if (Initialized(IronSourceAdUnits.OFFERWALL)) Later(() => IronSourceEvents.OfferwallAvailable(true));
	}

	public void setUserId(string id) { UserId = id; }
	public void setConsent(bool consent) {}
	public void onApplicationPause(bool paused) { Paused = paused; }

	public void loadInterstitial()
	{
		var error = TakeFailure(IronSourceAdUnits.INTERSTITIAL);
		if (error != null) Later(() => IronSourceEvents.InterstitialLoadFailed(error));
		else Later(IronSourceEvents.InterstitialReady);
	}

	public void showInterstitial(string placementName)
	{
		// Unlike the SDK, which fails the show when no interstitial is loaded, this always opens
		// and closes one, and FailNext on interstitial only touches loadInterstitial.
		InterstitialsShown.Add(placementName);
		Later(IronSourceEvents.InterstitialShown, IronSourceEvents.InterstitialClosed);
	}

	public void loadBanner(IronSourceBannerSize size, IronSourceBannerPosition position, string placementName)
	{
		var error = TakeFailure(IronSourceAdUnits.BANNER);
		if (error != null)
		{
			Later(() => IronSourceEvents.BannerLoadFailed(error));
			return;
		}
		BannerShown = true;
		BannerPosition = position;
		Later(IronSourceEvents.BannerLoaded);
	}

	public void hideBanner() { BannerShown = false; }
	public void displayBanner() { BannerShown = true; }
	public void destroyBanner() { BannerShown = false; }

	/// <summary>
	/// Never capped, whatever the placement's caps.
	/// </summary>
	public bool isRewardedVideoPlacementCapped(string placementName) { return false; }

	public void showRewardedVideo(string placementName)
	{
		var error = TakeFailure(IronSourceAdUnits.REWARDED_VIDEO);
		if (error != null)
		{
			Later(() => IronSourceEvents.RewardedVideoShowFailed(error));
			return;
		}
		RewardedVideosShown.Add(placementName);
		// Nothing plays: opened, rewarded and closed follow on three frames; with WatchVideosToEnd
		// false the rewarded step is left out, so no reward comes.
		if (WatchVideosToEnd)
		{
			Later(IronSourceEvents.RewardedVideoOpened, () => IronSourceEvents.RewardedVideoRewarded(new IronSourcePlacement(placementName)), IronSourceEvents.RewardedVideoClosed);
		}
		else
		{
			Later(IronSourceEvents.RewardedVideoOpened, IronSourceEvents.RewardedVideoClosed);
		}
	}

	public void showOfferwall() { showOfferwall("DefaultOfferWall"); }

	public void showOfferwall(string placementName)
	{
		var error = TakeFailure(IronSourceAdUnits.OFFERWALL);
		if (error != null)
		{
			Later(() => IronSourceEvents.OfferwallShowFailed(error));
			return;
		}
		OfferwallsShown.Add(placementName);
		Later(IronSourceEvents.OfferwallOpened, IronSourceEvents.OfferwallClosed);
	}

	public void getOfferwallCredits()
	{
		// With no credits set, no event is raised at all; otherwise all of them are handed over at
		// once and OfferwallCredits goes back to 0.
		if (OfferwallCredits == 0) return;
		var data = new Dictionary<string, object> { { "credits", OfferwallCredits }, { "totalCredits", OfferwallCredits }, { "totalCreditsFlag", false } };
		OfferwallCredits = 0;
		Later(() => IronSourceEvents.OfferwallCredited(data));
	}

	// The host's part.

	public string AppKey { get; private set; }
	public string UserId { get; private set; }
	public bool Paused { get; private set; }
	public readonly List<string> AdUnits = new List<string>();
	public bool BannerShown { get; private set; }
	public IronSourceBannerPosition BannerPosition { get; private set; }
	public readonly List<string> InterstitialsShown = new List<string>();
	public readonly List<string> RewardedVideosShown = new List<string>();
	public readonly List<string> OfferwallsShown = new List<string>();

	/// <summary>False: the player closes the next videos before their end, so no reward.</summary>
	public bool WatchVideosToEnd = true;
	/// <summary>Credits the player earned on the offer wall, handed over by the next getOfferwallCredits.</summary>
	public int OfferwallCredits;

	readonly Dictionary<string, IronSourceError> failures = new Dictionary<string, IronSourceError>();

	/// <summary>The next load or show of the ad unit fails with this error.</summary>
	public void FailNext(string adUnit, IronSourceError error) { failures[adUnit] = error; }

	/// <summary>A new SDK, for a fresh start; the game's event handlers stay subscribed.</summary>
	public static void Reset() { agent = new IronSource(); }

	bool Initialized(string adUnit) { return AdUnits.Contains(adUnit); }

	IronSourceError TakeFailure(string adUnit)
	{
		IronSourceError error;
		// A unit not named in init always fails, before looking at any FailNext error, which then
		// stays for a later call.
		if (!Initialized(adUnit)) return new IronSourceError(508, adUnit + " is not initialised");
		if (failures.TryGetValue(adUnit, out error)) failures.Remove(adUnit);
		return error;
	}

	/// <summary>Raises each step on its own frame, the first on the next one.</summary>
	static void Later(params Action[] steps)
	{
		if (steps.Length == 0) return;
		PlayerLoop.Schedule(Time.time, () =>
		{
			steps[0]();
			var rest = new Action[steps.Length - 1];
			Array.Copy(steps, 1, rest, 0, rest.Length);
			Later(rest);
		});
	}
}
