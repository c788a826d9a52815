/*
 * Two-value direction, In (0) or Out (1), passed to Timeline.Apply.
 */
namespace Spine {
	public enum MixDirection {
		In, Out
	}
}
