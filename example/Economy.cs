// The start's coins, coin guns shop, remote config and store: the loading scene's objects and assets for them, with the fewest designer values.
using System.Collections.Generic;
using Product;
using Product.InAppPurchase;
using Product.UI;
using UnityEngine;
using Zaltarex;
using Zaltarex.Config;
using Zaltarex.Engagement;
using Zaltarex.InAppPurchase;
using Zaltarex.Messages;
using Zaltarex.UI;
using Zaltarex.Utils;

/// <summary>
/// Sets up the coins, the coin guns shop and the remote config for the console game. The loading
/// scene gets two objects carrying RemoteConfigManager and GameIAP, and a printer for balance
/// changes. Services and Assets both hand over the same static selected-item model, so the
/// ServiceLocator and GameController share one instance. BuildGameScene fills Buttons with the
/// rifle's select button, which Program's Dispatch searches by message type. Assets builds the
/// config, currency, notification, gift and shop assets, and takes the coin guns category built by
/// GameScene.
/// </summary>
static class Economy
{
	/// <summary>
	/// Created once, when the class loads. It is both a service and an asset, so lookups and
	/// lifecycle calls reach the same object.
	/// </summary>
	static readonly SelectedItemModel selected = ScriptableObject.CreateInstance<SelectedItemModel>();
	/// <summary>
	/// Registered only as a service. It is not in the Assets list.
	/// </summary>
	static readonly CurrentItemsPanelModel panel = ScriptableObject.CreateInstance<CurrentItemsPanelModel>();

	/// <summary>The buttons of the game scene whose messages carry data, by the generator each holds.</summary>
	public static readonly List<IMessageGenerator> Buttons = new List<IMessageGenerator>();

	/// <summary>The remote config and the store live on their own objects, kept across scene loads. Balances are printed as they change.</summary>
	public static void BuildLoadingScene()
	{
		new GameObject("RemoteConfig").AddComponent<RemoteConfigManager>();
		new GameObject("IAP").AddComponent<GameIAP>();
		// The handler is static, so each call to BuildLoadingScene adds one more. Two calls would
		// print every change twice.
		CurrencyManager.OnBalanceChanged += (currency, balance) => System.Console.WriteLine(currency + ": " + balance);
	}

	public static ServiceLocator.Service[] Services()
	{
		// The locator keys each service by the assembly-qualified name of its stored type.
		return new[] { new ServiceLocator.Service { reference = selected, storedType = typeof(SelectedItemModel).AssemblyQualifiedName },
			new ServiceLocator.Service { reference = panel, storedType = typeof(CurrentItemsPanelModel).AssemblyQualifiedName } };
	}

	/// <summary>The shop's coin guns page: each gun is a button that selects it (e.g. `RequestSelectItemMessage` for the rifle).</summary>
	public static void BuildGameScene(CoinsItemsCategoryModel coinGuns)
	{
		var page = new GameObject("Coin guns");
		page.AddComponent<ItemsCategoryModelComponent>().Model = coinGuns;
		var rifle = new GameObject("Rifle");
		rifle.transform.SetParent(page.transform);
		var item = rifle.AddComponent<PoolableItemModel>();
		// The item is activated with whatever CoinsItemsCategoryModel returns for index 1. The
		// button reads this item through its itemModel field.
		item.Activate(coinGuns.GetItemAt(1));
		var button = rifle.AddComponent<RequestSelectItemMessageGenerator>();
		PlayerLoop.SetField(button, "itemModel", item);
		// Program's Dispatch looks here for a generator whose message type matches. Without this
		// entry, RequestSelectItemMessage cannot be sent from stdin.
		Buttons.Add(button);
	}

	public static ZaltarexScriptableObject[] Assets(CoinsItemsCategoryModel coinGuns)
	{
		var config = ScriptableObject.CreateInstance<GameConfigurationManager>();
		// Empty arrays are set for the bool, int and string parameters, so only the float list has
		// an entry.
		config.boolParamsConfig = new ConfigurationManager.ConfigurableBoolParamConfig[0];
		config.intParamsConfig = new ConfigurationManager.ConfigurableIntParamConfig[0];
		// CoinsMultiplier is the only remote parameter, read from the path coins.multiplier.
		// Otherwise GameConfigurationManager answers its static value.
		config.floatParamsConfig = new[] { new ConfigurationManager.ConfigurableFloatParamConfig { param = FloatParam.CoinsMultiplier, remotePath = "coins.multiplier" } };
		config.stringParamsConfig = new ConfigurationManager.ConfigurableStringParamConfig[0];

		var coins = ScriptableObject.CreateInstance<GameCurrencyManager>();
		PlayerLoop.SetField(coins, "_insufficientFundsPopups", new CurrencyManager.InsufficientFundsPopupConfig[0]);
		// With a static multiplier of 1, earned coins stay as they are unless the remote config
		// sets coins.multiplier.
		PlayerLoop.SetField(coins, "_currencyMultipliers", new[] { new CurrencyManager.CurrencyMultiplierConfig { currency = Currency.Coins, currencyMultiplier = new ConfigurableFloat { param = FloatParam.CoinsMultiplier, staticValue = 1f } } });
		// A new player starts with 100 coins.
		PlayerLoop.SetField(coins, "initialValues", new[] { new CurrencyManager.InitialValueConfig { currency = Currency.Coins, initialBalance = new ConfigurableInt { staticValue = 100 } } });
		PlayerLoop.SetField(coins, "_currencyIcons", new CurrencyManager.CurrencyIconConfig[0]);
		PlayerLoop.SetField(coins, "_monitoredCurrencies", new[] { new CurrencyManager.MonitoredCurrency { currency = Currency.Coins } });

		var notifications = ScriptableObject.CreateInstance<NotificationsManager>();
		PlayerLoop.SetField(notifications, "hourRanges", new List<NotificationsManager.Range>());
		var gift = ScriptableObject.CreateInstance<CoinsGiftModel>();
		// Each gift is drawn from this range, between 50 and 100 coins.
		PlayerLoop.SetField(gift, "giftCoinsRange", new MathsUtils.IntRange { min = 50, max = 100 });
		var giftController = ScriptableObject.CreateInstance<CoinsGiftController>();
		PlayerLoop.SetField(giftController, "coinsGiftModel", gift);
		// The notification text comes from GiftText, which returns one fixed sentence.
		PlayerLoop.SetField(giftController, "newGiftNotificationText", ScriptableObject.CreateInstance<GiftText>());

		var shop = ScriptableObject.CreateInstance<CoinsItemsCategoryController>();
		PlayerLoop.SetField(shop, "coinsItemsCategoryModel", coinGuns);

		// The panel model is not in this list. It is reached only through the ServiceLocator.
		return new ZaltarexScriptableObject[] { config, coins, notifications, giftController, selected, shop };
	}

	class GiftText : ScriptableObject, ITextModel
	{
		/// <summary>
		/// The index is ignored, so every index returns the same text.
		/// </summary>
		public string GetText(int index = 0) { return "Your coins gift is ready!"; }
	}
}
