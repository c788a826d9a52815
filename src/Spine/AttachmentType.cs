/*
 * Attachment kinds, implicitly numbered from 0 (Region) to 6 (Clipping) in declaration order.
 */
namespace Spine {
	public enum AttachmentType {
		Region, Boundingbox, Mesh, Linkedmesh, Path, Point, Clipping
	}
}
