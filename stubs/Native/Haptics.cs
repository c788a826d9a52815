// Stand-in for the native haptics plugin: records the effects it is asked to play.
using System.Collections.Generic;

public static class NativeHaptics
{
	/// <summary>Effect ids played, oldest first.</summary>
	public static readonly List<int> Played = new List<int>();

	public static void PlayEffect(int effect) { Played.Add(effect); }
}
