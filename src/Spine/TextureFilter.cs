/*
 * Texture filters; implicit values go from zero (Nearest) to six (MipMapLinearLinear), so order
 * matters.
 */
namespace Spine {
	public enum TextureFilter {
		Nearest, Linear, MipMap, MipMapNearestNearest, MipMapLinearNearest, MipMapNearestLinear, MipMapLinearLinear
	}
}
