namespace Zaltarex.Advertising {
	public static class AdsConfig{
		public const string SUPERSONIC_APPLICATION_KEY = "YOUR_SUPERSONIC_APPLICATION_KEY";
		public enum BannerPlacement {
			/// <summary>
			/// None is 0 in each of these enums, so an unassigned placement field reads as None.
			/// </summary>
			None,
			GlobalBanner, // This is the global Supersonic instance Banner so far
		}

		public enum OfferWallPlacement {
			None
		}

		public enum Placement {
			None,
			Startup,
			GameOver
		}

		// The actual rewarded videos configuration and editing is made on Supersonic's website.
		public enum RewardedVideoPlacement {
			None,
            Continue,
            Coins,
            Gun
        }
	}
}
