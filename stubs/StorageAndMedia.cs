// Stand-in for XNA Game Studio 3.1's Storage and Media namespaces, which the project only names in
// its usings: one empty type each, so that the namespaces exist.
namespace Microsoft.Xna.Framework.Storage
{
    public class StorageDevice
    {
    }
}

namespace Microsoft.Xna.Framework.Media
{
    public static class MediaPlayer
    {
    }
}
