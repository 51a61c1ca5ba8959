// Stands in for UnityEngine.EventSystems' core: UIBehaviour, EventSystem, BaseEventData, PointerEventData,
// the handler interfaces used (ISubmitHandler, IPointerClickHandler) and ExecuteEvents.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnDestroy() { }

        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> m_EventSystems = new List<EventSystem>();

        // The last created (or set) EventSystem that is active and enabled.
        public static EventSystem current
        {
            get
            {
                m_EventSystems.RemoveAll(es => es == null);
                for (int i = m_EventSystems.Count - 1; i >= 0; i--)
                    if (m_EventSystems[i].isActiveAndEnabled) return m_EventSystems[i];
                return null;
            }
            set
            {
                if (value == null) return;
                m_EventSystems.Remove(value);
                m_EventSystems.Add(value);
            }
        }

        [SerializeField] private GameObject m_FirstSelected;
        [NoClone] private GameObject m_CurrentSelected;
        [NoClone] private BaseInputModule m_CurrentInputModule;
        [NoClone] private BaseEventData m_DummyData;

        public GameObject firstSelectedGameObject { get { return m_FirstSelected; } set { m_FirstSelected = value; } }
        public GameObject currentSelectedGameObject { get { return m_CurrentSelected; } }

        /// <summary>
        /// This only stores the selection; Unity's also sends OnDeselect to the old object and
        /// OnSelect to the new one, which this stub does not.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (selected == m_CurrentSelected) return;
            m_CurrentSelected = selected;
        }

        public void SetSelectedGameObject(GameObject selected)
        {
            if (m_DummyData == null) m_DummyData = new BaseEventData(this);
            SetSelectedGameObject(selected, m_DummyData);
        }

        protected override void Awake() { base.Awake(); current = this; }
        protected override void OnDestroy() { m_EventSystems.Remove(this); base.OnDestroy(); }

        // As Unity: only the current EventSystem runs, and it drives the first enabled, supported
        // input module on its own GameObject (activating it when the choice changes).
        protected virtual void Update()
        {
            if (current != this) return;
            BaseInputModule chosen = null;
            foreach (BaseInputModule module in GetComponents<BaseInputModule>())
            {
                if (module != null && module.IsActive() && module.IsModuleSupported()) { chosen = module; break; }
            }
            // Unlike Unity, the module left behind gets no DeactivateModule call, and the other
            // modules are not given an UpdateModule call each frame.
            if (chosen != m_CurrentInputModule)
            {
                m_CurrentInputModule = chosen;
                if (chosen != null) chosen.ActivateModule();
            }
            if (m_CurrentInputModule != null) m_CurrentInputModule.Process();
        }
    }

    public class BaseEventData
    {
        private readonly EventSystem m_EventSystem;
        private GameObject m_Selected;

        public BaseEventData(EventSystem eventSystem) { m_EventSystem = eventSystem; }

        // As Unity: reads and sets the owning EventSystem's selection (kept here when there is none).
        public GameObject selectedObject
        {
            get { return m_EventSystem != null ? m_EventSystem.currentSelectedGameObject : m_Selected; }
            set { if (m_EventSystem != null) m_EventSystem.SetSelectedGameObject(value, this); else m_Selected = value; }
        }
    }

    /// <summary>
    /// There is no pointer position, button or press state here, unlike Unity's PointerEventData,
    /// so a click handler gets only the selection.
    /// </summary>
    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public interface IEventSystemHandler { }
    public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        private static readonly EventFunction<ISubmitHandler> s_SubmitHandler = (h, d) => h.OnSubmit(d);
        private static readonly EventFunction<IPointerClickHandler> s_PointerClickHandler =
            (h, d) => h.OnPointerClick(d as PointerEventData);

        public static EventFunction<ISubmitHandler> submitHandler { get { return s_SubmitHandler; } }
        public static EventFunction<IPointerClickHandler> pointerClickHandler { get { return s_PointerClickHandler; } }

        // Calls functor on every component of target that implements T (Behaviours only when active and
        // enabled); true if there was any. A handler's exception is logged, as in Unity.
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor)
            where T : IEventSystemHandler
        {
            if (target == null || !target.activeInHierarchy) return false;
            List<T> handlers = new List<T>();
            foreach (Component component in target.GetComponents<Component>())
            {
                if (!(component is T)) continue;
                Behaviour behaviour = component as Behaviour;
                if (behaviour != null && !behaviour.isActiveAndEnabled) continue;
                handlers.Add((T)(object)component);
            }
            foreach (T handler in handlers)
            {
                try { functor(handler, eventData); }
                catch (Exception e) { Debug.LogError(e); }
            }
            return handlers.Count > 0;
        }
    }
}
