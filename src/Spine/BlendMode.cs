/*
 * Blend modes; implicit values run from zero for normal to three for screen.
 */
namespace Spine {
	public enum BlendMode {
		normal, additive, multiply, screen
	}
}
