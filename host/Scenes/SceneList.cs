using UnityEngine;

namespace Host.Scenes
{
    /// <summary>
    /// Every scene and prefab of the game, registered with the engine.
    /// </summary>
    public static class SceneList
    {
        public static void RegisterAll()
        {
            EngineHost.RegisterScene(SplashScene.Name, SplashScene.Build);
            EngineHost.RegisterScene(MainScene.Name, MainScene.Build);
            DatabaseTestScenes.Register();
            MarketTestScenes.Register();
            FormatTestScenes.Register();
            BackendTestScenes.Register();
            PartnerTestScenes.Register();
        }
    }
}
