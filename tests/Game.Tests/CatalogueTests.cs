/*
 * Tests the guns catalogue through the game's own models and controllers. The constructor builds a
 * pistol, a rifle and a laser. A coin category sells them with the pistol free, the rifle and
 * laser at 100 each and random unlocks at 60, and an IAP category sells the laser as laserpack.
 * Boot wires these into World.Boot with the given wallet, sets the current page to the rifle and
 * laser, and only then subscribes the inbox. Tests act through messages, stub store purchases and
 * button clicks, and Dispose removes the log hook after each test.
 */
using System.Collections.Generic;
using Product;
using Product.Gameplay.Entities;
using Product.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;
using Zaltarex;
using Zaltarex.Config;
using Zaltarex.InAppPurchase;
using Zaltarex.Messages;

namespace Game.Tests
{
	/// <summary>What the catalogue view hands the current-panel model: one page of a category.</summary>
	public class Page : IItemsPanelModel
	{
		public IItemsCategoryModel ItemsCategoryModel { get; set; }
		public IItemModel[] Items { get; set; }
		public int Index { get; set; }
	}

	/// <summary>The guns catalogue: a pistol to start with, a rifle and a laser for 100 coins each, a laser pack in the store.</summary>
	public class CatalogueTests : System.IDisposable
	{
		readonly GunModel pistol = Gun("pistol"), rifle = Gun("rifle"), laser = Gun("laser");
		readonly CoinsItemsCategoryModel coinGuns;
		readonly IAPItemsCategoryModel packs;
		readonly SelectedItemModel selected = World.Asset<SelectedItemModel>();
		readonly CurrentItemsPanelModel panel = World.Asset<CurrentItemsPanelModel>();
		readonly Inbox inbox = new Inbox();
		readonly List<string> log = new List<string>();

		public CatalogueTests()
		{
			EconomyTests.Fresh();
			// Prices used below: a random unlock costs 60 (100 → 40) and choosing the rifle costs
			// 100 (150 → 50); the pistol group has no price.
			coinGuns = World.Asset<CoinsItemsCategoryModel>("randomItemPricesPerPanel", new[] { 60 }, "itemsGroups", new[]
			{
				new CoinsItemsCategoryModel.CoinsItemsGroup { items = new Object[] { pistol } },
				new CoinsItemsCategoryModel.CoinsItemsGroup { items = new Object[] { rifle, laser }, price = 100 },
			});
			packs = World.Asset<IAPItemsCategoryModel>("itemsGroups", new[] { new IAPItemsCategoryModel.IAPItemsGroup { items = new Object[] { laser }, iapModel = World.Asset<IAPModel>("iapId", "laserpack") } });
			Application.logMessageReceived += Record;
		}

		void Record(string text, string stack, LogType type) { log.Add(text); }

		public void Dispose() { Application.logMessageReceived -= Record; }

		static GunModel Gun(string id)
		{
			var gun = World.Asset<GunModel>("gunName", id);
			// The asset name is set to the gun id, the same text the purchase log is expected to
			// show as item=rifle.
			gun.name = id;
			return gun;
		}

		void Boot(int coins, params ZaltarexScriptableObject[] more)
		{
			// The catalogue and equipped model are made anew on every Boot. The guns, categories,
			// selection and panel belong to this instance and survive a second Boot in the same
			// test.
			var catalogue = World.Asset<ItemsCatalogueModel>("itemsCategories", new Object[] { coinGuns, packs });
			var equipped = World.Asset<EquippedGunModel>("initialEquippedGun", pistol, "catalogueModel", catalogue);
			var assets = new List<ZaltarexScriptableObject> { EconomyTests.Config(), EconomyTests.Wallet(coins), equipped, selected,
				World.Asset<CoinsItemsCategoryController>("coinsItemsCategoryModel", coinGuns), World.Asset<IAPItemsCategoryController>("iapItemsCategoryModel", packs) };
			assets.AddRange(more);
			new GameObject("RemoteConfig").AddComponent<RemoteConfigManager>();
			new GameObject("IAP").AddComponent<Product.InAppPurchase.GameIAP>();
			World.Boot(assets.ToArray(), new[] { World.Service<SelectedItemModel>(selected), World.Service<CurrentItemsPanelModel>(panel), World.Service<EquippedGunModel>(equipped) });
			World.RunUntil(() => GameController.Instance.IsGameLoaded);
			// Page 0 holds the rifle and laser, so a random unlock can only pick one of those two.
			panel.CurrentPanel = new Page { ItemsCategoryModel = coinGuns, Items = new IItemModel[] { rifle, laser }, Index = 0 };
			// Subscribed after boot, so the inbox holds only messages from the test's own actions.
			GlobalMessagesHub.Instance.SubscribeGlobalSubscriber(inbox);
		}

		static void Send(object message) { GlobalMessagesHub.Instance.Dispatch(message); }

