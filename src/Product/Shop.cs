/*
 * Loads the shop catalogue from inspector arrays into static dictionaries keyed by weapon,
 * customization, game mode and coin-pack product id. The buy buttons read these dictionaries, so
 * this Awake must run before any of them call Init. Each coin pack is also registered with the
 * in-app purchase layer. The class also provides price lookup and coin-number formatting helpers.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Zaltarex;
using Zaltarex.Gameplay;
using Zaltarex.InAppPurchase;
using Zaltarex.UI;

namespace Product
{
	public class Shop : MonoBehaviour
	{
		[System.Serializable]
		public class WeaponConfig
		{
			public GameState.Weapon item;
			public string atlas;
			public string image;
			public string title;
			public string description;
			public uint price;
		}

		[System.Serializable]
		public class CustomizationConfig
		{
			public GameState.Customization item;
			public string atlas;
			public string image;
			public string title;
			public string description;
			public uint price;
		}

		[System.Serializable]
		public class GameModeConfig
		{
			public GameState.GameMode item;
			public uint price;
		}

		[System.Serializable]
		public class CoinPack
		{
			public string comZaltarexGame;
			public uint coins;
			public float priceInUSD;
		}

		public WeaponConfig[] weapons;
		public CustomizationConfig[] customizations;
		public GameModeConfig[] gameModes;
		public CoinPack[] coinPacks;

		public static Dictionary<GameState.Weapon, WeaponConfig> weaponsConfig = new Dictionary<GameState.Weapon, WeaponConfig>();
		public static Dictionary<GameState.Customization, CustomizationConfig> customizationsConfig = new Dictionary<GameState.Customization, CustomizationConfig>();
		public static Dictionary<GameState.GameMode, GameModeConfig> gameModesConfig = new Dictionary<GameState.GameMode, GameModeConfig>();
		public static Dictionary<string, CoinPack> coinPacksConfig = new Dictionary<string, CoinPack>();

		/// <summary>
		/// Set as soon as Awake begins, before any dictionary is filled.
		/// </summary>
		public static bool initialized = false;
		/// <summary>
		/// Raised by BuyModeButton after a mode has been bought with coins.
		/// </summary>
		public static Action OnGameModeUnlocked;
		
		protected void Awake()
		{
			initialized = true; // keep track that upgrades are already initialised

			foreach (WeaponConfig weapon in weapons)
				weaponsConfig[weapon.item] = weapon;
			// Each array is set to null after it is copied, so the dictionaries are the only
			// lookup afterwards. Duplicate items keep the last entry.
			weapons = null;
			
			foreach (CustomizationConfig customization in customizations)
				customizationsConfig[customization.item] = customization;
			customizations = null;
				
			foreach (GameModeConfig gameMode in gameModes)
				gameModesConfig[gameMode.item] = gameMode;
			gameModes = null;
			
			foreach (CoinPack coinPack in coinPacks)
			{
				// The dictionary key is the namespaced product id, while RegisterIAP receives the
				// raw id. Callers of GetItemPriceInUSD must pass the namespaced form.
				coinPacksConfig[IAP.PrependGameNamespace(coinPack.comZaltarexGame)] = coinPack;
				IAP.RegisterIAP(coinPack.comZaltarexGame, true);
			}
			coinPacks = null;
		}

		/// <summary>
		/// An unknown product id returns 0 and does not throw.
		/// </summary>
		public static float GetItemPriceInUSD(string productId)
		{
			if (!coinPacksConfig.ContainsKey(productId))
				return 0f;

			return coinPacksConfig[productId].priceInUSD;
		}

		/// <summary>
		/// The invariant culture always uses a comma as the group separator. For example, 1234567
		/// becomes "1,234,567" and 0 becomes "0".
		/// </summary>
		public static string GetCoinsString(int coins)
		{
			return coins.ToString("#,0", CultureInfo.InvariantCulture);
		}
	}
}
