// Stand-in for UnityEngine.Events.UnityAction, UnityEventBase and UnityEvent (Unity engine): a list of listeners called in order by Invoke.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public abstract class UnityEventBase
    {
        internal readonly List<UnityAction> m_Listeners = new List<UnityAction>();

        public void RemoveAllListeners()
        {
            m_Listeners.Clear();
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            m_Listeners.Add(call);
        }

        // Listeners added or removed while it runs take effect from the next Invoke.
        public void Invoke()
        {
            foreach (UnityAction call in m_Listeners.ToArray())
            {
                call();
            }
        }
    }
}
