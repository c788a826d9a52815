/*
 * Compile-time social settings: a page link, default leaderboard ids for Google Play and Game
 * Center, four availability flags and an Achievement enum.
 */
namespace Zaltarex.Social {
    public static class SocialConfig {
		public const string FACEBOOK_PAGE = "https://www.facebook.com/examplegamepage";

		#region Google Play Social config
		public const string DEFAULT_GOOGLE_PLAY_LEADERBOARD = "YOUR_GOOGLE_PLAY_LEADERBOARD_ID";
	    #region Game Center Social config
		public const string DEFAULT_GAME_CENTER_LEADERBOARD = "YOUR_GAME_CENTER_LEADERBOARD_ID";
		#endregion
		#endregion

		/// <summary>
		/// These flags are const, so changing one needs a rebuild; only the Google Play leaderboard
		/// flag is true.
		/// </summary>
		public const bool hasLeaderboardGooglePlay = true;
        public const bool hasAchievementsGooglePlay = false;
        public const bool hasLeaderboardGameCenter = false;
        public const bool hasAchievementsGameCenter = false;

		/// <summary>This is the unique achievement ID.</summary>
        public enum Achievement {
            TODO
        }
    }
}
