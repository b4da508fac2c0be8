// Stands in for the Unity engine: the player's side of it, which the host (Host.exe, tests) drives.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// What the Unity player does around the game: settings, registered scenes and prefabs, the frame loop, the input of
    /// the next frame. Reset() clears all engine state between tests.
    /// </summary>
    public static class EngineHost
    {
        private static readonly List<string> s_OpenedUrls = new List<string>();
        private static readonly List<string> s_Errors = new List<string>();

        #region Settings

        /// <summary>Application.persistentDataPath.</summary>
        public static string PersistentDataPath { get; set; }

        /// <summary>Application.streamingAssetsPath.</summary>
        public static string StreamingAssetsPath { get; set; }

        /// <summary>The folder Resources.Load reads text assets from.</summary>
        public static string ResourcesPath { get; set; }

        /// <summary>Game time of one frame, in seconds (Time.deltaTime).</summary>
        public static float FrameTime
        {
            get { return Engine.s_FrameTime; }
            set { Engine.s_FrameTime = value; }
        }

        #endregion

        #region Scenes and prefabs

        /// <summary>SceneManager.LoadScene(name) runs build, which makes the scene's objects.</summary>
        public static void RegisterScene(string name, Action build)
        {
            Engine.s_Scenes[name] = build;
        }

        /// <summary>
        /// Keeps a root GameObject as a prefab asset under that name (Resources.Load, Instantiate): inactive outside
        /// any scene, surviving scene loads. Build it inside Build() so that nothing of it wakes.
        /// </summary>
        public static void RegisterPrefab(string name, GameObject prefab)
        {
            Engine.RegisterPrefab(name, prefab);
        }

        /// <summary>The prefab registered under that name, or null.</summary>
        public static GameObject GetPrefab(string name)
        {
            GameObject prefab;
            return Engine.s_Prefabs.TryGetValue(name, out prefab) ? prefab : null;
        }

        /// <summary>Runs build as a scene load does: Awake/OnEnable of what it makes wait until it has returned.</summary>
        public static void Build(Action build)
        {
            Engine.Build(build);
        }

        /// <summary>Loads the scene now (the current scene's objects are destroyed); false when it isn't registered.</summary>
        public static bool LoadScene(string name)
        {
            return Engine.LoadSceneNow(name);
        }

        /// <summary>The name of the loaded scene.</summary>
        public static string SceneName { get { return Engine.s_SceneName; } }

        /// <summary>Root objects of the loaded scene and the don't-destroy-on-load ones, in order.</summary>
        public static List<GameObject> Roots { get { return Engine.LoadedRoots(); } }

        #endregion

        #region Frames and input

        /// <summary>Runs one frame.</summary>
        public static void RunFrame()
        {
            Engine.RunFrame();
        }

        /// <summary>Runs the action at the start of the next frame.</summary>
        public static void NextFrame(Action action)
        {
            Engine.NextFrame(action);
        }

        /// <summary>The key is down during the next frame.</summary>
        public static void PressKey(KeyCode key)
        {
            Input.Press(key);
        }

        /// <summary>Frames run so far.</summary>
        public static int FrameCount { get { return Engine.s_FrameCount; } }

        #endregion

        #region Records

        /// <summary>URLs passed to Application.OpenURL, in order.</summary>
        public static List<string> OpenedUrls { get { return s_OpenedUrls; } }

        /// <summary>Every Debug.LogError and Debug.LogException message (the latter include exceptions in game code).</summary>
        public static List<string> Errors { get { return s_Errors; } }

        #endregion

        /// <summary>Clears all engine state: objects, scenes, prefabs, coroutines, time, input, records.</summary>
        public static void Reset()
        {
            Engine.Reset();
            Input.Reset();
            Resources.Reset();
            s_OpenedUrls.Clear();
            s_Errors.Clear();
        }
    }
}
