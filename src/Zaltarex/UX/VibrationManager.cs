namespace Zaltarex.UX {

	/// <summary>Plays haptic effects on the device.</summary>
	public static class VibrationManager {

		/// <summary>The default vibration of a button click.</summary>
		public static void PlayClick () {
			PlayEffect(Vibration.SHARP_CLICK_100);
		}

		public static void PlayEffect (Vibration effect) {
			if (effect == Vibration.NONE)
				return;
			NativeHaptics.PlayEffect((int)effect);
		}
	}
}
