namespace Host.Scenes
{
    /// <summary>
    /// The floors' unlockable people and objects and the office shop of scene "main".
    /// </summary>
    public static class UnlockablesPart
    {
        public static void Build(MainScene.Parts parts)
        {
        }
    }
}
