// Stand-in for GameSparks.RT, the GameSparks SDK's real-time namespace, which the game imports but uses nothing from.
namespace GameSparks.RT
{
    /// <summary>
    /// Only here so that the namespace exists in this assembly's metadata (an empty namespace
    /// declaration does not reach a referencing assembly).
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}
