using System;

namespace Zaltarex.InAppPurchase {
	public static class IAPConfig {

		// Identifiers of IAP streams.
		// You should not changes those IDs after your game has been released, as they will be considered as new
		// products in the markets, and upgrade players won't receive the purchase.
		// Prefix of IDs on stores are already set in IDC_3_Creator project.

		// Kochava App Guid for validating subscriptions
		public const string IAP_VALIDATION_API_KEY = "YOUR_IAP_VALIDATION_API_KEY";
		/// <summary>
		/// This is a compile-time constant equal to "com.zaltarex.hopeless.". For example, a product
		/// id "pack1" becomes "com.zaltarex.hopeless.pack1".
		/// </summary>
		public const string NAMESPACE_PREFIX = ZaltarexConfig.GAME_NAMESPACE+".";
	}
}
