using System.Net;
using dk.Taltalio.WeltezaServers;
using UnityEngine;
using UnityEngine.UI;

namespace Host.Scenes
{
    /// <summary>
    /// The partner server's and web view's developer test scenes (TestWeltezaServersConnection, ConcersionDummyUI, TestSSL, UniWebViewTest).
    /// The scenes that call outside addresses (ConcersionDummyUI's ping, TestSSL) send them through the partner
    /// server's stand-in as their web proxy, at the address of serverConfig.xml.
    /// </summary>
    public static class PartnerTestScenes
    {
        public static void Register()
        {
            EngineHost.RegisterScene("TestWeltezaServersConnection", BuildTestWeltezaServersConnection);
            EngineHost.RegisterScene("ConcersionDummyUI", BuildConcersionDummyUI);
            EngineHost.RegisterScene("TestSSL", () =>
            {
                ProxyToThePartnerServer();
                SceneTools.Object("TestSSL", null, typeof(TestSSL));
            });
            EngineHost.RegisterScene("UniWebViewTest", () => SceneTools.Object("UniWebViewTest", null, typeof(UniWebView), typeof(UniWebViewTest)));
        }

        /// <summary>Outside addresses go to the partner server's stand-in (serverConfig.xml's IP and HTTP port).</summary>
        private static void ProxyToThePartnerServer()
        {
            WebRequest.DefaultWebProxy = new WebProxy("http://" + ServerInfo.Instance.IP + ":" + ServerInfo.Instance.HTTPPort);
        }

        /// <summary>
        /// The test and the partner connection it is given; it sends a first registration (update off), as its test
        /// player has no token yet to sign an update with.
        /// </summary>
        private static void BuildTestWeltezaServersConnection()
        {
            GameObject go = SceneTools.Object("TestWeltezaServersConnection", null, typeof(WeltezaServersConnection));
            TestWeltezaServersConnection test = go.AddComponent<TestWeltezaServersConnection>();
            SceneTools.Set(test, "conn", go.GetComponent<WeltezaServersConnection>());
            SceneTools.Set(test, "update", false);
        }

        /// <summary>
        /// The game's scene (for the player's profile, which the older flow reads) with the older flow's controller and
        /// its test UI: DummyCanvas/Start starts it, DummyCanvas/MainPanel shows its state and Continue takes the next step.
        /// </summary>
        private static void BuildConcersionDummyUI()
        {
            ProxyToThePartnerServer();
            MainScene.Build();
            GameObject controller = SceneTools.Object("ConversionController", null, typeof(WeltezaServersConnection), typeof(ConversionController));
            GameObject canvas = SceneTools.UI("DummyCanvas", null, typeof(Canvas));
            ConcersionDummyUI dummy = canvas.AddComponent<ConcersionDummyUI>();
            Button start = DatabaseTestScenes.Button(canvas.transform, "Start");
            GameObject panel = SceneTools.UI("MainPanel", canvas.transform);
            SceneTools.Set(dummy, "startBtn", start.gameObject);
            SceneTools.Set(dummy, "mainPanel", panel);
            SceneTools.Set(dummy, "text", SceneTools.UI("Text", panel.transform, typeof(Text)).GetComponent<Text>());
            SceneTools.Set(dummy, "conversionController", controller.GetComponent<ConversionController>());
            start.onClick.AddListener(dummy.OnStartClicked);
            DatabaseTestScenes.Button(panel.transform, "Continue").onClick.AddListener(dummy.OnContinueClicked);
        }
    }
}
