// The start's coins, remote config and store: the loading scene's objects and assets for them, with the fewest designer values.
using System.Collections.Generic;
using Product;
using Product.InAppPurchase;
using UnityEngine;
using Zaltarex;
using Zaltarex.Config;
using Zaltarex.Engagement;
using Zaltarex.InAppPurchase;
using Zaltarex.UI;
using Zaltarex.Utils;

static class Economy
{
	/// <summary>The remote config and the store live on their own objects, kept across scene loads. Balances are printed as they change.</summary>
	public static void BuildLoadingScene()
	{
		new GameObject("RemoteConfig").AddComponent<RemoteConfigManager>();
		new GameObject("IAP").AddComponent<GameIAP>();
		CurrencyManager.OnBalanceChanged += (currency, balance) => System.Console.WriteLine(currency + ": " + balance);
	}

	public static ZaltarexScriptableObject[] Assets()
	{
		var config = ScriptableObject.CreateInstance<GameConfigurationManager>();
		config.boolParamsConfig = new ConfigurationManager.ConfigurableBoolParamConfig[0];
		config.intParamsConfig = new ConfigurationManager.ConfigurableIntParamConfig[0];
		config.floatParamsConfig = new[] { new ConfigurationManager.ConfigurableFloatParamConfig { param = FloatParam.CoinsMultiplier, remotePath = "coins.multiplier" } };
		config.stringParamsConfig = new ConfigurationManager.ConfigurableStringParamConfig[0];

		var coins = ScriptableObject.CreateInstance<GameCurrencyManager>();
		PlayerLoop.SetField(coins, "_insufficientFundsPopups", new CurrencyManager.InsufficientFundsPopupConfig[0]);
		PlayerLoop.SetField(coins, "_currencyMultipliers", new[] { new CurrencyManager.CurrencyMultiplierConfig { currency = Currency.Coins, currencyMultiplier = new ConfigurableFloat { param = FloatParam.CoinsMultiplier, staticValue = 1f } } });
		PlayerLoop.SetField(coins, "initialValues", new[] { new CurrencyManager.InitialValueConfig { currency = Currency.Coins, initialBalance = new ConfigurableInt { staticValue = 100 } } });
		PlayerLoop.SetField(coins, "_currencyIcons", new CurrencyManager.CurrencyIconConfig[0]);
		PlayerLoop.SetField(coins, "_monitoredCurrencies", new[] { new CurrencyManager.MonitoredCurrency { currency = Currency.Coins } });

		var notifications = ScriptableObject.CreateInstance<NotificationsManager>();
		PlayerLoop.SetField(notifications, "hourRanges", new List<NotificationsManager.Range>());
		var gift = ScriptableObject.CreateInstance<CoinsGiftModel>();
		PlayerLoop.SetField(gift, "giftCoinsRange", new MathsUtils.IntRange { min = 50, max = 100 });
		var giftController = ScriptableObject.CreateInstance<CoinsGiftController>();
		PlayerLoop.SetField(giftController, "coinsGiftModel", gift);
		PlayerLoop.SetField(giftController, "newGiftNotificationText", ScriptableObject.CreateInstance<GiftText>());

		return new ZaltarexScriptableObject[] { config, coins, notifications, giftController };
	}

	class GiftText : ScriptableObject, ITextModel
	{
		public string GetText(int index = 0) { return "Your coins gift is ready!"; }
	}
}
