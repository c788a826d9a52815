/*
 * Tests coins, remote config and in-app purchase state by booting the loading scene with a
 * RemoteConfigManager plus wallet and config assets built in code. Fresh clears the static state
 * that World.Fresh leaves alone. The tests call it with Application.persistentDataPath to act as a
 * relaunch that reads what GameStateManager saved. The cases cover the starting balance across
 * relaunches, earning multipliers, credits earned before the wallet exists, balances changed
 * directly, saved config and chosen tests, a failed config download, and the timed coins gift.
 */
using System.Collections.Generic;
using System.Reflection;
using Product;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using Zaltarex;
using Zaltarex.Config;
using Zaltarex.InAppPurchase;
using Zaltarex.Engagement;
using Zaltarex.Messages;
using Zaltarex.UI;
using Zaltarex.Utils;

namespace Game.Tests
{
	/// <summary>
	/// Supplies a fixed text for the gift notification that CoinsGiftController is given.
	/// </summary>
	public class GiftText : ScriptableObject, ITextModel
	{
		public string GetText(int index = 0) { return "Your gift is ready"; }
	}

	/// <summary>Coins, remote config and in-app purchases, booted the way the game ships them.</summary>
	public class EconomyTests
	{
		public EconomyTests() { Fresh(); }

		/// <summary>World.Fresh, plus what the remote config, the currency and the store keep between launches in memory.</summary>
		public static void Fresh(string dataPath = null)
		{
			World.Fresh(dataPath);
			var statics = BindingFlags.Static | BindingFlags.NonPublic;
			// The configurables collection is reached by reflection and emptied through its own
			// Clear method. Without this, parameters registered by an earlier boot would still be
			// listed when the next one starts.
			typeof(RemoteConfigManager).GetField("configurables", statics).GetValue(null).GetType().GetMethod("Clear").Invoke(typeof(RemoteConfigManager).GetField("configurables", statics).GetValue(null), null);
			typeof(RemoteConfigManager).GetField("initialized", statics).SetValue(null, false);
			// Drops any credits queued before a wallet existed, so one test's early earnings are
			// not credited in the next.
			typeof(CurrencyManager).GetField("preInitCredits", statics).SetValue(null, new List<CurrencyManager.CreditRecord>());
			// Clears the currency singleton so the next boot wakes a new wallet instead of reusing
			// the old one.
			typeof(ScriptableSingleton<CurrencyManager>).GetField("instance", statics).SetValue(null, null);
			typeof(IAP).GetField("controller", statics).SetValue(null, null);
			Store.Reset();
		}

		/// <summary>
		/// The wallet is configured for Coins only. The multiplier uses staticValue while its param
		/// is StaticValue; any other param, such as CoinsMultiplier, takes the value from config
		/// instead. The popup and icon arrays are empty rather than null.
		/// </summary>
		public static GameCurrencyManager Wallet(int startingCoins, float multiplier = 1f, FloatParam multiplierParam = FloatParam.StaticValue)
		{
			return World.Asset<GameCurrencyManager>(
				"_insufficientFundsPopups", new CurrencyManager.InsufficientFundsPopupConfig[0],
				"_currencyMultipliers", new[] { new CurrencyManager.CurrencyMultiplierConfig { currency = Currency.Coins, currencyMultiplier = new ConfigurableFloat { staticValue = multiplier, param = multiplierParam } } },
				"initialValues", new[] { new CurrencyManager.InitialValueConfig { currency = Currency.Coins, initialBalance = new ConfigurableInt { staticValue = startingCoins } } },
				"_currencyIcons", new CurrencyManager.CurrencyIconConfig[0],
				"_monitoredCurrencies", new[] { new CurrencyManager.MonitoredCurrency { currency = Currency.Coins } });
		}

		/// <summary>
		/// Maps only the float CoinsMultiplier to the remote path "coins.multiplier". The other
		/// parameter tables are set to empty arrays.
		/// </summary>
		public static GameConfigurationManager Config(string multiplierPath = "coins.multiplier")
		{
			var config = World.Asset<GameConfigurationManager>();
			config.boolParamsConfig = new ConfigurationManager.ConfigurableBoolParamConfig[0];
			config.intParamsConfig = new ConfigurationManager.ConfigurableIntParamConfig[0];
			config.floatParamsConfig = new[] { new ConfigurationManager.ConfigurableFloatParamConfig { param = FloatParam.CoinsMultiplier, remotePath = multiplierPath } };
			config.stringParamsConfig = new ConfigurationManager.ConfigurableStringParamConfig[0];
			return config;
		}

