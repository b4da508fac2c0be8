// Stands in for the Unity engine: UnityEngine.ScriptableObject.
using System;

namespace UnityEngine
{
    /// <summary>
    /// A data asset outside the hierarchy.
    /// </summary>
    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            Serialization.FillDefaults(so);
            so.name = "";
            return so;
        }

        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }
    }
}
