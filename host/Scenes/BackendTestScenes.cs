using UnityEngine;
using UnityEngine.UI;

namespace Host.Scenes
{
    /// <summary>
    /// The backend's developer test scenes (TestGameSparksController and its model and view, NotificationHandlerExample).
    /// </summary>
    public static class BackendTestScenes
    {
        public static void Register()
        {
            EngineHost.RegisterScene("TestGameSparksController", BuildTestGameSparks);
            EngineHost.RegisterScene("NotificationHandlerExample", () => SceneTools.Object("NotificationHandler", null, typeof(NotificationHandler)));
        }

        /// <summary>
        /// The controller with its model (the inputs as the Inspector sets them: a tester's account) and its view (the
        /// log, friends and battles texts), and a button for each of its public handlers that takes no argument.
        /// </summary>
        private static void BuildTestGameSparks()
        {
            GameObject go = SceneTools.Object("TestGameSparks", null, typeof(TestGameSparksModel), typeof(TestGameSparksView));
            TestGameSparksModel model = go.GetComponent<TestGameSparksModel>();
            model.UserName = "tester";
            model.Password = "secret1";
            model.Email = "tester@mail.example";
            model.EmailOfInterest = "tester@mail.example";
            model.UserNameOfInterest = "tester";
            model.UniqueFieldName = "userName";
            model.UniqueFieldValue = "tester";
            TestGameSparksController test = go.AddComponent<TestGameSparksController>();
            SceneTools.Set(test, "model", model);
            SceneTools.Set(test, "view", go.GetComponent<TestGameSparksView>());

            GameObject canvas = SceneTools.UI("Canvas", null, typeof(Canvas));
            TestGameSparksView view = go.GetComponent<TestGameSparksView>();
            SceneTools.Set(view, "model", model);
            SceneTools.Set(view, "logText", SceneTools.UI("Log", canvas.transform, typeof(Text)).GetComponent<Text>());
            SceneTools.Set(view, "friendsText", SceneTools.UI("Friends", canvas.transform, typeof(Text)).GetComponent<Text>());
            SceneTools.Set(view, "battlesText", SceneTools.UI("Battles", canvas.transform, typeof(Text)).GetComponent<Text>());
            foreach (System.Reflection.MethodInfo handler in typeof(TestGameSparksController).GetMethods())
            {
                if (handler.DeclaringType == typeof(TestGameSparksController) && handler.ReturnType == typeof(void) && handler.GetParameters().Length == 0)
                {
                    UnityEngine.Events.UnityAction action = (UnityEngine.Events.UnityAction)System.Delegate.CreateDelegate(typeof(UnityEngine.Events.UnityAction), test, handler);
                    DatabaseTestScenes.Button(canvas.transform, handler.Name).onClick.AddListener(action);
                }
            }
        }
    }
}
