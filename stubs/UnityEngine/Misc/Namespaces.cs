// Stands in for the Unity engine: namespaces the game imports without using anything from them.
// A namespace exists for the compiler only when it holds a type, hence the empty internal ones.
namespace UnityEngine.Networking
{
    internal static class NamespaceMarker
    {
    }
}

namespace UnityEngine.Audio
{
    internal static class NamespaceMarker
    {
    }
}
