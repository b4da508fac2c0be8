// Stand-in for the namespaces the game imports but uses nothing from: Facebook.Unity, NaughtyAttributes, Evvotia_Utilities.
// Each holds one internal type only so that the namespace exists in this assembly's metadata: an empty
// namespace declaration does not reach a referencing assembly.

namespace Facebook.Unity
{
    internal static class NamespaceMarker
    {
    }
}

namespace NaughtyAttributes
{
    internal static class NamespaceMarker
    {
    }
}

namespace Evvotia_Utilities
{
    internal static class NamespaceMarker
    {
    }
}
