// Stands in for UnityEngine.Events (UnityEvent, UnityEvent<T0>, UnityAction): runtime listener lists.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        // Runtime listeners only; like Unity, Instantiate does not copy them.
        [NoClone] private List<UnityAction> m_Calls;
        private List<UnityAction> calls { get { return m_Calls ?? (m_Calls = new List<UnityAction>()); } }

        public void AddListener(UnityAction call) { if (call != null) calls.Add(call); }
        public void RemoveListener(UnityAction call) { calls.Remove(call); }
        public void RemoveAllListeners() { calls.Clear(); }

        public void Invoke()
        {
            // A copy, so a listener may add or remove listeners while the event runs.
            foreach (UnityAction call in calls.ToArray()) call();
        }
    }

    public class UnityEvent<T0>
    {
        // Runtime listeners only; like Unity, Instantiate does not copy them.
        [NoClone] private List<UnityAction<T0>> m_Calls;
        private List<UnityAction<T0>> calls { get { return m_Calls ?? (m_Calls = new List<UnityAction<T0>>()); } }

        public void AddListener(UnityAction<T0> call) { if (call != null) calls.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { calls.Remove(call); }
        public void RemoveAllListeners() { calls.Clear(); }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in calls.ToArray()) call(arg0);
        }
    }
}
