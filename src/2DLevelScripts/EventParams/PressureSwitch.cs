/*
 * Defines two events keyed by switch id, one for a pressure switch activating and one for it
 * deactivating, each with check, wait and dispatch nodes. The dispatch nodes copy the blackboard
 * id into the payload before their base runs. The check and wait nodes forward an event to their
 * base handler only when its id matches the comparison. The two events are separate types, so a
 * node built for activation is a different generic type from one built for deactivation.
 */
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;

/// <summary>
/// The parameterless form leaves SwitchId 0, so an event built that way matches a filter of EqualTo
/// 0.
/// </summary>
public class PressureSwitchActivate : EventParams
{
    public int SwitchId;

    public PressureSwitchActivate() { }

    public PressureSwitchActivate(int switchId)
    {
        SwitchId = switchId;
    }
}

[Name("Check Pressure Switch Activate")]
[Category("Scriptos/Events/2DLevelEvents/Check")]
public class CheckPressureSwitchActivate : CheckEventDispatcherEvent<PressureSwitchActivate>
{
    public CompareMethod SwitchIdCompare;
    public BBParameter<int> SwitchId;

    protected override void OnEvent(PressureSwitchActivate ev)
    {
        // A SwitchId of none lets every activation through. Otherwise, with EqualTo and SwitchId
        // 2, only the event from switch 2 reaches base.OnEvent.
        if (SwitchId.isNone || OperationTools.Compare(SwitchId.value, ev.SwitchId, SwitchIdCompare))
        {
            base.OnEvent(ev);
        }
    }
}

[Name("Wait For Pressure Switch Activate")]
[Category("Scriptos/Events/2DLevelEvents/Wait")]
public class WaitForPressureSwitchActivate : WaitForEventDispatcherEvent<PressureSwitchActivate>
{
    public CompareMethod SwitchIdCompare;
    public BBParameter<int> SwitchId;

    protected override void OnEvent(PressureSwitchActivate ev)
    {
        if (SwitchId.isNone || OperationTools.Compare(SwitchId.value, ev.SwitchId, SwitchIdCompare))
        {
            base.OnEvent(ev);
        }
    }
}

[Name("Dispatch Pressure Switch Activate")]
[Category("Scriptos/Events/2DLevelEvents/Dispatch")]
public class DispatchPressureSwitchActivate : DispatchEvent<PressureSwitchActivate>
{
    public BBParameter<int> SwitchId;

    protected override void OnExecute()
    {
        EventParams.SwitchId = SwitchId.value;
        base.OnExecute();
    }
}


/// <summary>
/// This mirrors PressureSwitchActivate field for field, but as its own type.
/// </summary>
public class PressureSwitchDeactivate : EventParams
{
    public int SwitchId;

    public PressureSwitchDeactivate() { }

    public PressureSwitchDeactivate(int switchId)
    {
        SwitchId = switchId;
    }
}

[Name("Check Pressure Switch Deactivate")]
[Category("Scriptos/Events/2DLevelEvents/Check")]
public class CheckPressureSwitchDeactivate : CheckEventDispatcherEvent<PressureSwitchDeactivate>
{
    public CompareMethod SwitchIdCompare;
    public BBParameter<int> SwitchId;

    protected override void OnEvent(PressureSwitchDeactivate ev)
    {
        // The filter works the same way as for activation, applied only to deactivation events.
        if (SwitchId.isNone || OperationTools.Compare(SwitchId.value, ev.SwitchId, SwitchIdCompare))
        {
            base.OnEvent(ev);
        }
    }
}

[Name("Wait For Pressure Switch Deactivate")]
[Category("Scriptos/Events/2DLevelEvents/Wait")]
public class WaitForPressureSwitchDeactivate : WaitForEventDispatcherEvent<PressureSwitchDeactivate>
{
    public CompareMethod SwitchIdCompare;
    public BBParameter<int> SwitchId;

    protected override void OnEvent(PressureSwitchDeactivate ev)
    {
        if (SwitchId.isNone || OperationTools.Compare(SwitchId.value, ev.SwitchId, SwitchIdCompare))
        {
            base.OnEvent(ev);
        }
    }
}

[Name("Dispatch Pressure Switch Deactivate")]
[Category("Scriptos/Events/2DLevelEvents/Dispatch")]
public class DispatchPressureSwitchDeactivate : DispatchEvent<PressureSwitchDeactivate>
{
    public BBParameter<int> SwitchId;

    protected override void OnExecute()
    {
        // The id is copied in before the base call so the base sees this execution's value.
        EventParams.SwitchId = SwitchId.value;
        base.OnExecute();
    }
}
