using Event = Spine.Event;

namespace Spine {
	public enum MixPose {
		Setup, Current, CurrentLayered
	}
}
