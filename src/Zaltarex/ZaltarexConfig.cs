/*
 * Game-wide compile-time identity constants: namespace, store id, short and long titles, and a
 * privacy policy link.
 */
namespace Zaltarex {
    public static class ZaltarexConfig {

		/// <summary>
		/// IAPConfig.NAMESPACE_PREFIX and BIConfig.APP_NAMESPACE are both built from this value, so
		/// changing it changes both.
		/// </summary>
		public const string GAME_NAMESPACE = "com.zaltarex.hopeless";
		public const string GAME_ITUNES_ID = "YOUR_ITUNES_APP_ID";
		public const string GAME_SHORT_TITLE = "Hopeless";
		public const string GAME_LONG_TITLE = "Hopeless: The Dark Cave";
		public const string PRIVACY_POLICY_URL = "https://www.gamestudio.example/games/hopeless/privacypolicy.htm";
    }
}
