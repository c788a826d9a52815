/*
 * Texture pixel formats numbered 0 (Alpha) to 6 (RGBA8888) in declaration order.
 */
namespace Spine {
	public enum Format {
		Alpha, Intensity, LuminanceAlpha, RGB565, RGBA4444, RGB888, RGBA8888
	}
}
