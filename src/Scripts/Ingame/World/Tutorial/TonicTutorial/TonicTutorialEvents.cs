/*
 * Event types and graph nodes that script the tonic tutorial: marker events for purchase, list
 * selection, slot selection and finish, wait nodes that block until each is dispatched, dispatch
 * nodes for finishing and closing the menu, and a node that tells the menu whether submit is
 * enabled.
 */
using UnityEngine;
using ParadoxNotion.Design;
using NodeCanvas.Framework;

public class TonicTutorialPurchase : EventParams
{
}

public class TonicTutorialListSelect : EventParams
{
}

public class TonicTutorialSlotSelect : EventParams
{
}

public class TonicTutorialFinishEvent : EventParams
{
}

[Category("Scriptos/Events/UI/Dispatch")]
[Name("Dispatch Tonic Tutorial End Flow")]
public class DispatchTonicTutorialFinishEvent : DispatchEvent<TonicTutorialFinishEvent>
{
}


[Category("Scriptos/Events/UI/Dispatch")]
[Name("Dispatch Tonic Menu Close")]
public class DispatchTonicMenuClose : DispatchEvent<CloseTonicMenuContainerEvent>
{
}

public class TonicTutorialEnableSubmitEvent : EventParams
{
    public bool Enabled;

    /// <summary>
    /// The parameterless form leaves Enabled at false.
    /// </summary>
    public TonicTutorialEnableSubmitEvent() { }

    public TonicTutorialEnableSubmitEvent(bool enabled)
        : base()
    {
        Enabled = enabled;
    }
}

[Category("Scriptos/Events/UI/Dispatch")]
[Name("Dispatch Tonic Menu Submit Enable")]
public class DispatchTonicMenuSetSubmitEnabled : DispatchEvent<TonicTutorialEnableSubmitEvent>
{
    public BBParameter<bool> Enabled;
    protected override string info
    {
        get
        {
            // The graph label follows the current value, e.g. false shows "Disable Tonic Menu
            // Submit".
            return (Enabled.value == false ? "Disable" : "Enable") + " Tonic Menu Submit ";
        }
    }

    protected override void OnExecute()
    {
        // The blackboard value is copied into the event before the base dispatch, so listeners see
        // the value at execute time.
        EventParams.Enabled = Enabled.value;
        base.OnExecute();
    }
}

[Category("Scriptos/Events/UI/Wait")]
[Name("Wait For TonicPurchased")]
public class WaitForTonicPurchased : WaitForEventDispatcherEvent<TonicTutorialPurchase>
{
}

[Category("Scriptos/Events/UI/Wait")]
[Name("Wait For TonicListSelected")]
public class WaitForTonicListSelected : WaitForEventDispatcherEvent<TonicTutorialListSelect>
{
}

[Category("Scriptos/Events/UI/Wait")]
[Name("Wait For TonicSlotSelected")]
public class WaitForTonicSlotSelected : WaitForEventDispatcherEvent<TonicTutorialSlotSelect>
{
}

[Category("Scriptos/Events/UI/Wait")]
[Name("Wait For Tonic Tutorial Finish")]
public class WaitForTonicFinishSelected : WaitForEventDispatcherEvent<TonicTutorialFinishEvent>
{
}
