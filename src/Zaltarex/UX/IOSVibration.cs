namespace Zaltarex.UX {
	/// <summary>
	/// Generic Enum to fetch feedback from iOS UIFeedbackGenerator Haptics
	/// </summary>
	public enum IOSVibration {
        SuccessNotification,
        WarningNotification,
        ErrorNotification,
        Selection,
        LightImpact,
        MediumImpact,
        HeavyImpact,
    }
}
