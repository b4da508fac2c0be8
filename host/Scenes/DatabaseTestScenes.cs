using UnityEngine;
using UnityEngine.UI;

namespace Host.Scenes
{
    /// <summary>
    /// Developer test scenes of the first commit, each a scene under its component's class name.
    /// </summary>
    public static class DatabaseTestScenes
    {
        public static void Register()
        {
            EngineHost.RegisterScene("TestSQLite", () => SceneTools.Object("TestSQLite", null, typeof(TestSQLite)));
            EngineHost.RegisterScene("TestConnectionDB", BuildTestConnectionDB);
        }

        /// <summary>The component, and a button for each of its public handlers; GetPrice's value goes to the log.</summary>
        private static void BuildTestConnectionDB()
        {
            TestConnectionDB test = SceneTools.Object("TestConnectionDB", null, typeof(TestConnectionDB)).GetComponent<TestConnectionDB>();
            GameObject canvas = SceneTools.UI("Canvas", null, typeof(Canvas));
            Button(canvas.transform, "GetPrice").onClick.AddListener(() => Debug.Log("GetPrice: " + test.GetPrice()));
            Button(canvas.transform, "AddInfo").onClick.AddListener(test.AddInfo);
            Button(canvas.transform, "connection").onClick.AddListener(test.connection);
            Button(canvas.transform, "DeleteTable").onClick.AddListener(test.DeleteTable);
        }

        /// <summary>A button labelled with its name by a plain Text.</summary>
        public static Button Button(Transform parent, string name)
        {
            GameObject go = SceneTools.UI(name, parent, typeof(Button));
            SceneTools.UI("Text", go.transform, typeof(Text)).GetComponent<Text>().text = name;
            return go.GetComponent<Button>();
        }
    }
}
