/*
 * Gives game code static entry points that pass a running count to the inherited
 * GrantAchievementIfEligible together with one of the achievement lists, or pass the single
 * double-kill achievement to GrantAchievement. These lists and the achievement are taken from the
 * most recently awakened instance. Every entry point returns without effect while no instance has
 * awoken.
 */
using UnityEngine;

namespace Product.Social {
  public class GameAchievements : Zaltarex.Social.GooglePlayAchievements {
    private static GameAchievements instance;

    public AchievementsList coinsAchievements;
    public AchievementsList killsAchievements;
    public AchievementsList armoredKillsAchievements;
    public AchievementsList friendlyKillsAchievements;
    public AchievementsList stackUseAchievements;
    public AchievementsList savesAchievements;
    public Achievement doubleKillAchievement;

    protected void Awake() {
      // Each Awake overwrites the static reference, so with several instances only the last to
      // awake receives grants.
      instance = this;
    }

    public static void GrantCoinsAchievementIfEligible(uint coins) {
      if (instance == null) {
        return;
      }
      // In an unchecked context, counts above int.MaxValue become negative after this cast.
      GrantAchievementIfEligible((int) coins, instance.coinsAchievements);
    }

    public static void GrantKillsAchievementIfEligible(uint kills) {
      if (instance == null) {
        return;
      }
      GrantAchievementIfEligible((int) kills, instance.killsAchievements);
    }

    public static void GrantArmoredKillsAchievementIfEligible(uint kills) {
      if (instance == null) {
        return;
      }
      GrantAchievementIfEligible((int) kills, instance.armoredKillsAchievements);
    }

    public static void GrantFriendlyKillsAchievementIfEligible(uint kills) {
      if (instance == null) {
        return;
      }
      GrantAchievementIfEligible((int) kills, instance.friendlyKillsAchievements);
    }

    public static void GrantStackUseAchievementIfEligible(int uses) {
      if (instance == null) {
        return;
      }
      // Uses already arrive as int, so no cast is needed here.
      GrantAchievementIfEligible(uses, instance.stackUseAchievements);
    }

    public static void GrantSavesAchievementIfEligible(uint saves) {
      if (instance == null) {
        return;
      }
      GrantAchievementIfEligible((int) saves, instance.savesAchievements);
    }

    public static void GrantDoubleKills() {
      if (instance == null) {
        return;
      }
      // Double kills use no threshold list; the single achievement is granted on every call.
      GrantAchievement(instance.doubleKillAchievement);
    }
  }
}
