// Stands in for the Unity engine: UnityEngine.Component.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Something attached to a GameObject. The lookups forward to the GameObject.
    /// </summary>
    public class Component : Object
    {
        internal GameObject m_GameObject;

        // Lifecycle state kept by the engine (scripted components only).
        internal bool m_Awoken;
        internal bool m_OnEnableCalled;
        internal bool m_Started;

        public GameObject gameObject { get { return m_GameObject; } }

        public Transform transform { get { return m_GameObject == null ? null : m_GameObject.transform; } }

        public override string name
        {
            get { return m_GameObject == null ? base.name : m_GameObject.name; }
            set
            {
                if (m_GameObject == null)
                {
                    base.name = value;
                }
                else
                {
                    m_GameObject.name = value;
                }
            }
        }

        #region Lookups

        /// <summary>
        /// Called on a component whose GameObject is destroyed, these forward without a check and
        /// return what the GameObject finds, where Unity throws MissingReferenceException.
        /// </summary>
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return gameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObject.GetComponentsInChildren<T>(includeInactive); }

        #endregion
    }
}
