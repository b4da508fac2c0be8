// Stands in for the Unity engine: the player loop (object lifecycle, coroutines, deferred destruction, scene loads).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The engine's state and its frame loop. EngineHost is the public face of it.
    /// </summary>
    internal static class Engine
    {
        #region State

        /// <summary>Root GameObjects of the scene, the don't-destroy-on-load set and the assets, in creation order.</summary>
        internal static readonly List<GameObject> s_Roots = new List<GameObject>();

        /// <summary>Every live scripted component, in creation order (the order of Start, Update and LateUpdate).</summary>
        private static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();

        private static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        private static readonly List<KeyValuePair<Object, double>> s_PendingDestroy = new List<KeyValuePair<Object, double>>();
        private static readonly List<Action> s_NextFrame = new List<Action>();

        /// <summary>While above zero (building a scene, instantiating), Awake/OnEnable wait until the whole build is done.</summary>
        private static int s_DeferDepth;
        private static readonly List<GameObject> s_PendingActivation = new List<GameObject>();

        internal static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, GameObject> s_Prefabs = new Dictionary<string, GameObject>();
        private static readonly List<KeyValuePair<string, AsyncOperation>> s_PendingLoads = new List<KeyValuePair<string, AsyncOperation>>();
        internal static string s_SceneName;

        internal static int s_FrameCount;
        internal static double s_Time;
        internal static float s_FrameTime = 0.02f;

        internal static void Reset()
        {
            // What a script still holds of the old player compares equal to null, as after a restart.
            foreach (GameObject go in s_Roots.ToArray())
            {
                MarkDestroyed(go);
            }
            s_DeferDepth = 0;
            s_PendingActivation.Clear();
            s_Roots.Clear();
            s_Behaviours.Clear();
            s_Coroutines.Clear();
            s_PendingDestroy.Clear();
            s_NextFrame.Clear();
            s_Scenes.Clear();
            s_Prefabs.Clear();
            s_PendingLoads.Clear();
            s_SceneName = null;
            s_FrameCount = 0;
            s_Time = 0;
        }

        #endregion

        #region Messages

        private static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_MessageCache = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        /// <summary>
        /// Only these seven messages are ever sent in this stub. FixedUpdate, OnValidate, the
        /// collision and trigger messages and Unity's other callbacks are never called, unlike in
        /// Unity.
        /// </summary>
        private static readonly string[] MessageNames = { "Awake", "OnEnable", "Start", "Update", "LateUpdate", "OnDisable", "OnDestroy" };

        /// <summary>The parameterless message methods of a type, whatever their access, the most derived winning.</summary>
        private static Dictionary<string, MethodInfo> Messages(Type type)
        {
            Dictionary<string, MethodInfo> found;
            if (s_MessageCache.TryGetValue(type, out found))
            {
                return found;
            }
            found = new Dictionary<string, MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (string name in MessageNames)
                {
                    if (found.ContainsKey(name))
                    {
                        continue;
                    }
                    MethodInfo m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                    if (m != null)
                    {
                        found[name] = m;
                    }
                }
            }
            s_MessageCache[type] = found;
            return found;
        }

        private static bool HasMessage(MonoBehaviour mb, string name)
        {
            return Messages(mb.GetType()).ContainsKey(name);
        }

        /// <summary>Calls the message if the behaviour has it; an exception is logged, as Unity does, and the loop goes on.</summary>
        private static object Send(MonoBehaviour mb, string name)
        {
            MethodInfo m;
            if (!Messages(mb.GetType()).TryGetValue(name, out m))
            {
                return null;
            }
            try
            {
                return m.Invoke(mb, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            return null;
        }

        #endregion

        #region Creation and activation

        internal static void GameObjectCreated(GameObject go)
        {
            go.m_Space = ObjectSpace.Scene;
            s_Roots.Add(go);
            if (s_DeferDepth > 0)
            {
                s_PendingActivation.Add(go);
            }
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("AddComponent: " + (type == null ? "null" : type.FullName) + " is not a component type.");
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(go.transform is RectTransform))
                {
                    ReplaceTransform(go);
                }
                return go.transform;
            }
            // Only m_Type0 of each RequireComponent is read here. Unity also adds the second and
            // third types that the attribute can name.
            foreach (RequireComponent require in (RequireComponent[])type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (require.m_Type0 != null && go.GetComponent(require.m_Type0) == null)
                {
                    AddComponent(go, require.m_Type0);
                }
            }
            // DisallowMultipleComponent isn't checked, so a second component of such a type is
            // added here. Unity refuses it with an error and returns null.
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = go;
            Serialization.FillDefaults(c);
            AttachComponent(go, c);
            return c;
        }

        /// <summary>Adds a made component to its object and wakes it when the object is active.</summary>
        internal static void AttachComponent(GameObject go, Component c)
        {
            go.m_Components.Add(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                s_Behaviours.Add(mb);
            }
            if (s_DeferDepth > 0)
            {
                if (!s_PendingActivation.Contains(go))
                {
                    s_PendingActivation.Add(go);
                }
            }
            else if (go.activeInHierarchy)
            {
                ActivateComponent(c);
            }
        }

        /// <summary>AddComponent&lt;RectTransform&gt; on an object with a plain Transform.</summary>
        private static void ReplaceTransform(GameObject go)
        {
            Transform old = go.transform;
            RectTransform rt = new RectTransform();
            rt.m_GameObject = go;
            rt.m_Parent = old.m_Parent;
            if (old.m_Parent != null)
            {
                List<Transform> siblings = old.m_Parent.m_Children;
                siblings[siblings.IndexOf(old)] = rt;
            }
            foreach (Transform child in old.m_Children)
            {
                child.m_Parent = rt;
                rt.m_Children.Add(child);
            }
            old.m_Children.Clear();
            rt.CopyFrom(old);
            go.m_Components[0] = rt;
            old.m_Destroyed = true;
        }

        private static void ActivateComponent(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || mb.m_Destroyed)
            {
                return;
            }
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Send(mb, "Awake");
            }
            if (mb.m_Destroyed || !mb.gameObject.activeInHierarchy)
            {
                return;
            }
            if (mb.EnabledRaw && !mb.m_OnEnableCalled)
            {
                mb.m_OnEnableCalled = true;
                Send(mb, "OnEnable");
            }
        }

        /// <summary>Wakes the object's own components (not its children).</summary>
        private static void ActivateObject(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    return;
                }
                ActivateComponent(c);
            }
        }

        private static void ActivateTree(GameObject go)
        {
            ActivateObject(go);
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                if (child.gameObject.activeInHierarchy)
                {
                    ActivateTree(child.gameObject);
                }
            }
        }

        /// <summary>OnDisable for the enabled behaviours of an object that was active and its active children; their coroutines stop.</summary>
        private static void DeactivateTree(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null)
                {
                    continue;
                }
                StopCoroutines(mb, co => true);
                if (mb.m_OnEnableCalled)
                {
                    mb.m_OnEnableCalled = false;
                    Send(mb, "OnDisable");
                }
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                if (child.gameObject.m_ActiveSelf)
                {
                    DeactivateTree(child.gameObject);
                }
            }
        }

        private static void AddSubtreeToPending(GameObject go)
        {
            if (!s_PendingActivation.Contains(go))
            {
                s_PendingActivation.Add(go);
            }
            foreach (Transform child in go.transform.m_Children)
            {
                AddSubtreeToPending(child.gameObject);
            }
        }

        /// <summary>An object's activeInHierarchy changed (SetActive, reparenting).</summary>
        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            if (!nowActive)
            {
                DeactivateTree(go);
            }
            else if (s_DeferDepth > 0)
            {
                AddSubtreeToPending(go);
            }
            else
            {
                ActivateTree(go);
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || mb.gameObject == null || !mb.gameObject.activeInHierarchy || !mb.m_Awoken)
            {
                return;
            }
            if (mb.EnabledRaw && !mb.m_OnEnableCalled)
            {
                mb.m_OnEnableCalled = true;
                Send(mb, "OnEnable");
            }
            else if (!mb.EnabledRaw && mb.m_OnEnableCalled)
            {
                mb.m_OnEnableCalled = false;
                Send(mb, "OnDisable");
            }
        }

        /// <summary>Runs build with Awake/OnEnable held back, then wakes what it made, as a scene load or Instantiate does.</summary>
        internal static void Build(Action build)
        {
            s_DeferDepth++;
            try
            {
                build();
            }
            finally
            {
                s_DeferDepth--;
                if (s_DeferDepth == 0)
                {
                    GameObject[] pending = s_PendingActivation.ToArray();
                    s_PendingActivation.Clear();
                    foreach (GameObject go in pending)
                    {
                        if (!go.m_Destroyed && go.activeInHierarchy)
                        {
                            ActivateObject(go);
                        }
                    }
                }
            }
        }

        #endregion

        #region Hierarchy

        internal static void Reparent(Transform t, Transform newParent)
        {
            GameObject go = t.gameObject;
            bool before = go.activeInHierarchy;
            ObjectSpace space = t.root.gameObject.m_Space;
            if (t.m_Parent != null)
            {
                t.m_Parent.m_Children.Remove(t);
            }
            else
            {
                s_Roots.Remove(go);
            }
            t.m_Parent = newParent;
            if (newParent != null)
            {
                newParent.m_Children.Add(t);
            }
            else
            {
                go.m_Space = space;
                s_Roots.Add(go);
            }
            bool after = go.activeInHierarchy;
            if (before != after)
            {
                ActiveChanged(go, after);
            }
        }

        /// <summary>Hangs a copy under its parent without any activation change (Instantiate does the waking).</summary>
        internal static void AttachRaw(Transform t, Transform parent)
        {
            s_Roots.Remove(t.gameObject);
            t.m_Parent = parent;
            parent.m_Children.Add(t);
        }

        private static List<GameObject> RootsLike(GameObject go)
        {
            List<GameObject> result = new List<GameObject>();
            foreach (GameObject root in s_Roots)
            {
                if (root.m_Space == go.m_Space)
                {
                    result.Add(root);
                }
            }
            return result;
        }

        internal static int RootIndex(GameObject go)
        {
            return RootsLike(go).IndexOf(go);
        }

        internal static void SetRootIndex(GameObject go, int index)
        {
            List<GameObject> same = RootsLike(go);
            same.Remove(go);
            index = Math.Max(0, Math.Min(index, same.Count));
            s_Roots.Remove(go);
            if (index < same.Count)
            {
                s_Roots.Insert(s_Roots.IndexOf(same[index]), go);
            }
            else
            {
                s_Roots.Add(go);
            }
        }

        /// <summary>The roots of the loaded scene and of the don't-destroy-on-load set.</summary>
        internal static List<GameObject> LoadedRoots()
        {
            List<GameObject> result = new List<GameObject>();
            foreach (GameObject root in s_Roots)
            {
                if (root.m_Space != ObjectSpace.Asset && !root.m_Destroyed)
                {
                    result.Add(root);
                }
            }
            return result;
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component)
            {
                go = ((Component)target).gameObject;
            }
            if (go == null)
            {
                return;
            }
            if (go.transform.m_Parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go.m_Space = ObjectSpace.DontDestroyOnLoad;
        }

        internal static void RegisterPrefab(string name, GameObject prefab)
        {
            if (prefab.transform.m_Parent != null)
            {
                prefab.transform.SetParent(null, false);
            }
            bool wasActive = prefab.activeInHierarchy;
            prefab.m_Space = ObjectSpace.Asset;
            if (wasActive)
            {
                DeactivateTree(prefab);
            }
            s_Prefabs[name] = prefab;
        }

        #endregion

        #region Find

        internal static Object FindObjectOfType(Type type)
        {
            foreach (GameObject root in LoadedRoots())
            {
                Object found = FindInTree(root, type);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        private static Object FindInTree(GameObject go, Type type)
        {
            if (!go.activeInHierarchy)
            {
                return null;
            }
            if (type.IsInstanceOfType(go))
            {
                return go;
            }
            Component c = go.GetComponent(type);
            if (c != null)
            {
                return c;
            }
            foreach (Transform child in go.transform.m_Children)
            {
                Object found = FindInTree(child.gameObject, type);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        internal static GameObject FindGameObject(string name)
        {
            if (name.Contains("/"))
            {
                string path = name.TrimStart('/');
                int slash = path.IndexOf('/');
                string rootName = slash < 0 ? path : path.Substring(0, slash);
                foreach (GameObject root in LoadedRoots())
                {
                    if (root.name != rootName)
                    {
                        continue;
                    }
                    Transform t = slash < 0 ? root.transform : root.transform.Find(path.Substring(slash + 1));
                    if (t != null && t.gameObject.activeInHierarchy)
                    {
                        return t.gameObject;
                    }
                }
                return null;
            }
            foreach (GameObject root in LoadedRoots())
            {
                GameObject found = FindByName(root, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        private static GameObject FindByName(GameObject go, string name)
        {
            if (!go.activeInHierarchy)
            {
                return null;
            }
            if (go.name == name)
            {
                return go;
            }
            foreach (Transform child in go.transform.m_Children)
            {
                GameObject found = FindByName(child.gameObject, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        #endregion

        #region Destroy

        internal static void ScheduleDestroy(Object obj)
        {
            ScheduleDestroy(obj, 0f);
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            s_PendingDestroy.Add(new KeyValuePair<Object, double>(obj, s_Time + delay));
        }

        private static void ProcessDestroys()
        {
            List<KeyValuePair<Object, double>> due = s_PendingDestroy.FindAll(p => p.Value <= s_Time + 1e-6);
            s_PendingDestroy.RemoveAll(p => p.Value <= s_Time + 1e-6);
            foreach (KeyValuePair<Object, double> p in due)
            {
                DestroyNow(p.Key);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.m_Destroyed)
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go != null)
            {
                DestroyGameObject(go);
                return;
            }
            Transform t = obj as Transform;
            if (t != null)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            Component c = obj as Component;
            if (c != null)
            {
                DestroyComponent(c);
                return;
            }
            obj.m_Destroyed = true;
        }

        private static void DestroyGameObject(GameObject go)
        {
            if (go.activeInHierarchy)
            {
                DeactivateTree(go);
            }
            SendOnDestroy(go);
            Transform t = go.transform;
            if (t.m_Parent != null)
            {
                t.m_Parent.m_Children.Remove(t);
            }
            else
            {
                s_Roots.Remove(go);
            }
            MarkDestroyed(go);
        }

        private static void SendOnDestroy(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && mb.m_Awoken && !mb.m_Destroyed)
                {
                    StopCoroutines(mb, co => true);
                    Send(mb, "OnDestroy");
                }
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                SendOnDestroy(child.gameObject);
            }
        }

        private static void MarkDestroyed(GameObject go)
        {
            foreach (Transform child in go.transform.m_Children)
            {
                MarkDestroyed(child.gameObject);
            }
            foreach (Component c in go.m_Components)
            {
                c.m_Destroyed = true;
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null)
                {
                    StopCoroutines(mb, co => true);
                    s_Behaviours.Remove(mb);
                }
            }
            go.m_Destroyed = true;
        }

        private static void DestroyComponent(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                StopCoroutines(mb, co => true);
                if (mb.m_OnEnableCalled)
                {
                    mb.m_OnEnableCalled = false;
                    Send(mb, "OnDisable");
                }
                if (mb.m_Awoken)
                {
                    Send(mb, "OnDestroy");
                }
                s_Behaviours.Remove(mb);
            }
            if (c.gameObject != null)
            {
                c.gameObject.m_Components.Remove(c);
            }
            c.m_Destroyed = true;
        }

        #endregion

        #region Coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            if (owner.m_Destroyed || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(owner, routine, methodName);
            s_Coroutines.Add(c);
            Step(c);
            return c;
        }

        /// <summary>Runs the coroutine until it waits or ends.</summary>
        private static void Step(Coroutine c)
        {
            while (!c.m_Finished)
            {
                bool moved;
                try
                {
                    moved = c.m_Routine.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop(c);
                    return;
                }
                if (c.m_Finished)
                {
                    // Stopped from inside its own step.
                    return;
                }
                if (!moved)
                {
                    Finish(c);
                    return;
                }
                if (!Wait(c, c.m_Routine.Current))
                {
                    return;
                }
            }
        }

        /// <summary>Sets what the coroutine waits for; true when it can go on at once.</summary>
        private static bool Wait(Coroutine c, object yielded)
        {
            c.m_WaitOn = yielded;
            c.m_ReadyFrame = s_FrameCount + 1;
            WaitForSeconds seconds = yielded as WaitForSeconds;
            if (seconds != null)
            {
                c.m_Wait = Coroutine.Wait.Seconds;
                c.m_ReadyTime = s_Time + seconds.m_Seconds;
                return false;
            }
            if (yielded is WaitForEndOfFrame)
            {
                c.m_Wait = Coroutine.Wait.EndOfFrame;
                return false;
            }
            Coroutine other = yielded as Coroutine;
            if (other != null)
            {
                c.m_Wait = Coroutine.Wait.Coroutine;
                return other.m_Finished;
            }
            CustomYieldInstruction custom = yielded as CustomYieldInstruction;
            if (custom != null)
            {
                c.m_Wait = Coroutine.Wait.Custom;
                return !custom.keepWaiting;
            }
            AsyncOperation async = yielded as AsyncOperation;
            if (async != null)
            {
                c.m_Wait = Coroutine.Wait.Async;
                return false;
            }
            IEnumerator nested = yielded as IEnumerator;
            if (nested != null)
            {
                Coroutine child = new Coroutine(c.m_Owner, nested, null);
                child.m_NestParent = c;
                s_Coroutines.Add(child);
                c.m_Wait = Coroutine.Wait.Coroutine;
                c.m_WaitOn = child;
                Step(child);
                return child.m_Finished && !c.m_Finished;
            }
            // Any other yielded value, including a WaitForFixedUpdate, resumes on the next frame
            // in this stub. Unity resumes a WaitForFixedUpdate after the next physics step.
            c.m_Wait = Coroutine.Wait.Frame;
            return false;
        }

        private static bool IsReady(Coroutine c, bool endOfFrame)
        {
            if (endOfFrame)
            {
                return c.m_Wait == Coroutine.Wait.EndOfFrame;
            }
            switch (c.m_Wait)
            {
                case Coroutine.Wait.Frame:
                    return s_FrameCount >= c.m_ReadyFrame;
                case Coroutine.Wait.Seconds:
                    return s_FrameCount >= c.m_ReadyFrame && s_Time + 1e-6 >= c.m_ReadyTime;
                case Coroutine.Wait.Custom:
                    return !((CustomYieldInstruction)c.m_WaitOn).keepWaiting;
                case Coroutine.Wait.Async:
                    return ((AsyncOperation)c.m_WaitOn).isDone;
                default:
                    return false;
            }
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                if (c.m_Finished)
                {
                    continue;
                }
                if (c.m_Owner.m_Destroyed || !c.m_Owner.gameObject.activeInHierarchy)
                {
                    Stop(c);
                    continue;
                }
                if (IsReady(c, endOfFrame))
                {
                    Step(c);
                }
            }
        }

        private static void Finish(Coroutine c)
        {
            c.m_Finished = true;
            s_Coroutines.Remove(c);
            foreach (Coroutine waiter in s_Coroutines.ToArray())
            {
                if (!waiter.m_Finished && waiter.m_Wait == Coroutine.Wait.Coroutine && waiter.m_WaitOn == c)
                {
                    Step(waiter);
                }
            }
        }

        private static void Stop(Coroutine c)
        {
            c.m_Finished = true;
            s_Coroutines.Remove(c);
            foreach (Coroutine child in s_Coroutines.ToArray())
            {
                if (child.m_NestParent == c && !child.m_Finished)
                {
                    Stop(child);
                }
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                if (c.m_Owner == (object)owner && !c.m_Finished && which(c))
                {
                    Stop(c);
                }
            }
        }

        #endregion

        #region Scenes

        internal static void QueueSceneLoad(string name, AsyncOperation operation)
        {
            s_PendingLoads.Add(new KeyValuePair<string, AsyncOperation>(name, operation));
        }

        /// <summary>Destroys the loaded scene's objects and builds the named scene.</summary>
        internal static bool LoadSceneNow(string name)
        {
            Action build;
            if (!s_Scenes.TryGetValue(name, out build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered.");
                return false;
            }
            foreach (GameObject root in s_Roots.ToArray())
            {
                if (root.m_Space == ObjectSpace.Scene && !root.m_Destroyed)
                {
                    DestroyNow(root);
                }
            }
            s_SceneName = name;
            Build(build);
            return true;
        }

        #endregion

        #region Frame

        internal static void NextFrame(Action action)
        {
            s_NextFrame.Add(action);
        }

        /// <summary>
        /// One frame: scene loads and queued actions, Start, Update, coroutines, LateUpdate, destruction,
        /// end-of-frame coroutines.
        /// </summary>
        internal static void RunFrame()
        {
            s_FrameCount++;
            // Time moves by exactly one fixed step per frame. With the default 0.02 this gives
            // 0.02 at frame 1 and 0.04 at frame 2. In Unity, Time.time follows the real time that
            // passes between frames.
            s_Time = s_FrameCount * (double)s_FrameTime;
            Input.BeginFrame();

            KeyValuePair<string, AsyncOperation>[] loads = s_PendingLoads.ToArray();
            s_PendingLoads.Clear();
            foreach (KeyValuePair<string, AsyncOperation> load in loads)
            {
                // A queued load runs completely at the start of the next frame, and its progress
                // jumps straight to 1. Unity loads in the background and reports partial progress
                // along the way.
                LoadSceneNow(load.Key);
                if (load.Value != null)
                {
                    load.Value.m_Progress = 1f;
                    load.Value.m_IsDone = true;
                }
            }

            Action[] actions = s_NextFrame.ToArray();
            s_NextFrame.Clear();
            foreach (Action action in actions)
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }

            // This loop has no physics or FixedUpdate step, which Unity runs between Start and
            // Update.
            RunStarts();
            RunMessage("Update");
            RunCoroutines(false);
            RunMessage("LateUpdate");
            ProcessDestroys();
            RunCoroutines(true);
            ProcessDestroys();
        }

        private static void RunStarts()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                bool any = false;
                foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                {
                    if (mb.m_Started || !mb.m_OnEnableCalled || mb.m_Destroyed || !mb.gameObject.activeInHierarchy)
                    {
                        continue;
                    }
                    mb.m_Started = true;
                    any = true;
                    IEnumerator routine = Send(mb, "Start") as IEnumerator;
                    if (routine != null)
                    {
                        StartCoroutine(mb, routine, "Start");
                    }
                }
                if (!any)
                {
                    return;
                }
            }
        }

        private static void RunMessage(string name)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.m_Started && mb.m_OnEnableCalled && !mb.m_Destroyed && HasMessage(mb, name) && mb.gameObject.activeInHierarchy)
                {
                    Send(mb, name);
                }
            }
        }

        #endregion
    }
}
