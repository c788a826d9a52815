/*
 * Runs the game's ad and store features against the stub IronSource agent and stub store. Most
 * tests boot through BootAds, then act by dispatching GlobalMessagesHub messages, clicking with
 * PointerInput and advancing PlayerLoop. They then check what the agent recorded, CurrencyManager
 * balances, GameState flags or an Inbox subscribed before boot.
 */
using System.Collections.Generic;
using System.Linq;
using Product;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;
using Shop = Product.Shop;
using Zaltarex;
using Zaltarex.Advertising;
using Zaltarex.Advertising.UI;
using Zaltarex.InAppPurchase;
using Zaltarex.Messages;
using Zaltarex.UI;

namespace Game.Tests
{
	public class AdsTests
	{
		/// <summary>
		/// xUnit builds a new instance for each test, so every test starts from a fresh world.
		/// </summary>
		public AdsTests() { World.Fresh(); }

		[Fact]
		public void Provider_starts_the_units_of_the_test_group_and_the_players_engagement()
		{
			GameStateManager.Load();
			GameState.Instance.TestId = "admobbanner";
			new SupersonicAdsProvider().Init();
			Assert.Equal(new[] { IronSourceAdUnits.OFFERWALL }, IronSource.Agent.AdUnits);

			// Clears the agent's recorded units so the second Init is judged on its own: a buyer
			// with no test group gets rewarded video but no interstitial.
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
			// Queues a failure with code 520 for the next banner load. The flag is read only after
			// one PlayerLoop.Step, so the error is expected to reach the provider within a frame.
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
			// 3700 seconds in the background is just over an hour (3600 s), the gap after which
			// the test expects rewarded videos to be started again.
			PlayerLoop.Background(3700f);
			provider.OnApplicationPause(false);
			IronSource.Agent.FailNext(IronSourceAdUnits.REWARDED_VIDEO, new IronSourceError(509, "No ads to show"));
			provider.ShowRewardedVideo("Coins");
			PlayerLoop.Step();
			// A second failure after the restart is expected to log a line starting with "BI
			// ERRORRewardedInit" that contains "size=1".
			Assert.Contains(log, l => l.StartsWith("BI ERRORRewardedInit") && l.Contains("size=1"));
		}
	
		[Fact]
		public void Cross_promotion_button_opens_its_target_address()
		{
			var button = new GameObject("CrossPromo");
			// The object stays inactive while its components are added, so both exist before it
			// activates; the Step lets their start-up run before the click.
			button.SetActive(false);
			button.AddComponent<Button>();
			button.AddComponent<CrossPromoButton>().type = CrossPromoConfig.Type.Popup;
			button.SetActive(true);
			PlayerLoop.Step();
			PointerInput.Click(button);
			Assert.Equal(CrossPromoConfig.CROSS_PROMO_TARGET_URLS[CrossPromoConfig.Type.Popup], Application.OpenedUrls[Application.OpenedUrls.Count - 1]);
		}

		/// <summary>Boots with the game's ads and the given assets (coins, remote config and the catalogue's selection included), and lets the ads load.</summary>
		static Inbox BootAds(AdsAssets ads, params ZaltarexScriptableObject[] more)
		{
			var inbox = new Inbox();
			// Subscribed before boot so the inbox also records messages sent while the game loads.
			GlobalMessagesHub.Instance.SubscribeGlobalSubscriber(inbox);
			if (Resources.Load("Menus/MainMenu") == null) UIKit.Menu("MainMenu");
			new GameObject("RemoteConfig").AddComponent<Zaltarex.Config.RemoteConfigManager>();
			// Asset order is the economy config, an empty wallet (0 coins), the ad configuration
			// and rewarded videos, then any extras. The selection and current panel models go in
			// as services, and UIKit.Scene builds the game scene.
			World.Boot(new ZaltarexScriptableObject[] { EconomyTests.Config(), EconomyTests.Wallet(0), ads.GameAds, ads.RewardedVideos }.Concat(more).ToArray(),
				new[] { World.Service<SelectedItemModel>(World.Asset<SelectedItemModel>()), World.Service<CurrentItemsPanelModel>(World.Asset<CurrentItemsPanelModel>()) }, buildGameScene: UIKit.Scene);
			World.RunUntil(() => GameController.Instance.IsGameLoaded);
			PlayerLoop.Run(0.5f);
			return inbox;
		}

