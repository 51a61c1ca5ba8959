// Stands in for UnityEngine.Events (UnityEvent, UnityEvent<T0>, UnityAction): runtime listener lists, and the
// persistent calls a scene or prefab holds (UnityEditor.Events.UnityEventTools.AddPersistentListener).
using System;
using System.Collections.Generic;
using System.Reflection;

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

        // Persistent calls: set in the inspector, copied by Instantiate with their target remapped to the copy.
        [Serializable] internal class PersistentCall { public Object target; public MethodInfo method; }
        internal List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        public void Invoke()
        {
            foreach (PersistentCall p in m_PersistentCalls.ToArray()) if (p.target != null) p.method.Invoke(p.target, BindingFlags.DoNotWrapExceptions, null, null, null);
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

namespace UnityEditor.Events
{
    using UnityEngine.Events;

    public static class UnityEventTools
    {
        // As in the editor: the call's target (a UnityEngine.Object) and method become a persistent call.
        public static void AddPersistentListener(UnityEvent unityEvent, UnityAction call)
        {
            unityEvent.m_PersistentCalls.Add(new UnityEvent.PersistentCall { target = (UnityEngine.Object)call.Target, method = call.Method });
        }
    }
}
