/*
 * Lists every UI menu and popup by name with implicit values: None is 0 and therefore the default,
 * and each later member counts up by one in declaration order.
 */
namespace Zaltarex.UI {
    #region User interface menus enumeration. You can create a new menu by adding a new value to this enumerator, but you must update the Utils.GetMenuPath() -method.
	/// <summary>
	/// Copy-paste this list every-time you need a brand new Menu
	/// </summary>
    public enum Menu {
		None,

		GameGuiMenu,
		PauseMenu,
		InformationPopup,
		PushInfoPopup,
		ExitPopup,
		UpdateGamePopup,
		StaticAdPopup,
		RewardedVideoRewardPopup,

		InterstitialPopupMenu,
		NotificationsPermissionRequestPopup,
		SettingsPopup,
		RateUsPopup,
		HavingFunPopup,
		FeedbackPopup,
		FacebookLikeUsPopup,
		FacebookLoginGiftPopup,
		SaveProgressOnFacebookPopup,
		KillerPackPopup,
		CrossPromoImagePopup,
		PushOfferPopup,
		PushMultipleOfferPopup,
		DailyGiftPopup,
		StatsPopup,
		RemoveAdsPopup,

		PausePopup,
		CheatsPopup,

		/// <summary>
		/// Values are positional: MainMenu is 27 and ContinueMenu is 30, so inserting a member
		/// earlier in the list shifts them and every member after it.
		/// </summary>
		MainMenu,
		GunsMenu,

		GameOverMenu,
		ContinueMenu
	}
    #endregion
}
