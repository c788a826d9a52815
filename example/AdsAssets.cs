// The ads and the continue as the editor would hold them: the game's ads asset, the continue model and controller, and the
// rewarded-video controller with the requests it serves (the start and the tests both build them from here).
using Product;
using Product.Advertising;
using UnityEngine;
using Zaltarex;
using Zaltarex.Advertising;
using Zaltarex.InAppPurchase;

public class AdsAssets
{
	public readonly IAPModel NoAds = Asset<IAPModel>("iapId", "noads");
	public readonly ContinueModel Continue = Asset<ContinueModel>("minStageToShowContinue", 1, "timerDurationInSeconds", 10, "freeContinueNoAdsIAPModel", Asset<IAPModel>("iapId", "freecontinue"));
	public readonly GameAds GameAds;
	public readonly RewardedVideoController RewardedVideos;

	/// <summary>The rewarded-video requests served: the continue's and any others given.</summary>
	public AdsAssets(params ScriptableObject[] requests)
	{
		GameAds = Asset<GameAds>("continueModel", Continue, "noAdsIAPModel", NoAds);
		var all = new Object[requests.Length + 1];
		all[0] = ScriptableObject.CreateInstance<ContinueRewardedVideoMessageGenerator>();
		requests.CopyTo(all, 1);
		RewardedVideos = Asset<RewardedVideoController>("rewardedVideoMessages", all);
	}

	public ZaltarexScriptableObject[] Assets()
	{
		return new ZaltarexScriptableObject[] { GameAds, RewardedVideos, Asset<ContinueController>("continueModel", Continue) };
	}

	static T Asset<T>(params object[] fields) where T : ScriptableObject
	{
		var asset = ScriptableObject.CreateInstance<T>();
		for (var i = 0; i < fields.Length; i += 2) PlayerLoop.SetField(asset, (string)fields[i], fields[i + 1]);
		return asset;
	}
}
