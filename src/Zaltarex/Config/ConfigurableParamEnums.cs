using Zaltarex.UX;

namespace Zaltarex.Config {
    /// <summary>
    /// StaticValue is 0 in each parameter enum, so it is also the default value of an unset
    /// parameter field.
    /// </summary>
    public enum BoolParam {
        StaticValue, // something we can use for test not to be influenced by random choice
        ApprovePurchasesWhenServerIsDown,
		EnableMoreFromZaltarexNotification,
	}

    public enum FloatParam {
        StaticValue, // use this for avoiding randomness independent tests
        CoinsMultiplier,
        RemoveAdsPopupChance,
	}

    public enum IntParam {
        StaticValue, // something we can use for test not to be influenced by random choice
    }

    public enum StringParam {
        StaticValue, // something we can use for test not to be influenced by random choice
        SpecialEvent, // class Special event tracking what's happening today
	}

	public static class ConfigurableParam{
		/// <summary>
		/// String == is ordinal and case-sensitive, so a value must match this spelling and case
		/// exactly.
		/// </summary>
		public const string EVENT_CHRISTMAS = "Christmas";
	}

} // namespace Zaltarex.Config
