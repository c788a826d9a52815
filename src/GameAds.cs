/*
 * Supplies the game-specific half of a partial ad class: network keys, targeting and reward
 * settings, per-placement static ad unit tables for phone, tablet and a second network, and a
 * reward grant that logs the amount, credits it as coins and tells the player.
 */
using System.Collections.Generic;
using UnityEngine;
using Zaltarex;
using Zaltarex.Reporting;
using Zaltarex.UI;

namespace Product.Advertising {

public partial class GameAds {

  public const string SUPERSONIC_APPLICATION_KEY = "YOUR_SUPERSONIC_APP_KEY";
  public const string PUBLISHER_IQ_ACCOUNT_ID = "YOUR_PUBLISHER_IQ_ACCOUNT_ID";

  public const GameState.Gender TARGET_AUDIENCE_GENDER = GameState.Gender.Male;
  public const string REWARD_NAME = "Coins";
  public const int REWARD_COUNT = 1500;

  public const int GAMES_TO_START_STATIC_ADS = 2;
  public const float MIN_GAME_TIME_FOR_STATIC_AD = 5f;
  public const float GAME_OVER_STATIC_AD_CHANCE = 0.4f;
  public const bool CLICK_CLOSES_STATIC_AD = false;

  /// <summary>
  /// Each of the three tables below has one entry per Placement value, so a new value needs a
  /// matching entry in every table.
  /// </summary>
  public enum Placement {
    GameOver, Exit
  }
  public static readonly Dictionary<Placement, string> MOPUB_STATIC_AD_UNITS = new Dictionary<Placement, string>() {
    { Placement.GameOver, "YOUR_MOPUB_GAMEOVER_AD_UNIT" },
    { Placement.Exit, "YOUR_MOPUB_EXIT_AD_UNIT" }
  };
  public static readonly Dictionary<Placement, string> MOPUB_TABLET_STATIC_AD_UNITS = new Dictionary<Placement, string>() {
    { Placement.GameOver, "YOUR_MOPUB_TABLET_GAMEOVER_AD_UNIT" },
    { Placement.Exit, "YOUR_MOPUB_TABLET_EXIT_AD_UNIT" }
  };
  public static readonly Dictionary<Placement, string> PUBLISHER_IQ_STATIC_AD_UNITS = new Dictionary<Placement, string>() {
    { Placement.GameOver, "YOUR_PUBLISHER_IQ_GAMEOVER_AD_UNIT" },
    { Placement.Exit, "YOUR_PUBLISHER_IQ_EXIT_AD_UNIT" }
  };

  /// <summary>
  /// Adds the rewarded amount to both the spendable balance and the lifetime total, through the
  /// currency manager.
  /// </summary>
  protected override void GrantReward(int amount) {
    // The analytics event goes out before the coins are credited, and carries the amount under the
    // key coins.
    BI.Event("RewardedCoins", new Dictionary<string, object>() {
      { "coins", amount }
    });
    Zaltarex.InAppPurchase.CurrencyManager.EarnAmount(Currency.Coins, amount, false);
    // The message is built from the amount, so a reward of 1500 shows Great! and then Have 1500
    // coins on a second line.
    UIManager.instance.ShowInfo("Great!\nHave " + amount + " coins", true, false);
  }

}
}
