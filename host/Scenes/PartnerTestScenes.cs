namespace Host.Scenes
{
    /// <summary>
    /// The partner server's and web view's developer test scenes (TestWeltezaServersConnection, ConcersionDummyUI, TestSSL, UniWebViewTest).
    /// </summary>
    public static class PartnerTestScenes
    {
        public static void Register()
        {
        }
    }
}