		[Fact]
		public void Categories_list_their_guns_a_new_page_clears_the_selection_and_selecting_an_owned_gun_equips_it()
		{
			Boot(0);
			Assert.Equal(new IItemModel[] { pistol, rifle, laser }, new[] { coinGuns.GetItemAt(0), coinGuns.GetItemAt(1), coinGuns.GetItemAt(2) });
			Assert.True(pistol.IsUnlocked && pistol.IsEquipped);

			Send(new RequestSelectItemMessage(rifle, coinGuns));
			Assert.Same(rifle, selected.Model);
			Assert.False(rifle.IsEquipped);
			// Moving to another page is expected to drop the selection.
			panel.CurrentPanel = new Page { ItemsCategoryModel = coinGuns, Items = new IItemModel[] { pistol }, Index = 1 };
			Assert.Null(selected.Model);

			rifle.Unlock();
			Send(new RequestSelectItemMessage(rifle, coinGuns));
			Assert.True(rifle.IsEquipped);
			Assert.Contains(GunEquippedMessage.instance, inbox.Messages);

			// Resets with the same persistent data path, so the second Boot reads the saved equip
			// and starts on the rifle instead of the pistol.
			EconomyTests.Fresh(Application.persistentDataPath);
			Boot(0);
			Assert.Same(rifle, ServiceLocator.Get<EquippedGunModel>().Model);
		}

		[Fact]
		public void The_selected_gun_is_bought_with_coins_unlocked_equipped_and_reported_but_not_without_enough_coins()
		{
			Boot(150);
			Send(new RequestSelectItemMessage(rifle, coinGuns));
			Send(RequestUnlockSelectedItemMessage.instance);

			Assert.Equal(50, CurrencyManager.GetBalance(Currency.Coins));
			Assert.True(rifle.IsUnlocked && rifle.IsEquipped);
			Assert.Contains(inbox.Messages, m => m is RequestPlayUnlockedItemEffectMessage && ((RequestPlayUnlockedItemEffectMessage)m).itemModel == selected);
			Assert.Contains(log, line => line.StartsWith("BI BoughtItem") && line.Contains("item=rifle") && line.Contains("coins=100"));

			// The laser costs 100 but only 50 coins are left, so neither the balance nor the lock
			// changes.
			Send(new RequestSelectItemMessage(laser, coinGuns));
			Send(RequestUnlockSelectedItemMessage.instance);
			Assert.Equal(50, CurrencyManager.GetBalance(Currency.Coins));
			Assert.False(laser.IsUnlocked);
		}

		[Fact]
		public void A_random_locked_gun_of_the_page_is_bought_selected_and_equipped()
		{
			Boot(100);
			Send(RequestUnlockRandomItemMessage.instance);

			Assert.Equal(40, CurrencyManager.GetBalance(Currency.Coins));
			var bought = rifle.IsUnlocked ? rifle : laser;
			Assert.True(bought.IsUnlocked && bought.IsEquipped);
			Assert.NotEqual(rifle.IsUnlocked, laser.IsUnlocked);
		}

		[Fact]
		public void A_defeated_boss_unlocks_its_gun_which_is_equipped_after_game_over()
		{
			var boss = World.Asset<BossMonsterModel>("itemEarnedByPassingBoss", laser);
			// UnlockedBossItemModel is booted as an extra asset. The laser unlocks on the defeat
			// message but waits for game over to be equipped.
			Boot(0, World.Asset<UnlockedBossItemModel>());

			Send(new BossDefeatedMessage(boss));
			Assert.True(laser.IsUnlocked);
			Assert.False(laser.IsEquipped);
			Send(GameOverMessage.instance);
			PlayerLoop.Run(0.5f);
			Assert.True(laser.IsEquipped);
		}

		[Fact]
		public void A_gun_pack_unpaid_grants_nothing_and_bought_grants_and_equips_its_guns()
		{
			Boot(0);
			IAP.Purchase("laserpack");
			Assert.False(laser.IsUnlocked);
			// A new IAPModel with the same id is created for the check, so ownership is expected
			// to follow the id, not the asset instance.
			Assert.False(World.Asset<IAPModel>("iapId", "laserpack").IsOwned());

			Store.MarkBought(IAP.PrependGameNamespace("laserpack"));
			IAP.Purchase("laserpack");
			Assert.True(laser.IsUnlocked && laser.IsEquipped);
			Assert.Contains(RequestPlayUnlockedSpecificItemEffectMessage.instance, inbox.Messages);
			Assert.True(World.Asset<IAPModel>("iapId", "laserpack").IsOwned());
		}

		[Fact]
		public void The_starter_pack_button_buys_only_while_the_offer_lasts()
		{
			Boot(0);
			// The pack is paid for up front, so the click's outcome depends only on the offer's
			// timeout.
			Store.MarkBought(IAP.PrependGameNamespace("starterpack"));
			var starterPack = new GameObject("StarterPack", typeof(Button), typeof(Zaltarex.UI.ButtonClickOrderHandler), typeof(BuyStarterPackButton)).GetComponent<BuyStarterPackButton>();
			starterPack.comZaltarexGame = "starterpack";
			PointerInput.Click(starterPack.gameObject);
			// With the timeout as boot left it, the click grants nothing. After it is set to 60,
			// the next click equips the shotgun and sets the timeout to -1.
			Assert.Equal(GameState.ItemStatus.Locked, GameState.WeaponStatus[GameState.Weapon.Shotgun]);

			GameState.Instance.StarterPackTimeout = 60;
			PointerInput.Click(starterPack.gameObject);
			Assert.Equal(GameState.ItemStatus.Equipped, GameState.WeaponStatus[GameState.Weapon.Shotgun]);
			Assert.Equal(-1, GameState.Instance.StarterPackTimeout);
		}
	}
}
