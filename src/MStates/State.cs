using System;
using UnityEngine;

namespace MStates
{
    /// <summary>
    /// One state of a StateSwitcher. The Enter*/Exit* parts beside it listen to OnEnter and OnExit;
    /// subclasses that override Enter or Exit raise the events themselves.
    /// </summary>
    public class State : MonoBehaviour
    {
        public event Action OnEnter;
        public event Action OnExit;

        public virtual void Enter()
        {
            RaiseOnEnter();
        }

        public virtual void Exit()
        {
            RaiseOnExit();
        }

        protected void RaiseOnEnter()
        {
            if (OnEnter != null)
            {
                OnEnter.Invoke();
            }
        }

        protected void RaiseOnExit()
        {
            if (OnExit != null)
            {
                OnExit.Invoke();
            }
        }
    }
}
