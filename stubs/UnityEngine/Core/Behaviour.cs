// Stands in for the Unity engine: UnityEngine.Behaviour.
namespace UnityEngine
{
    /// <summary>
    /// A component that can be enabled and disabled; enabling and disabling an active one calls OnEnable/OnDisable.
    /// </summary>
    public class Behaviour : Component
    {
        [SerializeField]
        private bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }
                m_Enabled = value;
                Engine.EnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled
        {
            get { return m_Enabled && gameObject != null && gameObject.activeInHierarchy; }
        }

        /// <summary>Read without side effects (by the engine).</summary>
        internal bool EnabledRaw { get { return m_Enabled; } }
    }
}