		[Fact]
		public void A_banner_request_shows_the_banner_the_menus_make_room_for_it_and_not_with_no_ads()
		{
			UIKit.Child(UIKit.Menu("MainMenu"), "Content", typeof(RectTransform), typeof(UIController), typeof(AdjustToFitBannerView));
			BootAds(new AdsAssets());
			var menu = (RectTransform)UIKit.Root("MainMenu").transform.Find("Content");
			var view = new GameObject("Banner", typeof(RectTransform));
			view.SetActive(false);
			// menuToScale is set while the view is inactive and points at the view's own
			// RectTransform, which is why the view itself gets the banner offset checked below.
			PlayerLoop.SetField(view.AddComponent<BannerView>(), "menuToScale", view.GetComponent<RectTransform>());
			view.SetActive(true);
			var drawable = view.AddComponent<ShouldShowBanner>();
			PlayerLoop.SetField(drawable, "placement", "GlobalBanner");
			Assert.True(drawable.ShouldDraw());
			GlobalMessagesHub.Instance.Dispatch(new RequestShowBannerMessage(false, "GlobalBanner"));
			PlayerLoop.Step();
			Assert.True(IronSource.Agent.BannerShown);
			// Converts the banner height from screen pixels to canvas units and rounds it. For
			// example, a 50 px banner on a 960 px high screen with a 1920 unit canvas gives 50 *
			// 1920 / 960 = 100.
			var room = Mathf.RoundToInt(BannerView.CalculateBannerHeight() * UIManager.canvasHeight / Screen.height);
			Assert.True(room > 0);
			Assert.Equal(new Vector2(0, room), menu.offsetMin);
			Assert.Equal(new Vector2(0, room), ((RectTransform)view.transform).offsetMin);

			Ads.HideBanner();
			Assert.Equal(Vector2.zero, menu.offsetMin);
			GameState.Instance.IsNoAdsOwned = true;
			GlobalMessagesHub.Instance.Dispatch(new RequestShowBannerMessage(false, "GlobalBanner"));
			PlayerLoop.Step();
			Assert.False(IronSource.Agent.BannerShown);
			Assert.False(drawable.ShouldDraw());
		}

		[Fact]
		public void Game_over_shows_an_interstitial_from_the_third_game_without_a_continue_and_never_with_no_ads()
		{
			var ads = new AdsAssets();
			BootAds(ads);
			// The counter is 1, then 2 with a continue used, and neither game over is expected to
			// show an interstitial.
			GameState.Games = 1;
			GlobalMessagesHub.Instance.Dispatch(GameOverMessage.instance);
			GameState.Games = 2;
			ads.Continue.ContinueUsed = true;
			GlobalMessagesHub.Instance.Dispatch(GameOverMessage.instance);
			Assert.Empty(IronSource.Agent.InterstitialsShown);

			ads.Continue.ContinueUsed = false;
			GlobalMessagesHub.Instance.Dispatch(GameOverMessage.instance);
			Assert.Equal(new[] { "GameOver" }, IronSource.Agent.InterstitialsShown);
			PlayerLoop.Run(0.5f);

			GameState.Instance.IsNoAdsOwned = true;
			GlobalMessagesHub.Instance.Dispatch(GameOverMessage.instance);
			Assert.Single(IronSource.Agent.InterstitialsShown);
		}

		[Fact]
		public void A_rewarded_video_for_coins_grants_them_and_plays_the_coins_effect()
		{
			EconomyTests.Fresh();
			// The request carries placement Coins and 50 coins and goes into AdsAssets. Since the
			// wallet starts at 0, the balance afterwards is exactly the reward.
			var request = World.Asset<CoinsRewardedVideoMessageGenerator>("placement", "Coins", "coinAmount", 50);
			var inbox = BootAds(new AdsAssets(request), World.Asset<CoinsItemsCategoryController>());
			GlobalMessagesHub.Instance.Dispatch(request.New());
			PlayerLoop.Run(0.5f);
			Assert.Equal(50, CurrencyManager.GetBalance(Currency.Coins));
			Assert.Equal(50, inbox.Messages.OfType<RequestPlayRVCoinsEffectMessage>().Single().coins);
			Assert.Contains(GotCoinsFromRVMessage.instance, inbox.Messages);
		}

		[Fact]
		public void Each_rewarded_video_for_a_gun_counts_and_the_last_one_unlocks_it()
		{
			EconomyTests.Fresh();
			var rifle = World.Asset<GunModel>("gunName", "rifle");
			rifle.name = "rifle";
			// One group holds the rifle and takes two rewarded videos to unlock, so after the
			// first one is left and the rifle is still locked.
			var category = World.Asset<RVItemsCategoryModel>("itemsGroups", new[] { new RVItemsCategoryModel.RVItemsGroup { items = new Object[] { rifle }, rvsToUnlock = 2 } });
			BootAds(new AdsAssets(World.Asset<GunRewardedVideoMessagePlaceholder>()), World.Asset<RVItemsCategoryController>("rvItemsCategoryModel", category));
			var request = new GameObject("Watch for the rifle").AddComponent<GunRewardedVideoMessageGenerator>();
			PlayerLoop.SetField(request, "placement", "Gun");
			PlayerLoop.SetField(request, "gunModel", rifle);

			GlobalMessagesHub.Instance.Dispatch(request.New());
			PlayerLoop.Run(0.5f);
			Assert.Equal(1, category.GetRVsLeft("rifle"));
			Assert.False(rifle.IsUnlocked);
			GlobalMessagesHub.Instance.Dispatch(request.New());
			PlayerLoop.Run(0.5f);
			Assert.True(rifle.IsUnlocked);
		}

