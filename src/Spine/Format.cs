/*
 * Pixel formats; values run implicitly from zero for Alpha to six for RGBA8888.
 */
namespace Spine {
	public enum Format {
		Alpha, Intensity, LuminanceAlpha, RGB565, RGBA4444, RGB888, RGBA8888
	}
}
