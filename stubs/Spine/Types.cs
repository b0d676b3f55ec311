// Stand-in for the spine-csharp runtime: the types that the interface fragments in src/Spine name.
// Nothing in the game calls their members, so they hold none.
namespace Spine
{
    public class Skin { }
    public class Skeleton { }
    public class Event { }
    public class ExposedList<T> { }
    public class AtlasPage { }
    public class RegionAttachment { }
    public class MeshAttachment { }
    public class SkinnedMeshAttachment { }
    public class BoundingBoxAttachment { }
}
