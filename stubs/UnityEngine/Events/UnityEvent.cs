// Stands in for the Unity engine: UnityEngine.Events (UnityAction, UnityEvent, UnityEvent<T0>).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>
    /// A call a scene wired (target object and method name); it is serialized, so a copy made by Instantiate calls the
    /// copy of its target.
    /// </summary>
    [Serializable]
    internal class PersistentCall
    {
        [SerializeField]
        internal Object m_Target;
        [SerializeField]
        internal string m_MethodName;
        /// <summary>The string the scene gives a one-string method (the editor's string argument).</summary>
        [SerializeField]
        internal bool m_HasStringArgument;
        [SerializeField]
        internal string m_StringArgument;
    }

    /// <summary>
    /// Listeners: the persistent ones (serialized, called first) and those added at run time (not serialized).
    /// </summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField]
        private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        private List<Delegate> m_Listeners = new List<Delegate>();

        internal void AddPersistent(Delegate call)
        {
            Object target = call.Target as Object;
            if (target == null)
            {
                throw new ArgumentException("A persistent listener must be a method of an engine object.");
            }
            m_PersistentCalls.Add(new PersistentCall { m_Target = target, m_MethodName = call.Method.Name });
        }

        internal void SetLastStringArgument(string argument)
        {
            PersistentCall call = m_PersistentCalls[m_PersistentCalls.Count - 1];
            call.m_HasStringArgument = true;
            call.m_StringArgument = argument;
        }

        internal void AddDelegate(Delegate call)
        {
            m_Listeners.Add(call);
        }

        internal void RemoveDelegate(Delegate call)
        {
            m_Listeners.Remove(call);
        }

        public void RemoveAllListeners()
        {
            m_Listeners.Clear();
        }

        /// <summary>Calls the persistent listeners, then the run-time ones; a listener's exception is logged.</summary>
        internal void InvokeAll(Type[] parameterTypes, object[] args)
        {
            foreach (PersistentCall call in m_PersistentCalls.ToArray())
            {
                if (call.m_Target == null)
                {
                    continue;
                }
                MethodInfo method = FindMethod(call.m_Target.GetType(), call.m_MethodName, call.m_HasStringArgument ? new[] { typeof(string) } : parameterTypes);
                if (method == null)
                {
                    continue;
                }
                try
                {
                    method.Invoke(call.m_Target, call.m_HasStringArgument ? new object[] { call.m_StringArgument } : args);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException ?? e);
                }
            }
            foreach (Delegate listener in m_Listeners.ToArray())
            {
                try
                {
                    listener.DynamicInvoke(args);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException ?? e);
                }
            }
        }

        private static MethodInfo FindMethod(Type type, string name, Type[] parameterTypes)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, parameterTypes, null);
                if (m != null)
                {
                    return m;
                }
            }
            return null;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            AddDelegate(call);
        }

        public void RemoveListener(UnityAction call)
        {
            RemoveDelegate(call);
        }

        public void Invoke()
        {
            InvokeAll(Type.EmptyTypes, new object[0]);
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            AddDelegate(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            RemoveDelegate(call);
        }

        public void Invoke(T0 arg0)
        {
            InvokeAll(new[] { typeof(T0) }, new object[] { arg0 });
        }
    }

    /// <summary>
    /// Wires persistent listeners, as the editor does when a scene is made (UnityEditor.Events.UnityEventTools in Unity).
    /// </summary>
    public static class UnityEventTools
    {
        public static void AddPersistentListener(UnityEvent unityEvent, UnityAction call)
        {
            unityEvent.AddPersistent(call);
        }

        public static void AddPersistentListener<T0>(UnityEvent<T0> unityEvent, UnityAction<T0> call)
        {
            unityEvent.AddPersistent(call);
        }

        /// <summary>A persistent call of a one-string method with the string the scene gives it.</summary>
        public static void AddStringPersistentListener(UnityEventBase unityEvent, UnityAction<string> call, string argument)
        {
            unityEvent.AddPersistent(call);
            unityEvent.SetLastStringArgument(argument);
        }
    }
}
