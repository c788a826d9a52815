namespace Zaltarex.Reporting {

    public static class BIConfig {

        public const string IRON_TABLE = "zaltarex.zaltarex_events";
		/// <summary>
		/// This has the same value as ZaltarexConfig.GAME_NAMESPACE and, unlike
		/// IAPConfig.NAMESPACE_PREFIX, has no trailing dot.
		/// </summary>
		public const string APP_NAMESPACE = ZaltarexConfig.GAME_NAMESPACE;
        public const string APPSFLYER_DEV_KEY = "YOUR_APPSFLYER_DEV_KEY";

        #region We use interface-typed constants in order to be able for extending it with other values as we progress through our games.
        public enum FTUE {
            None,
            EngineStarted
        }
        #endregion
    }
}
