namespace Zaltarex.UX {
	/// <summary>
	/// UX vibration API for native apps.
	/// Functions define: powerful, less powerful, weak strength for vibration.
	/// These does not support browser platforms.
	/// </summary>
	public enum Vibration {
		NONE = -1,
		/// <summary>
		/// CLICK functions are a powerful and a sudden vitfration action.
		/// NONE is -1, so this member is 0 and is what an unassigned Vibration field holds. Set
		/// NONE explicitly when no vibration is wanted.
		/// </summary>
		SHARP_CLICK_100,
		/// <summary>
		/// Each intensity family takes three consecutive values in 100, 66, 33 order. For example,
		/// SHARP_CLICK runs from 0 to 2 and STRONG_CLICK from 3 to 5.
		/// </summary>
		SHARP_CLICK_66,
		SHARP_CLICK_33,
		STRONG_CLICK_100,
		STRONG_CLICK_66,
		STRONG_CLICK_33,
		/// <summary>
		/// BUMP is a slightly weaker, sudden vibration action, this is perfect for short weapon vibrations
		/// </summary>
		BUMP_100,
		BUMP_66,
		BUMP_33,
		/// <summary>
		/// BOUNCE a subtle, weak vibration action
		/// </summary>
		BOUNCE_100,
		BOUNCE_66,
		BOUNCE_33,
		/// <summary>
		/// DOUBLE CLICK consists of two rapid vibrations, 25ms between each vibration.
		/// </summary>
		DOUBLE_SHARP_CLICK_100,
		DOUBLE_SHARP_CLICK_66,
		DOUBLE_SHARP_CLICK_33,
		DOUBLE_STRONG_CLICK_100,
		DOUBLE_STRONG_CLICK_66,
		DOUBLE_STRONG_CLICK_33,
		DOUBLE_BUMP_100,
		DOUBLE_BUMP_66,
		DOUBLE_BUMP_33,

		TRIPLE_STRONG_CLICK_100,
		TRIPLE_STRONG_CLICK_66,
		TRIPLE_STRONG_CLICK_33,
		/// <summary>
		/// TICK is a single short abrupt vibration.
		/// </summary>
		TICK_100,
		TICK_66,
		TICK_33,
		/// <summary>
		/// BUZZ is a rapid vibration for about a fourth or half of a second
		/// </summary>
		LONG_BUZZ_100,
		LONG_BUZZ_66,
		LONG_BUZZ_33,
		SHORT_BUZZ_100,
		SHORT_BUZZ_66,
		SHORT_BUZZ_33,
		/// <summary>
		/// TRANSITION RAMP UP is a long intensifying vibration that is 1 second long
		/// </summary>
		LONG_TRANSITION_RAMP_UP_100,
		LONG_TRANSITION_RAMP_UP_66,
		LONG_TRANSITION_RAMP_UP_33,
		SHORT_TRANSITION_RAMP_UP_100,
		SHORT_TRANSITION_RAMP_UP_66,
		SHORT_TRANSITION_RAMP_UP_33,
		/// <summary>
		/// TRANSITION RAMP DOWN is a long fading vibration that is 1 second long
		/// </summary>
		LONG_TRANSITION_RAMP_DOWN_100,
		LONG_TRANSITION_RAMP_DOWN_66,
		LONG_TRANSITION_RAMP_DOWN_33,
		SHORT_TRANSITION_RAMP_DOWN_100,
		SHORT_TRANSITION_RAMP_DOWN_66,
		SHORT_TRANSITION_RAMP_DOWN_33,
		/// <summary>
		/// PULSE are patterns of vibration swells and falls
		/// </summary>
		FAST_PULSE_100,
		FAST_PULSE_66,
		FAST_PULSE_33,
		/// <summary>
		/// PULSING are patterns of vibration repeatedly pulsing
		/// </summary>
		FAST_PULSING_100,
		FAST_PULSING_66,
		FAST_PULSING_33,
		SLOW_PULSE_100,
		SLOW_PULSE_66,
		SLOW_PULSE_33,
		SLOW_PULSING_100,
		SLOW_PULSING_66,
		SLOW_PULSING_33,
		/// <summary>
		/// TRANSITION is a vibration pattern that begins with a sudden vibration punctuated by a quick succession of decreasing vibrations
		/// </summary>
		TRANSITION_BUMP_100,
		TRANSITION_BUMP_66,
		TRANSITION_BUMP_33,

		TRANSITION_BOUNCE_100,
		TRANSITION_BOUNCE_66,
		TRANSITION_BOUNCE_33,
		/// <summary>
		/// ALERT is a pattern of sharp bumps that increase gradually.
		/// </summary>
		ALERT1,
		/// <summary>
		/// ALERT, EXPLOSION, WEAPON and TEXTURE have ten numbered variants instead of three
		/// intensities. ALERT1 is 63 and ALERT10 is 72.
		/// </summary>
		ALERT2,
		ALERT3,
		ALERT4,
		ALERT5,
		ALERT6,
		ALERT7,
		ALERT8,
		ALERT9,
		ALERT10,
        /// <summary>
        /// Explosion 1-10
        /// </summary>
        EXPLOSION1,
        EXPLOSION2,
        EXPLOSION3,
        EXPLOSION4,
        EXPLOSION5,
        EXPLOSION6,
        EXPLOSION7,
        EXPLOSION8,
        EXPLOSION9,
        EXPLOSION10,
		/// <summary>
		/// WEAPON is a round of starburst bumps and tick vibrations with a sudden bump burst in the beginning
		/// </summary>
		WEAPON1,
		WEAPON2,
		WEAPON3,
		WEAPON4,
		WEAPON5,
		WEAPON6,
		WEAPON7,
		WEAPON8,
		WEAPON9,
		WEAPON10,
		/// <summary>
		/// IMPACTS are double patterns of a deep strong vibration followed by a much lighter vibration usually for impact like objects such as crates, shelves and collision sounds.
		/// </summary>
		IMPACT_WOOD_100,
		IMPACT_WOOD_66,
		IMPACT_WOOD_33,

		IMPACT_METAL_100,
		IMPACT_METAL_66,
		IMPACT_METAL_33,

		IMPACT_RUBBER_100,
		IMPACT_RUBBER_66,
		IMPACT_RUBBER_33,
		/// <summary>
		/// TEXTURE is also a set of double vibrations patterns but in between the patterns is a faint vibrations similar to rumbling
		/// This could be useful for walking textures such as water.
		/// </summary>
		TEXTURE1,
		TEXTURE2,
		TEXTURE3,
		TEXTURE4,
		TEXTURE5,
		TEXTURE6,
		TEXTURE7,
		TEXTURE8,
		TEXTURE9,
		TEXTURE10,
		/// <summary>
		/// ENGINES are vibrations based on consicutive runs of tick vibrations and smaller set of deeper more powerfull vibrations in a pattern akin to sputtering engine sounds.
		/// Engine 1 has a lengthy beginning that increases in intensity.
		/// Engine 2, 3 are itermittent increasing patterns
		/// Engine 4 is a long constant sputtering like the ignition of a generator.
		/// </summary>
		ENGINE1_100,
		ENGINE1_66,
		ENGINE1_33,
		ENGINE2_100,
		ENGINE2_66,
		ENGINE2_33,
		ENGINE3_100,
		ENGINE3_66,
		ENGINE3_33,
		ENGINE4_100,
		ENGINE4_66,
		/// <summary>
		/// This is the last value, 123. Unity stores enum fields as integers, so inserting a
		/// pattern anywhere above renumbers everything after it.
		/// </summary>
		ENGINE4_33
	} //Zaltarex.UX.Vibration
}
