namespace Host.Scenes
{
    /// <summary>
    /// The partner offer: its activator, offer buttons, characters, sign-up form and web views.
    /// </summary>
    public static class ConversionPart
    {
        public static void Build(MainScene.Parts parts)
        {
        }
    }
}
