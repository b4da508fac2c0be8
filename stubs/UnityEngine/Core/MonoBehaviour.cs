// Stands in for the Unity engine: UnityEngine.MonoBehaviour.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// A scripted component. Its messages (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy) are
    /// found by name, whatever their access, and called by the engine; coroutines run on it while its object is active.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        #region Coroutines

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine, null);
        }

        /// <summary>Starts the IEnumerator method of that name (no parameters).</summary>
        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo method = null;
            for (System.Type type = GetType(); type != null && method == null; type = type.BaseType)
            {
                method = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
            }
            if (method == null || !typeof(IEnumerator).IsAssignableFrom(method.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return Engine.StartCoroutine(this, (IEnumerator)method.Invoke(this, null), methodName);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Engine.StopCoroutines(this, c => c.m_Routine == routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            Engine.StopCoroutines(this, c => c == routine);
        }

        /// <summary>Stops every coroutine of this behaviour started by that method name.</summary>
        public void StopCoroutine(string methodName)
        {
            Engine.StopCoroutines(this, c => c.m_MethodName == methodName);
        }

        public void StopAllCoroutines()
        {
            Engine.StopCoroutines(this, c => true);
        }

        #endregion

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }
}