		[Fact]
		public void A_rewarded_video_button_locks_input_while_the_video_runs_then_does_its_menu_action()
		{
			UIKit.Menu("GunsMenu");
			BootAds(new AdsAssets());
			var button = new GameObject("Watch", typeof(Button), typeof(ButtonClickOrderHandler));
			button.SetActive(false);
			PlayerLoop.SetField(button.AddComponent<RewardedVideoButton>(), "placement", "Coins");
			var action = button.AddComponent<ShowMenuAfterRVButton>();
			action.action = UIManager.MenuAction.ToggleMenu;
			action.menu = "GunsMenu";
			button.SetActive(true);
			PlayerLoop.Step();

			PointerInput.Click(button);
			// Right after the click, input is locked and the menu is unchanged. After 0.5 s the
			// toggle has opened GunsMenu, and input is expected back after 2 s more (2.5 s in
			// all).
			Assert.True(UIManager.instance.InputDisabled);
			Assert.Equal("MainMenu", UIManager.instance.currentMenu);
			PlayerLoop.Run(0.5f);
			Assert.Equal("GunsMenu", UIManager.instance.currentMenu);
			PlayerLoop.Run(2f);
			Assert.False(UIManager.instance.InputDisabled);
		}

		[Fact]
		public void The_store_knows_the_games_products_a_paid_coin_pack_grants_its_coins_and_paid_no_ads_shows_no_banner()
		{
			EconomyTests.Fresh();
			new GameObject("IAP").AddComponent<Product.InAppPurchase.GameIAP>();
			var shop = new GameObject("Shop");
			shop.SetActive(false);
			var packs = shop.AddComponent<Shop>();
			packs.weapons = new Shop.WeaponConfig[0];
			packs.customizations = new Shop.CustomizationConfig[0];
			packs.gameModes = new Shop.GameModeConfig[0];
			packs.coinPacks = new[] { new Shop.CoinPack { comZaltarexGame = "coinspack", coins = 500 } };
			shop.SetActive(true);
			BootAds(new AdsAssets());

			// The pack is not marked bought, so the stub store declines the payment and the
			// balance stays 0.
			IAP.Purchase("coinspack");
			Assert.Equal(0, CurrencyManager.GetBalance(Currency.Coins));
			// The stub store matches receipts on the product definition id, so the mark must use
			// the namespaced id the test expects the game to register the pack under.
			Store.MarkBought(IAP.PrependGameNamespace("coinspack"));
			IAP.Purchase("coinspack");
			Assert.Equal(500, CurrencyManager.GetBalance(Currency.Coins));
			Assert.Equal(500, CurrencyManager.GetTotalEarned(Currency.Coins));

			// No purchase call follows; the store receipt alone is expected to make the game treat
			// no ads as owned and keep the banner hidden.
			Store.MarkBought(IAP.PrependGameNamespace("noads"));
			GlobalMessagesHub.Instance.Dispatch(new RequestShowBannerMessage(false, "GlobalBanner"));
			PlayerLoop.Step();
			Assert.False(IronSource.Agent.BannerShown);
		}

		[Fact]
		public void The_offer_wall_shows_when_available_and_its_credits_reach_the_coins()
		{
			EconomyTests.Fresh();
			UIKit.Menu("InformationPopup");
			BootAds(new AdsAssets());
			var button = new GameObject("Offers", typeof(Button));
			button.SetActive(false);
			button.AddComponent<OfferWallButton>().placement = "None";
			button.SetActive(true);
			PlayerLoop.Step();

			// Credits are set before the click. The offer wall, shown under placement
			// DefaultOfferWall although the button says None, then hands over 300 coins that can
			// be spent like any other balance.
			IronSource.Agent.OfferwallCredits = 300;
			PointerInput.Click(button);
			PlayerLoop.Run(0.5f);
			Assert.Equal(new[] { "DefaultOfferWall" }, IronSource.Agent.OfferwallsShown);
			Assert.Equal(300, CurrencyManager.GetBalance(Currency.Coins));
			Assert.Equal(300, CurrencyManager.GetTotalEarned(Currency.Coins));
			Assert.True(CurrencyManager.SpendAmount(Currency.Coins, 100));
			Assert.Equal(200, CurrencyManager.GetBalance(Currency.Coins));
			Assert.False(GameState.Instance.Ganav);
		}
	}
}