		/// <summary>The loading scene with its remote config object, then the game.</summary>
		public static void Boot(params ZaltarexScriptableObject[] assets)
		{
			// The RemoteConfigManager object is created before World.BootAndLoad, as the loading
			// scene would hold it.
			new GameObject("RemoteConfig").AddComponent<RemoteConfigManager>();
			World.BootAndLoad(assets);
		}

		[Fact]
		public void A_first_boot_gives_the_starting_coins_and_the_balance_survives_a_new_boot()
		{
			// Starts with 200 coins and spends 50. The relaunch must then show 150, not 200, so
			// the starting balance is only granted on a first boot.
			Boot(Config(), Wallet(200));
			Assert.Equal(200, CurrencyManager.GetBalance(Currency.Coins));
			Assert.True(CurrencyManager.SpendAmount(Currency.Coins, 50));
			GameStateManager.Save();

			Fresh(Application.persistentDataPath);
			Boot(Config(), Wallet(200));

			Assert.Equal(150, CurrencyManager.GetBalance(Currency.Coins));
		}

		[Fact]
		public void Earning_applies_the_multiplier_and_spending_more_than_the_balance_changes_nothing()
		{
			Boot(Config(), Wallet(10, 1.5f));

			// 20 earned at a multiplier of 1.5 adds 30 to the starting 10, giving 40. Spending 41
			// then fails and leaves 40 in place.
			CurrencyManager.EarnAmount(Currency.Coins, 20);
			Assert.Equal(40, CurrencyManager.GetBalance(Currency.Coins));
			Assert.False(CurrencyManager.SpendAmount(Currency.Coins, 41));
			Assert.Equal(40, CurrencyManager.GetBalance(Currency.Coins));
		}

		[Fact]
		public void Coins_earned_before_the_wallet_wakes_are_credited_with_the_multiplier_once_it_does()
		{
			// The earned total is saved before the relaunch, so the boot that follows reads saved
			// state.
			GameStateManager.Load();
			GameState.Instance.TotalCoinsEarned = 1;
			GameStateManager.Save();
			Fresh(Application.persistentDataPath);
			// Two credits are queued before any wallet exists: 10 with the multiplier and 10 with
			// the flag false. Once the wallet wakes at 1.5, the balance is 10 × 1.5 + 10 = 25, and
			// the player is not flagged.
			CurrencyManager.EarnAmount(Currency.Coins, 10);
			CurrencyManager.EarnAmount(Currency.Coins, 10, false);
			Boot(Config(), Wallet(0, 1.5f));

			Assert.Equal(25, CurrencyManager.GetBalance(Currency.Coins));
			Assert.False(GameState.Instance.Ganav);
		}

		[Fact]
		public void Coins_changed_behind_the_managers_back_flag_the_player_and_block_spending_and_earning()
		{
			Boot(Config(), Wallet(100));

			// Writes the coins in the game state directly, without going through CurrencyManager.
			GameState.Instance.Coins += 5000;

			Assert.False(CurrencyManager.SpendAmount(Currency.Coins, 10));
			Assert.True(GameState.Instance.Ganav);
			// The earn after the flag has no effect: the balance stays at the tampered 100 + 5000
			// = 5100.
			CurrencyManager.EarnAmount(Currency.Coins, 10);
			Assert.Equal(5100, CurrencyManager.GetBalance(Currency.Coins));
		}

