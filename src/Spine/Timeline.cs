/*
 * Timeline contract: Apply takes a skeleton, a time span, an events list and mix settings, and
 * PropertyId returns an integer.
 */
namespace Spine {
	public interface Timeline {
		void Apply (Skeleton skeleton, float lastTime, float time, ExposedList<Event> events, float alpha, MixPose pose, MixDirection direction);
		int PropertyId { get; }
	}
}
