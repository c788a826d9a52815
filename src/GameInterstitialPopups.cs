using UnityEngine;
using GameStateNamespace;

public class GameInterstitialPopups : InterstitialPopups {

  void Start() {
    // Popups that share a menu type are numbered in list order. A GetBlobsPopup or GoToShopPopup
    // beyond the second keeps whatever conditions it already had.
    int rateAppPriority = 0, facebookLikePriority = 0, blobsPopupPriority = 0, goToShopPriority = 0;
    foreach (Popup popup in popups) {
      switch (popup.popup) {
        default:
          break;
        case Engine.Menu.FacebookLoginGiftPopup:
          popup.additionalConditions =
            () => { return !FacebookManager.instance.isLoggedIn && !GameState.instance.LoggedInToFacebook; };
          break;
        case Engine.Menu.RateUsPopup:
          // Only the first Rate Us popup is tied to RatedGame. Any later Rate Us popups are left
          // with their existing conditions, and the Like Us case below follows the same rule.
          if (rateAppPriority == 0) popup.additionalConditions = () => { return !GameState.instance.RatedGame; };
          rateAppPriority++;
          break;
        case Engine.Menu.FacebookLikeUsPopup:
          if (facebookLikePriority == 0) popup.additionalConditions = () => { return !GameState.instance.OpenedFacebook; };
          facebookLikePriority++;
          break;
        case Engine.Menu.GetBlobsPopup:
          switch (blobsPopupPriority) {
            case 0: popup.additionalConditions =
              () => { return GameState.instance.ShopEngagement == GameState.ShopEngagementType.Visitor || GameState.instance.ShopEngagement == GameState.ShopEngagementType.Sharer; };
              break;
            // The second blobs popup targets buyers who are running low, meaning fewer than 4
            // blobs.
            case 1: popup.additionalConditions =
              () => { return GameState.instance.ShopEngagement == GameState.ShopEngagementType.Buyer && GameState.instance.Blobs < 4; };
              break;
          }
          blobsPopupPriority++;
          break;
        case Engine.Menu.GoToShopPopup:
          switch (goToShopPriority) {
            case 0: popup.additionalConditions = 
              () => { return GameState.instance.ShopEngagement == GameState.ShopEngagementType.Stranger; };
              break;
            case 1: popup.additionalConditions = 
              () => { return GameState.instance.ShopEngagement == GameState.ShopEngagementType.Visitor || GameState.instance.ShopEngagement == GameState.ShopEngagementType.Sharer; };
              break;
          }
          goToShopPriority++;
          break;
      }
    }
  }
}
