namespace Host.Scenes
{
    /// <summary>
    /// The challenge-mode canvas: its screens, overlays and dialogues (CMScreensController).
    /// </summary>
    public static class CMPart
    {
        public static void Build(MainScene.Parts parts)
        {
        }
    }
}
