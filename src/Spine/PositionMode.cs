/*
 * Two position modes: Fixed (0), which is the default, and Percent (1).
 */
namespace Spine {
	public enum PositionMode {
		Fixed, Percent
	}
}
