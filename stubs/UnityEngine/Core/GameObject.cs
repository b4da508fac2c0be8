// Stands in for the Unity engine: UnityEngine.GameObject.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A named node of the hierarchy holding components; its first component is always its Transform.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;

        /// <summary>Where a root lives: the loaded scene, the don't-destroy-on-load set, or the assets (prefabs).</summary>
        internal ObjectSpace m_Space = ObjectSpace.Scene;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, new Type[0]) { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Transform t = null;
            foreach (Type type in components)
            {
                if (type == typeof(RectTransform))
                {
                    t = new RectTransform();
                }
            }
            if (t == null)
            {
                t = new Transform();
            }
            t.m_GameObject = this;
            m_Components.Add(t);
            Engine.GameObjectCreated(this);
            foreach (Type type in components)
            {
                if (!typeof(Transform).IsAssignableFrom(type))
                {
                    AddComponent(type);
                }
            }
        }

        /// <summary>Made by Instantiate: the transform is set by the caller.</summary>
        internal GameObject(string name, Transform t)
        {
            this.name = name;
            t.m_GameObject = this;
            m_Components.Add(t);
            Engine.GameObjectCreated(this);
        }

        public Transform transform { get { return (Transform)m_Components[0]; } }

        public GameObject gameObject { get { return this; } }

        #region Active state

        public bool activeSelf { get { return m_ActiveSelf; } }

        /// <summary>Active itself, all its parents active, and in a scene (not a prefab asset).</summary>
        public bool activeInHierarchy
        {
            get
            {
                // A destroyed object reads as inactive here, where Unity throws
                // MissingReferenceException on reading a destroyed GameObject.
                if (!m_ActiveSelf || m_Destroyed)
                {
                    return false;
                }
                Transform parent = transform.m_Parent;
                if (parent == null)
                {
                    return m_Space != ObjectSpace.Asset;
                }
                return parent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            // SetActive on a destroyed object returns silently in this stub, where Unity throws
            // MissingReferenceException.
            if (m_ActiveSelf == value || m_Destroyed)
            {
                return;
            }
            bool before = activeInHierarchy;
            m_ActiveSelf = value;
            bool after = activeInHierarchy;
            if (before != after)
            {
                Engine.ActiveChanged(this, after);
            }
        }

        #endregion

        #region Components

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            return Engine.AddComponent(this, componentType);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components)
            {
                if (c is T && !c.m_Destroyed)
                {
                    return (T)(object)c;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (type.IsInstanceOfType(c) && !c.m_Destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> result = new List<T>();
            CollectOwn(result);
            return result.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        /// <summary>Depth first from this object; inactive objects only when includeInactive.</summary>
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> result = new List<T>();
            CollectInChildren(result, includeInactive);
            return result.ToArray();
        }

        private void CollectOwn<T>(List<T> result)
        {
            foreach (Component c in m_Components)
            {
                if (c is T && !c.m_Destroyed)
                {
                    result.Add((T)(object)c);
                }
            }
        }

        private void CollectInChildren<T>(List<T> result, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            CollectOwn(result);
            foreach (Transform child in transform.m_Children)
            {
                child.gameObject.CollectInChildren(result, includeInactive);
            }
        }

        #endregion

        /// <summary>The active object with that name, or a path "A/B/C" from a root.</summary>
        public static GameObject Find(string name)
        {
            return Engine.FindGameObject(name);
        }
    }

    /// <summary>Where a root GameObject lives.</summary>
    internal enum ObjectSpace
    {
        Scene,
        DontDestroyOnLoad,
        Asset
    }
}
