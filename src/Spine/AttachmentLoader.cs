/*
 * Factory contract that creates each Spine attachment kind for a skin by name; region, mesh and
 * skinned mesh also take a path, bounding boxes don't.
 */
using System;

namespace Spine {
    public interface AttachmentLoader {
        RegionAttachment NewRegionAttachment(Skin skin, String name, String path);
        MeshAttachment NewMeshAttachment(Skin skin, String name, String path);
        SkinnedMeshAttachment NewSkinnedMeshAttachment(Skin skin, String name, String path);
        BoundingBoxAttachment NewBoundingBoxAttachment(Skin skin, String name);
    }

}
