// Stands in for the Unity engine: UnityEngine.Object.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Base of everything the engine owns. A destroyed object compares equal to null and converts to false.
    /// </summary>
    public class Object
    {
        private string m_Name = "";

        /// <summary>Set when Destroy takes effect (end of frame).</summary>
        internal bool m_Destroyed;

        public virtual string name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        #region Destroy / Find / Instantiate

        /// <summary>Destroys the object at the end of the current frame.</summary>
        public static void Destroy(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            Engine.ScheduleDestroy(obj);
        }

        /// <summary>The first active loaded component of the type, or null.</summary>
        public static Object FindObjectOfType(Type type)
        {
            return Engine.FindObjectOfType(type);
        }

        /// <summary>Keeps the object (a root GameObject, or a component's root) through scene loads.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            Engine.DontDestroyOnLoad(target);
        }

        /// <summary>Copies the object; for a GameObject or component, its whole hierarchy.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Instantiate(original, null, null);
        }

        /// <summary>Copies the object and places the copy at position and rotation.</summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Cloner.Instantiate(original, position, rotation);
        }

        #endregion

        #region Null semantics

        private static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.m_Destroyed;
        }

        public static implicit operator bool(Object exists)
        {
            return !IsNull(exists);
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x);
            bool yNull = IsNull(y);
            if (xNull || yNull)
            {
                return xNull && yNull;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (o == null && other != null)
            {
                return false;
            }
            return this == o;
        }

        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        #endregion

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }
    }
}
