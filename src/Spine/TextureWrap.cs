/*
 * Wrap modes; MirroredRepeat is zero, ClampToEdge one, Repeat two, by order.
 */
namespace Spine {
	public enum TextureWrap {
		MirroredRepeat, ClampToEdge, Repeat
	}
}
