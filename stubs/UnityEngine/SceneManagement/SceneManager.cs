// Stands in for the Unity engine: UnityEngine.SceneManagement.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0
    }

    /// <summary>
    /// Loads the scenes the host registered: at the start of the next frame the current scene's objects are destroyed
    /// and the scene's builder runs.
    /// </summary>
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Engine.QueueSceneLoad(sceneName, null);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            AsyncOperation operation = new AsyncOperation();
            Engine.QueueSceneLoad(sceneName, operation);
            return operation;
        }
    }
}
