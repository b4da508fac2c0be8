// Stands in for the Unity engine: Coroutine, YieldInstruction, CustomYieldInstruction, WaitForSeconds, WaitForEndOfFrame, AsyncOperation.
using System.Collections;

namespace UnityEngine
{
    /// <summary>Base of what a coroutine may yield to wait.</summary>
    public class YieldInstruction
    {
    }

    /// <summary>
    /// A running coroutine; yielding it waits for it to finish.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Routine;
        internal readonly string m_MethodName;

        /// <summary>The coroutine that yielded this one as a nested IEnumerator (stopping it stops this).</summary>
        internal Coroutine m_NestParent;

        internal bool m_Finished;
        internal Wait m_Wait;
        internal int m_ReadyFrame;
        internal double m_ReadyTime;
        internal object m_WaitOn;

        internal enum Wait
        {
            Frame,
            Seconds,
            EndOfFrame,
            Coroutine,
            Custom,
            Async
        }

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            m_Owner = owner;
            m_Routine = routine;
            m_MethodName = methodName;
        }
    }

    /// <summary>Waits while keepWaiting is true, checked once a frame.</summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current { get { return null; } }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }

    /// <summary>Waits the given seconds of game time.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    /// <summary>Waits until the end of the current frame.</summary>
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>A background operation (scene load); yielding it waits until it is done.</summary>
    public class AsyncOperation : YieldInstruction
    {
        internal float m_Progress;
        internal bool m_IsDone;

        public float progress { get { return m_Progress; } }

        public bool isDone { get { return m_IsDone; } }
    }
}
