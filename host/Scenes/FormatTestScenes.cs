using UnityEngine;

namespace Host.Scenes
{
    /// <summary>
    /// Developer test scenes of the first commit, each a scene under its component's class name.
    /// </summary>
    public static class FormatTestScenes
    {
        public static void Register()
        {
            EngineHost.RegisterScene("TestSerialization", BuildTestSerialization);
            EngineHost.RegisterScene("TestMiniJSON", () => SceneTools.Object("TestMiniJSON", null, typeof(TestMiniJSON)));
            EngineHost.RegisterScene("TestStringSplit", () => SceneTools.Object("TestStringSplit", null, typeof(TestStringSplit)));
        }

        /// <summary>Saves a value with test 2 (ISerializable) and loads it back.</summary>
        private static void BuildTestSerialization()
        {
            TestSerialization test = SceneTools.Object("TestSerialization", null, typeof(TestSerialization)).GetComponent<TestSerialization>();
            SceneTools.Set(test, "saveFile", true);
            SceneTools.Set(test, "test1", false);
        }
    }
}
