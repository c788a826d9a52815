/*
 * Holds compile-time constants for notifications: a default title, a URL scheme, sender and app
 * keys, and integer ids for custom notifications, currently 1 and 300.
 */
namespace Zaltarex.Engagement {
	public static class NotificationsConfig{

		public const string DEFAULT_TITLE = "Hopeless";

		public const string GAME_URL_SCHEME = "zaltarex://hopeless";
		public const string GCM_SENDER_ID = "TODO";
		public const string REACTION_APP_KEY = "TODO";

		#region Custom notifications ids

		public const int MORE_FROM_ZALTAREX_URL_ID = 1;
		public const int DAILY_GIFT_AVAILABLE_ID = 300;

		#endregion Custom notifications ids

	} // class NotificationsConfig
}
