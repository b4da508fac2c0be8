namespace Host.Scenes
{
    /// <summary>
    /// The tutorial canvas and the intro tutorial steps, registered as prefabs by name.
    /// </summary>
    public static class TutorialPart
    {
        public static void Build(MainScene.Parts parts)
        {
        }
    }
}
