namespace Host.Scenes
{
    /// <summary>
    /// The newspaper screen of scene "main".
    /// </summary>
    public static class NewspaperPart
    {
        public static void Build(MainScene.Parts parts)
        {
        }
    }
}
