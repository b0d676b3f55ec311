/*
 * Lowercase names for the four attachment kinds the AttachmentLoader contract creates.
 */
namespace Spine {
	public enum AttachmentType {
		region, boundingbox, mesh, skinnedmesh
	}
}
