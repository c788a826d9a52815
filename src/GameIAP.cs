/*
 * Maps store purchases onto game state. Awake registers two product ids and hooks GrantPurchase to
 * purchase events, which passes each id through PrependGameNamespace to GrantProduct. GrantProduct
 * routes the full id to the double-coins flag, the starter pack bundle, a coin pack from the shop
 * config, or an error report. Coin grants save state and then notify OnCoinsPurchased subscribers.
 * UpdatePurchasesInState reapplies ownership from the store without granting coins.
 */
using UnityEngine;
using System;
using Zaltarex;
using Zaltarex.InAppPurchase;
using Zaltarex.Reporting;

namespace Product.InAppPurchase {

public class GameIAP : IAP {

  public const string IAP_VALIDATION_API_KEY = "YOUR_IAP_VALIDATION_API_KEY";

  /// <summary>
  /// Short ids are compared against store ids only after going through PrependGameNamespace, so
  /// both sides of each comparison use the same form.
  /// </summary>
  public const string NAMESPACE_PREFIX = "com.zaltarex.hopeless.";

  public static Action OnDoubleCoinsPurchased;
  public static Action<uint> OnCoinsPurchased;

  protected override void Awake() {
    base.Awake();
    RegisterIAP("doublecoins", false);
    RegisterIAP("starterpack", false);
    // Removing before adding keeps a single subscription if Awake runs again, so one purchase
    // grants once.
    OnItemPurchased -= GrantPurchase;
    OnItemPurchased += GrantPurchase;
  }

  static void GrantPurchase(string id) {
    GrantProduct(PrependGameNamespace(id));
  }

  /// <summary>
  /// Rebuilds owned purchases from the store, for example on restore. Only ownership is reapplied
  /// here: a starter pack item that is still locked is equipped, one already owned keeps the state
  /// the player gave it, and the pack's coins and blobs are not granted again.
  /// </summary>
  public override void UpdatePurchasesInState() {
    GameState.instance.DoubleCoins = IsOwned(PrependGameNamespace("doublecoins"));
    if (IsOwned(PrependGameNamespace("starterpack"))) {
      if (GameState.WeaponStatus[GameState.Weapon.Shotgun] == GameState.ItemStatus.Locked)
        GameState.WeaponStatus[GameState.Weapon.Shotgun] = GameState.ItemStatus.Equipped;
      if (GameState.CustomizationStatus[GameState.Customization.Blood] == GameState.ItemStatus.Locked)
        GameState.CustomizationStatus[GameState.Customization.Blood] = GameState.ItemStatus.Equipped;
      // The same -1 is written by GrantProduct when the pack is bought, so both paths leave the
      // starter pack offer in one state.
      GameState.instance.StarterPackTimeout = -1;
    }
  }

  public static void GrantProduct(string id) {
    if (id == PrependGameNamespace("doublecoins")) {
      GameState.instance.DoubleCoins = true;
      // State is saved before subscribers are notified.
      GameStateManager.Save();
      if (OnDoubleCoinsPurchased != null) OnDoubleCoinsPurchased();
    } else if (id == PrependGameNamespace("starterpack")) {
      GameState.instance.StarterPackTimeout = -1;
      // The pack gives 10000 coins plus the price of each pack item the player already had; if the
      // shotgun is owned and blood is locked, the grant is 10000 plus the shotgun price, and blood
      // becomes equipped.
      uint coins = 10000;
      if (GameState.WeaponStatus[GameState.Weapon.Shotgun] == GameState.ItemStatus.Locked) {
        GameState.WeaponStatus[GameState.Weapon.Shotgun] = GameState.ItemStatus.Equipped;
      } else {
        coins += Shop.weaponsConfig[GameState.Weapon.Shotgun].price;
      }
      if (GameState.CustomizationStatus[GameState.Customization.Blood] == GameState.ItemStatus.Locked) {
        GameState.CustomizationStatus[GameState.Customization.Blood] = GameState.ItemStatus.Equipped;
      } else {
        coins += Shop.customizationsConfig[GameState.Customization.Blood].price;
      }
      // The blobs are written straight to GameState and are saved by the GrantCoins call that
      // follows.
      GameState.instance.Blobs += 15;
      GrantCoins(coins);
    } else if (Shop.coinPacksConfig.ContainsKey(id)) {
      GrantCoins(Shop.coinPacksConfig[id].coins);
    } else {
      // Unknown ids are only reported, and nothing is granted.
      BI.Error("ProductNotFound", id);
    }
  }

  static void GrantCoins(uint amount) {
    CurrencyManager.EarnAmount(Currency.Coins, (int)amount, false);
    GameStateManager.Save();
    if (OnCoinsPurchased != null) OnCoinsPurchased(amount);
  }

}

}
