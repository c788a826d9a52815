// The start's Facebook, notifications permission and daily reward: their assets and game-scene objects, with the fewest designer values.
using Product;
using System.Linq;
using UnityEngine;
using Zaltarex;
using Zaltarex.Engagement;
using Zaltarex.Social;

static class Social
{
	public static ZaltarexScriptableObject[] Assets()
	{
		var facebook = ScriptableObject.CreateInstance<FacebookController>();
		facebook.permissions = new[] { "public_profile" };
		var permission = ScriptableObject.CreateInstance<NotificationsPermissionController>();
		PlayerLoop.SetField(permission, "unallowedPopups", new string[0]);
		PlayerLoop.SetField(permission, "notificationsRequestsSettings", new System.Collections.Generic.List<NotificationsPermissionController.NotificationsRequestSettings>());
		return new ZaltarexScriptableObject[] { facebook, permission };
	}

	/// <summary>The daily reward calendar: a week of coins, growing after the last configured day.</summary>
	public static void BuildGameScene()
	{
		var calendar = new GameObject("DailyReward");
		calendar.SetActive(false);
		var daily = calendar.AddComponent<GameDailyChallenge>();
		daily._daysInCycle = 7;
		daily.dailyCoinValue = new[] { 50, 75, 100, 125, 150, 200, 300 }.Select(c => new DailyChallenge.CoinReward { coinValue = c }).ToArray();
		daily.defaultCoinConfig = new DailyChallenge.DefaultCoinConfig { initialAddition = 50, increment = 25 };
		daily.miniRewards = daily.grandRewards = new DailyChallenge.ItemReward[0];
		daily.miniRewardDays = new int[0];
		calendar.SetActive(true);
	}
}
