/*
 * Pose selector passed to Timeline.Apply; Setup is 0, so it is the default.
 */
namespace Spine {
	public enum MixPose {
		Setup, Current, CurrentLayered
	}
}
