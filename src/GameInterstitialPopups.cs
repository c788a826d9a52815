/*
 * Counts interstitial popup triggers in games played and, at Start, attaches extra show conditions
 * to the configured popups by name. Popups that share a name are numbered in list order. The first
 * and second GetBlobsPopup or GoToShopPopup therefore get different shop-engagement tests. Only
 * the first RateUsPopup and FacebookLikeUsPopup get a test.
 */
using UnityEngine;
using Zaltarex;
using Zaltarex.UI;

public class GameInterstitialPopups : InterstitialPopups {

  protected override int GetTriggersCount() {
    return GameState.Games;
  }

  void Start() {
    // Each counter holds how many earlier popups had the same name, and that number picks the
    // condition for the next one.
    int rateAppPriority = 0, facebookLikePriority = 0, blobsPopupPriority = 0, goToShopPriority = 0;
    foreach (Popup popup in popups) {
      switch (popup.popup) {
        default:
          break;
        case nameof(Menu.FacebookLoginGiftPopup):
          popup.additionalConditions =
            _ => { return !GameState.Instance.LoggedInToFacebook; };
          break;
        case nameof(Menu.RateUsPopup):
          // Later rate popups keep whatever condition they already had.
          if (rateAppPriority == 0) popup.additionalConditions = _ => { return !GameState.Instance.RatedGame; };
          rateAppPriority++;
          break;
        case nameof(Menu.FacebookLikeUsPopup):
          if (facebookLikePriority == 0) popup.additionalConditions = _ => { return !GameState.Instance.OpenedFacebook; };
          facebookLikePriority++;
          break;
        case "GetBlobsPopup":
          switch (blobsPopupPriority) {
            // The first blobs popup targets visitors and sharers. The second targets buyers with
            // fewer than 4 blobs, so a buyer with 3 blobs qualifies and one with 4 does not. A
            // third or later one gets no new condition.
            case 0: popup.additionalConditions =
              _ => { return GameState.Instance.ShopEngagement == GameState.ShopEngagementType.Visitor || GameState.Instance.ShopEngagement == GameState.ShopEngagementType.Sharer; };
              break;
            case 1: popup.additionalConditions =
              _ => { return GameState.Instance.ShopEngagement == GameState.ShopEngagementType.Buyer && GameState.Instance.Blobs < 4; };
              break;
          }
          blobsPopupPriority++;
          break;
        case "GoToShopPopup":
          switch (goToShopPriority) {
            // Shop prompts step up with engagement: the first is for strangers, the second for
            // visitors and sharers.
            case 0: popup.additionalConditions = 
              _ => { return GameState.Instance.ShopEngagement == GameState.ShopEngagementType.Stranger; };
              break;
            case 1: popup.additionalConditions = 
              _ => { return GameState.Instance.ShopEngagement == GameState.ShopEngagementType.Visitor || GameState.Instance.ShopEngagement == GameState.ShopEngagementType.Sharer; };
              break;
          }
          goToShopPriority++;
          break;
      }
    }
  }
}
