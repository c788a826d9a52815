/*
 * Three spacing modes numbered 0 to 2, with Length as the default.
 */
namespace Spine {
	public enum SpacingMode {
		Length, Fixed, Percent
	}
}
