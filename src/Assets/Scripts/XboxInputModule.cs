/*
 * An input module that sends a submit event to the selected UI object when the solo gamepad's A
 * button goes down, then runs the standard processing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class XboxInputModule : StandaloneInputModule
{
    [SerializeField]
    private EventSystem es;
    /// <summary>
    /// Always reports supported so the event system can use this module.
    /// </summary>
    public override bool IsModuleSupported()
    {
        return true;
    }
    public override void Process()
    {
        GPInputGamePad gp = GPInputController.getInstance().getSoloGamePad();
        if (gp != null && gp.getAButton().down)
        {
            BaseEventData data = GetBaseEventData();
            // Submit goes to the event system's current selection; a null gamepad skips it.
            data.selectedObject = es.currentSelectedGameObject;
            ExecuteEvents.Execute<ISubmitHandler>(es.currentSelectedGameObject, data, ExecuteEvents.submitHandler);
        }
        base.Process();
    }
}
