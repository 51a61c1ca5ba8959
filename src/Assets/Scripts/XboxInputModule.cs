using UnityEngine;
using UnityEngine.EventSystems;

public class XboxInputModule : StandaloneInputModule
{
    [SerializeField]
    private EventSystem es;
    public override bool IsModuleSupported()
    {
        return true;
    }
    public override void Process()
    {
        if (GPInputController.getInstance().getSoloGamePad().getAButton().down)
        {
            BaseEventData data = GetBaseEventData();
            data.selectedObject = es.currentSelectedGameObject;
            ExecuteEvents.Execute<ISubmitHandler>(es.currentSelectedGameObject, data, ExecuteEvents.submitHandler);
        }
        base.Process();
    }
}