		[Fact]
		public void A_saved_config_overrides_a_parameter_and_a_chosen_test_overrides_it_again()
		{
			// A plain World.Fresh comes first so the saved config is written into an empty data
			// path. The relaunch through Fresh then reads it back.
			World.Fresh();
			GameStateManager.Load();
			// The saved config sets the coins multiplier to 2, and test "B" sets it to 3.
			GameState.Instance.SavedJsonConfig = "{\"coins\":{\"multiplier\":2},\"test\":[{\"id\":\"B\",\"chance\":1,\"params\":{\"coins\":{\"multiplier\":3}}}]}";
			GameStateManager.Save();
			Fresh(Application.persistentDataPath);
			Boot(Config(), Wallet(0, 1f, FloatParam.CoinsMultiplier));

			CurrencyManager.EarnAmount(Currency.Coins, 10);
			// With the saved multiplier of 2, earning 10 gives 20.
			Assert.Equal(20, CurrencyManager.GetBalance(Currency.Coins));

			RemoteConfigManager.ChooseTest("B");
			CurrencyManager.EarnAmount(Currency.Coins, 10);
			Assert.Equal("B", GameState.Instance.TestId);
			// After choosing test "B", earning 10 adds 10 × 3 = 30 to the earlier 20, giving 50.
			// The chosen test id is stored in the game state.
			Assert.Equal(50, CurrencyManager.GetBalance(Currency.Coins));
		}

		[Fact]
		public void Offline_the_config_download_fails_and_the_bundled_values_stand()
		{
			var log = new List<string>();
			// Collects every log message while the game boots and for one second after. The
			// listener is removed afterwards so later logs do not change the list.
			Application.LogCallback record = (text, stack, type) => log.Add(text);
			Application.logMessageReceived += record;
			Boot(Config(), Wallet(0, 1f, FloatParam.CoinsMultiplier));
			PlayerLoop.Run(1f);
			Application.logMessageReceived -= record;

			CurrencyManager.EarnAmount(Currency.Coins, 10);
			// With no download, the multiplier stays at 1, so 10 earned gives 10. The error log
			// with the "BI ERRORWWWLoad" prefix is present, and no config is saved.
			Assert.Equal(10, CurrencyManager.GetBalance(Currency.Coins));
			Assert.Contains(log, line => line.StartsWith("BI ERRORWWWLoad"));
			Assert.Null(GameState.Instance.SavedJsonConfig);
		}

		[Fact]
		public void The_ready_coins_gift_grants_coins_after_its_effect_and_then_waits_for_its_timeout()
		{
			// The gift pays between 10 and 20 coins, repeats every 3600 seconds and credits the
			// coins 1 second after collection.
			var gift = World.Asset<CoinsGiftModel>("giftCoinsRange", new MathsUtils.IntRange { min = 10, max = 20 }, "giftSecondsInterval", 3600, "actualEarnCoinsDelay", 1f);
			Boot(Config(), Wallet(0), World.Asset<NotificationsManager>("hourRanges", new List<NotificationsManager.Range>()),
				World.Asset<CoinsGiftController>("coinsGiftModel", gift, "newGiftNotificationText", World.Asset<GiftText>()));
			var inbox = new Inbox();
			GlobalMessagesHub.Instance.SubscribeGlobalSubscriber(inbox);

			GlobalMessagesHub.Instance.Dispatch(RequestCollectCoinsGiftMessage.instance);
			// No coins arrive at the moment of collection. They arrive only after the 1.1 seconds
			// of player loop, which is past the 1 second delay.
			Assert.Equal(0, CurrencyManager.GetBalance(Currency.Coins));
			PlayerLoop.Run(1.1f);
			var coins = CurrencyManager.GetBalance(Currency.Coins);
			Assert.InRange(coins, 10, 20);
			// The first message asks for the gift effect with the same amount as was credited, and
			// the second reports the gift's state change.
			Assert.Equal(coins, ((RequestPlayCoinsGiftEffectMessage)inbox.Messages[0]).coins);
			Assert.Same(CoinsGiftStateChangedMessage.instance, inbox.Messages[1]);
			// Just after collection, between 3590 and 3600 seconds remain before the next gift.
			Assert.InRange(gift.GetTimeInSeconds(), 3590, 3600);

			// A second collection before the interval has passed credits nothing.
			GlobalMessagesHub.Instance.Dispatch(RequestCollectCoinsGiftMessage.instance);
			PlayerLoop.Run(1.1f);
			Assert.Equal(coins, CurrencyManager.GetBalance(Currency.Coins));
		}
	}
}
