namespace Host.Scenes
{
    /// <summary>
    /// Developer test scenes of the first commit, each a scene under its component's class name.
    /// </summary>
    public static class MarketTestScenes
    {
        public static void Register()
        {
        }
    }
}
