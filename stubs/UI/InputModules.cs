// Stands in for UnityEngine.EventSystems' input modules: BaseInputModule, PointerInputModule, StandaloneInputModule.
namespace UnityEngine.EventSystems
{
    public abstract class BaseInputModule : UIBehaviour
    {
        [NoClone] private BaseEventData m_BaseEventData;
        [NoClone] private EventSystem m_EventSystem;

        protected EventSystem eventSystem
        {
            get
            {
                if (m_EventSystem == null) m_EventSystem = GetComponent<EventSystem>();
                return m_EventSystem != null ? m_EventSystem : EventSystem.current;
            }
        }

        // One reused event data, bound to this module's EventSystem (its selectedObject is that selection).
        protected virtual BaseEventData GetBaseEventData()
        {
            if (m_BaseEventData == null) m_BaseEventData = new BaseEventData(eventSystem);
            return m_BaseEventData;
        }

        public virtual bool IsModuleSupported() { return true; }
        public virtual void ActivateModule() { }
        public abstract void Process();
    }

    public abstract class PointerInputModule : BaseInputModule { }

    public class StandaloneInputModule : PointerInputModule
    {
        [SerializeField] private string m_HorizontalAxis = "Horizontal";
        [SerializeField] private string m_VerticalAxis = "Vertical";
        [SerializeField] private string m_SubmitButton = "Submit";
        [SerializeField] private string m_CancelButton = "Cancel";

        public string horizontalAxis { get { return m_HorizontalAxis; } set { m_HorizontalAxis = value; } }
        public string verticalAxis { get { return m_VerticalAxis; } set { m_VerticalAxis = value; } }
        public string submitButton { get { return m_SubmitButton; } set { m_SubmitButton = value; } }
        public string cancelButton { get { return m_CancelButton; } set { m_CancelButton = value; } }

        /// <summary>
        /// Always true here, where Unity's asks that a mouse or touch be present or that the module
        /// be forced active.
        /// </summary>
        public override bool IsModuleSupported() { return true; }

        // As Unity: on activation select what is selected, else the EventSystem's first selected object.
        public override void ActivateModule()
        {
            base.ActivateModule();
            EventSystem es = eventSystem;
            if (es == null) return;
            GameObject toSelect = es.currentSelectedGameObject;
            if (toSelect == null) toSelect = es.firstSelectedGameObject;
            es.SetSelectedGameObject(toSelect, GetBaseEventData());
        }

        // Submit: the submit button sends OnSubmit to the selected object.
        public override void Process()
        {
            EventSystem es = eventSystem;
            if (es == null || es.currentSelectedGameObject == null) return;
            BaseEventData data = GetBaseEventData();
            // Unlike Unity, the cancel button and the axes are never read, so no OnCancel or
            // OnMove is sent, and mouse and touch input are not processed.
            if (Input.GetButtonDown(m_SubmitButton))
                ExecuteEvents.Execute(es.currentSelectedGameObject, data, ExecuteEvents.submitHandler);
        }
    }
}
