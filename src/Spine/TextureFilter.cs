/*
 * Seven texture filter modes; Nearest is 0 and MipMapLinearLinear is 6.
 */
namespace Spine {
	public enum TextureFilter {
		Nearest, Linear, MipMap, MipMapNearestNearest, MipMapLinearNearest, MipMapNearestLinear, MipMapLinearLinear
	}
}
