using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using Host.Scenes;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The Unity player: starts the game (scene "splash") and runs the typed commands, one a line.
    /// Tests drive the game through it as Host.exe does.
    /// </summary>
    public class HostSession
    {
        public const string FirstScene = SplashScene.Name;

        /// <summary>Set by the quit command.</summary>
        public bool HasQuit { get; private set; }

        /// <summary>
        /// Clears the engine, sets the paths (data: persistent data path; backend: the GameSparks stand-in's store, which
        /// starts with other data folders may share, by default one of the data folder's own), seeds Random, builds the
        /// databases and loads the first scene.
        /// </summary>
        public void Start(string dataDir, int seed, string backendDir = null)
        {
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            Thread.CurrentThread.CurrentUICulture = CultureInfo.InvariantCulture;
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
            CultureInfo.DefaultThreadCurrentUICulture = CultureInfo.InvariantCulture;

            EngineHost.Reset();
            // A new player process starts with no open databases; an earlier start in this process (a test) may have
            // left its connectors in the game's cache.
            dk.Taltalio.Welteza.DB.DBFactory.CleanUp();
            // Nor has it the game's static listeners, UI text container and session data of an earlier start.
            typeof(dk.Taltalio.Welteza.DB.DBFactory).GetField("OnDatabaseChange", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            typeof(UITextContainer).GetField("instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            typeof(SessionData).TypeInitializer.Invoke(null, null);
            // CodeBase, not Location: a test runner may load the assembly from a shadow copy without the data beside it.
            string baseDir = Path.GetDirectoryName(new Uri(typeof(HostSession).Assembly.CodeBase).LocalPath);
            EngineHost.PersistentDataPath = Path.GetFullPath(dataDir);
            Directory.CreateDirectory(EngineHost.PersistentDataPath);
            GameSparks.Core.GSBackend.Instance.Open(Path.GetFullPath(backendDir ?? Path.Combine(dataDir, "backend")));
            EngineHost.StreamingAssetsPath = Path.Combine(baseDir, "StreamingAssets");
            EngineHost.ResourcesPath = Path.Combine(baseDir, "Resources");
            EngineHost.FrameTime = 0.02f;
            UnityEngine.Random.InitState(seed);

            Directory.CreateDirectory(EngineHost.StreamingAssetsPath);
            StreamingAssetsBuilder.Build(EngineHost.StreamingAssetsPath, EngineHost.StreamingAssetsPath);

            SceneList.RegisterAll();
            EngineHost.LoadScene(FirstScene);
        }

        /// <summary>Runs one command line and returns what it prints (empty for most commands).</summary>
        public string Run(string line)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
            {
                return "";
            }
            int space = line.IndexOf(' ');
            string command = space < 0 ? line : line.Substring(0, space);
            string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
            switch (command)
            {
                case "frames":
                    return Frames(ParseInt(rest));
                case "wait":
                    float seconds = float.Parse(rest, CultureInfo.InvariantCulture);
                    return Frames((int)Math.Ceiling(seconds / EngineHost.FrameTime - 1e-4));
                case "screen":
                    return ScreenText();
                case "tree":
                    return Tree(rest);
                case "click":
                    return Click(rest);
                case "type":
                    return TypeText(rest);
                case "message":
                    return Message(rest);
                case "key":
                    KeyCode key;
                    if (!Enum.TryParse(rest, true, out key))
                    {
                        return "no such key: " + rest + "\n";
                    }
                    EngineHost.PressKey(key);
                    return "";
                case "scene":
                    return EngineHost.LoadScene(rest) ? "" : "no such scene: " + rest + "\n";
                case "confirm-email":
                    return GameSparks.Core.GSCloudScripts.ConfirmEmail(rest) ? "" : "no player waits for " + rest + "\n";
                case "quit":
                    HasQuit = true;
                    return "";
                default:
                    return "unknown command: " + command + "\n";
            }
        }

        private static int ParseInt(string s)
        {
            return int.Parse(s, CultureInfo.InvariantCulture);
        }

        private static string Frames(int count)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < count; i++)
            {
                string scene = EngineHost.SceneName;
                EngineHost.RunFrame();
                if (EngineHost.SceneName != scene)
                {
                    sb.Append("scene ").Append(EngineHost.SceneName).Append(" loaded at frame ").Append(EngineHost.FrameCount).Append('\n');
                }
            }
            return sb.ToString();
        }

        #region Paths

        /// <summary>
        /// "A/B/C" from a root of the loaded scene; "Name[2]" is the third sibling of that name.
        /// </summary>
        public static GameObject Find(string path)
        {
            List<Transform> level = new List<Transform>();
            foreach (GameObject root in EngineHost.Roots)
            {
                level.Add(root.transform);
            }
            Transform found = null;
            foreach (string part in path.Trim('/').Split('/'))
            {
                string name = part;
                int index = 0;
                int bracket = part.LastIndexOf('[');
                if (bracket > 0 && part.EndsWith("]") && int.TryParse(part.Substring(bracket + 1, part.Length - bracket - 2), out index))
                {
                    name = part.Substring(0, bracket);
                }
                found = null;
                foreach (Transform t in level)
                {
                    if (t.name == name && index-- == 0)
                    {
                        found = t;
                        break;
                    }
                }
                if (found == null)
                {
                    return null;
                }
                level = new List<Transform>();
                foreach (Transform child in found)
                {
                    level.Add(child);
                }
            }
            return found == null ? null : found.gameObject;
        }

        /// <summary>The name as a path part: "Name", or "Name[i]" for the i-th (i &gt; 0) sibling of that name.</summary>
        private static string PathPart(Transform t)
        {
            int index = 0;
            int count = t.parent == null ? EngineHost.Roots.Count : t.parent.childCount;
            for (int i = 0; i < count; i++)
            {
                Transform sibling = t.parent == null ? EngineHost.Roots[i].transform : t.parent.GetChild(i);
                if (sibling == t)
                {
                    break;
                }
                if (sibling.name == t.name)
                {
                    index++;
                }
            }
            return index == 0 ? t.name : t.name + "[" + index + "]";
        }

        public static string PathOf(Transform t)
        {
            string path = PathPart(t);
            for (Transform p = t.parent; p != null; p = p.parent)
            {
                path = PathPart(p) + "/" + path;
            }
            return path;
        }

        #endregion

        #region screen / tree

        /// <summary>
        /// The text of every active Text and InputField, top-down (hidden CanvasGroups, disabled Canvases and empty Texts
        /// skipped); the label of a disabled Button (one that a UIButton has slid away) is marked.
        /// </summary>
        private static string ScreenText()
        {
            StringBuilder sb = new StringBuilder();
            foreach (GameObject root in EngineHost.Roots)
            {
                ScreenOf(root.transform, sb);
            }
            return sb.ToString();
        }

        private static void ScreenOf(Transform t, StringBuilder sb)
        {
            if (!t.gameObject.activeInHierarchy)
            {
                return;
            }
            CanvasGroup group = t.GetComponent<CanvasGroup>();
            Canvas canvas = t.GetComponent<Canvas>();
            if (group != null && group.alpha <= 0f || canvas != null && !canvas.enabled)
            {
                return;
            }
            foreach (Component c in t.GetComponents<Component>())
            {
                Text text = c as Text;
                if (text != null && text.enabled && text.text.Trim().Length > 0)
                {
                    Button button = t.parent == null ? null : t.parent.GetComponent<Button>();
                    sb.Append(PathOf(t)).Append(": ").Append(Quote(text.text)).Append(button != null && !button.enabled ? " (button off)\n" : "\n");
                }
                InputField field = c as InputField;
                if (field != null && field.enabled)
                {
                    sb.Append(PathOf(t)).Append(" [input]: ").Append(Quote(field.text)).Append('\n');
                }
            }
            foreach (Transform child in t)
            {
                ScreenOf(child, sb);
            }
        }

        private static string Quote(string s)
        {
            return "\"" + s.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\r", "").Replace("\n", "\\n") + "\"";
        }

        /// <summary>
        /// The hierarchy under path (all roots without one): names, inactive marks, components (off: disabled), the alpha of a
        /// faded graphic, a slider's value and a chart line's points.
        /// </summary>
        private static string Tree(string path)
        {
            StringBuilder sb = new StringBuilder();
            if (path.Length == 0)
            {
                foreach (GameObject root in EngineHost.Roots)
                {
                    TreeOf(root.transform, PathPart(root.transform), 0, sb);
                }
                return sb.ToString();
            }
            GameObject go = Find(path);
            if (go == null)
            {
                return "no object: " + path + "\n";
            }
            TreeOf(go.transform, PathPart(go.transform), 0, sb);
            return sb.ToString();
        }

        private static void TreeOf(Transform t, string label, int depth, StringBuilder sb)
        {
            sb.Append(' ', depth * 2).Append(label);
            if (!t.gameObject.activeSelf)
            {
                sb.Append(" (inactive)");
            }
            List<string> names = new List<string>();
            foreach (Component c in t.GetComponents<Component>())
            {
                if (c is Transform)
                {
                    continue;
                }
                Behaviour b = c as Behaviour;
                string name = b != null && !b.enabled ? c.GetType().Name + "(off)" : c.GetType().Name;
                Graphic g = c as Graphic;
                Slider slider = c as Slider;
                Vectrosity.VectorObject2D line = c as Vectrosity.VectorObject2D;
                UniWebView view = c as UniWebView;
                names.Add(view != null ? name + "(" + (view.IsShowing ? "showing " : "hidden ") + view.url + ")"
                    : g != null && g.color.a < 1f ? name + "(alpha " + g.color.a.ToString("0.00") + ")"
                    : slider != null ? name + "(value " + slider.value.ToString("0.00") + ")"
                    : line != null ? name + "(points " + line.vectorLine.points2.Count + ", drawn to " + line.vectorLine.drawEnd + ")" : name);
            }
            if (names.Count > 0)
            {
                sb.Append(" [").Append(string.Join(", ", names.ToArray())).Append(']');
            }
            sb.Append('\n');
            foreach (Transform child in t)
            {
                TreeOf(child, PathPart(child), depth + 1, sb);
            }
        }

        #endregion

        #region click / type

        /// <summary>
        /// Pointer down, up and click; each goes to the nearest object, from the target up, with a handler for it. An
        /// object whose picture (Graphic) is switched off, or under a CanvasGroup that blocks no raycasts, is not hit.
        /// </summary>
        private static string Click(string path)
        {
            GameObject go = Find(path);
            if (go == null)
            {
                return "no object: " + path + "\n";
            }
            if (!go.activeInHierarchy)
            {
                return "inactive: " + path + "\n";
            }
            // A click hits what a raycast hits: not a picture that is switched off, nor what a CanvasGroup lets through.
            Graphic graphic = go.GetComponent<Graphic>();
            if (graphic != null && !graphic.enabled)
            {
                return "not shown: " + path + "\n";
            }
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                CanvasGroup group = t.GetComponent<CanvasGroup>();
                if (group != null && !group.blocksRaycasts)
                {
                    return "not shown: " + path + "\n";
                }
            }
            PointerEventData data = new PointerEventData(EventSystem.current);
            Send<IPointerDownHandler>(go, h => h.OnPointerDown(data));
            Send<IPointerUpHandler>(go, h => h.OnPointerUp(data));
            Send<IPointerClickHandler>(go, h => h.OnPointerClick(data));
            return "";
        }

        private static void Send<T>(GameObject target, Action<T> call) where T : class
        {
            for (Transform t = target.transform; t != null; t = t.parent)
            {
                List<T> handlers = new List<T>();
                foreach (Component c in t.GetComponents<Component>())
                {
                    Behaviour b = c as Behaviour;
                    if (c is T && (b == null || b.isActiveAndEnabled))
                    {
                        handlers.Add(c as T);
                    }
                }
                if (handlers.Count == 0)
                {
                    continue;
                }
                foreach (T handler in handlers)
                {
                    try
                    {
                        call(handler);
                    }
                    catch (Exception e)
                    {
                        UnityEngine.Debug.LogException(e);
                    }
                }
                return;
            }
        }

        /// <summary>"type PATH TEXT" (a PATH with spaces in double quotes): sets the InputField's text, then ends the edit.</summary>
        private static string TypeText(string rest)
        {
            string path;
            string text;
            if (rest.StartsWith("\""))
            {
                int close = rest.IndexOf('"', 1);
                if (close < 0)
                {
                    return "unclosed quote: " + rest + "\n";
                }
                path = rest.Substring(1, close - 1);
                text = rest.Substring(close + 1);
            }
            else
            {
                int space = rest.IndexOf(' ');
                path = space < 0 ? rest : rest.Substring(0, space);
                text = space < 0 ? "" : rest.Substring(space + 1);
            }
            if (text.StartsWith(" "))
            {
                text = text.Substring(1);
            }
            GameObject go = Find(path);
            InputField field = go == null ? null : go.GetComponent<InputField>();
            if (field == null)
            {
                return "no input field: " + path + "\n";
            }
            try
            {
                field.text = text;
                field.onEndEdit.Invoke(field.text);
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogException(e);
            }
            return "";
        }

        /// <summary>
        /// "message PATH TEXT": the page in the web view on that object sends TEXT (e.g. "uniwebview://answer"), which
        /// the plugin's native side hands to the UniWebView component, as a page's message comes in.
        /// </summary>
        private static string Message(string rest)
        {
            int space = rest.IndexOf(' ');
            string path = space < 0 ? rest : rest.Substring(0, space);
            GameObject go = Find(path);
            UniWebView view = go == null ? null : go.GetComponent<UniWebView>();
            if (view == null || !view.IsShowing)
            {
                return "no web view shown: " + path + "\n";
            }
            try
            {
                typeof(UniWebView).GetMethod("ReceivedMessage", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(view, new object[] { space < 0 ? "" : rest.Substring(space + 1) });
            }
            catch (TargetInvocationException e)
            {
                UnityEngine.Debug.LogException(e.InnerException);
            }
            return "";
        }

        #endregion
    }
}
