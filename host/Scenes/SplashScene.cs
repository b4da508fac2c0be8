using UnityEngine;
using UnityEngine.UI;

namespace Host.Scenes
{
    /// <summary>
    /// The first scene: the splash picture fading out over a loading bar, then MainSceneLoader loads "main".
    /// </summary>
    public static class SplashScene
    {
        public const string Name = "splash";

        public static void Build()
        {
            GameObject canvas = SceneTools.UI("Canvas", null, typeof(Canvas));
            Slider loadingBar = SceneTools.UI("LoadingBar", canvas.transform, typeof(Slider)).GetComponent<Slider>();
            Image splash = SceneTools.UI("Splash", canvas.transform, typeof(Image)).GetComponent<Image>();

            MainSceneLoader loader = SceneTools.Object("MainSceneLoader", null, typeof(MainSceneLoader)).GetComponent<MainSceneLoader>();
            SceneTools.Set(loader, "loadingBar", loadingBar);
            SceneTools.Set(loader, "imageFadeFromSplash", splash);
        }
    }
}
