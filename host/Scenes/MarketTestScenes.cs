/*
 * Registers three test scenes with EngineHost by name. Each builder creates a root test object and
 * gives its component newly made colored materials. The simulator builder serves two scenes, and
 * the candle-stick scene differs only by switching candle drawing on and adding a drawing root.
 */
using UnityEngine;

namespace Host.Scenes
{
    /// <summary>
    /// Developer test scenes of the first commit, each a scene under its component's class name.
    /// </summary>
    public static class MarketTestScenes
    {
        public static void Register()
        {
            // Both lambdas call the same builder, and only the candles flag differs between them.
            EngineHost.RegisterScene("TestMarketSimulator", () => BuildMarketSimulator(false));
            EngineHost.RegisterScene("TestCandleStick", () => BuildMarketSimulator(true));
            EngineHost.RegisterScene("TestMultipleDayPriceRequest", BuildMultipleDayPriceRequest);
        }

        /// <summary>The simulator test drawing OL's closing prices; with candles, into a TestCandleStick root.</summary>
        private static void BuildMarketSimulator(bool candles)
        {
            TestMarketSimulator test = SceneTools.Object("TestMarketSimulator", null, typeof(TestMarketSimulator)).GetComponent<TestMarketSimulator>();
            test.redMaterial = Colored(Color.red);
            test.greenMaterial = Colored(Color.green);
            test.yellowMaterial = Colored(Color.yellow);
            if (candles)
            {
                test.drawCandleSticks = true;
                // The CandleSticks root is a separate top-level object, not a child of the
                // simulator object.
                test.candleStickDrawingRoot = SceneTools.Object("CandleSticks", null, typeof(TestCandleStick)).GetComponent<TestCandleStick>();
            }
        }

        private static void BuildMultipleDayPriceRequest()
        {
            TestMultipleDayPriceRequest test = SceneTools.Object("TestMultipleDayPriceRequest", null, typeof(TestMultipleDayPriceRequest)).GetComponent<TestMultipleDayPriceRequest>();
            test.redMaterial = Colored(Color.red);
            // This test gets only red and green materials, with no yellow one.
            test.greenMaterial = Colored(Color.green);
        }

        private static Material Colored(Color color)
        {
            // Each call makes a new Material, so no two fields share one.
            Material material = new Material();
            material.color = color;
            return material;
        }
    }
}
