/*
 * Factory contract with one method per attachment kind, each given the owning skin and the
 * attachment name; only the region and mesh creators also take a path.
 */
using System;

namespace Spine {
	public interface AttachmentLoader {
		RegionAttachment NewRegionAttachment (Skin skin, String name, String path);

		MeshAttachment NewMeshAttachment (Skin skin, String name, String path);

		BoundingBoxAttachment NewBoundingBoxAttachment (Skin skin, String name);

		PathAttachment NewPathAttachment (Skin skin, String name);

		PointAttachment NewPointAttachment (Skin skin, String name);

		ClippingAttachment NewClippingAttachment (Skin skin, String name);
	}
}
