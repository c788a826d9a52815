using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Zaltarex;
using Zaltarex.Advertising;

namespace Game.Tests
{
	public class AdsTests
	{
		public AdsTests() { World.Fresh(); }

		[Fact]
		public void Provider_starts_the_units_of_the_test_group_and_the_players_engagement()
		{
			GameStateManager.Load();
			GameState.Instance.TestId = "admobbanner";
			new SupersonicAdsProvider().Init();
			Assert.Equal(new[] { IronSourceAdUnits.OFFERWALL }, IronSource.Agent.AdUnits);

			IronSource.Reset();
			GameState.Instance.TestId = null;
			GameState.Instance.ShopEngagement = GameState.ShopEngagementType.Buyer;
			new SupersonicAdsProvider().Init();
			Assert.DoesNotContain(IronSourceAdUnits.INTERSTITIAL, IronSource.Agent.AdUnits);
			Assert.Contains(IronSourceAdUnits.REWARDED_VIDEO, IronSource.Agent.AdUnits);
		}

		[Fact]
		public void Provider_error_520_marks_the_connection_offline()
		{
			GameStateManager.Load();
			var provider = new SupersonicAdsProvider();
			provider.Init();
			provider.RegisterEvents();
			InternetConnectionChecker.IsConnected = true;
			IronSource.Agent.FailNext(IronSourceAdUnits.BANNER, new IronSourceError(520, "No internet connection"));
			provider.ShowBanner("GlobalBanner", false);
			PlayerLoop.Step();
			Assert.False(InternetConnectionChecker.IsConnected);
		}

		[Fact]
		public void Provider_starts_rewarded_videos_again_after_a_failure_and_an_hour_away()
		{
			GameStateManager.Load();
			var log = new List<string>();
			Application.logMessageReceived += (text, stack, type) => log.Add(text);
			var provider = SupersonicAdsProvider.Instance;
			provider.Init();
			provider.RegisterEvents();
			IronSource.Agent.FailNext(IronSourceAdUnits.REWARDED_VIDEO, new IronSourceError(509, "No ads to show"));
			provider.ShowRewardedVideo("Coins");
			PlayerLoop.Step();
			Assert.False(provider.CanShowRewardedVideo("Coins"));

			provider.OnApplicationPause(true);
			PlayerLoop.Background(3700f);
			provider.OnApplicationPause(false);
			IronSource.Agent.FailNext(IronSourceAdUnits.REWARDED_VIDEO, new IronSourceError(509, "No ads to show"));
			provider.ShowRewardedVideo("Coins");
			PlayerLoop.Step();
			Assert.Contains(log, l => l.StartsWith("BI ERRORRewardedInit") && l.Contains("size=1"));
		}
	}
}
