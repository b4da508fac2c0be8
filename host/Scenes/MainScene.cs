using UnityEngine;

namespace Host.Scenes
{
    /// <summary>
    /// The game's scene. Empty for now: the controllers, screens and objects join it as they come into the build.
    /// </summary>
    public static class MainScene
    {
        public const string Name = "main";

        public static void Build()
        {
            SceneTools.Object("main", null);
        }
    }
}
