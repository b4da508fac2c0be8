namespace Host.Scenes
{
    /// <summary>
    /// The backend's developer test scenes (TestGameSparksController and its model and view, NotificationHandlerExample).
    /// </summary>
    public static class BackendTestScenes
    {
        public static void Register()
        {
        }
    }
}
