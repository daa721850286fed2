/*
 * Carries an analogue switch trigger, made of a switch id and a float time, between graph nodes.
 * The dispatch node fills both fields from its blackboard parameters before its base runs. The
 * check and wait nodes filter incoming events by switch id and, on a match, write the event's time
 * into their blackboard before calling their base handler.
 */
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;

public class AnalogueSwitchTriggered : EventParams
{
    public int SwitchId;
    public float Time;

    public AnalogueSwitchTriggered() { }

    public AnalogueSwitchTriggered(int switchId, float time)
    {
        SwitchId = switchId;
        Time = time;
    }
}

[Name("Check Analogue Switch Triggered")]
[Category("Scriptos/Events/2DLevelEvents/Check")]
public class CheckAnalogueSwitchTriggered : CheckEventDispatcherEvent<AnalogueSwitchTriggered>
{
    public CompareMethod SwitchIdCompare;
    public BBParameter<int> SwitchId;
    public BBParameter<float> Time;

    protected override void OnEvent(AnalogueSwitchTriggered ev)
    {
        // A SwitchId of none skips the filter. Otherwise the node's own value is the left operand,
        // so with GreaterThan and SwitchId 3, an event with id 2 passes (3 > 2) and one with id 5
        // is dropped.
        if (SwitchId.isNone || OperationTools.Compare(SwitchId.value, ev.SwitchId, SwitchIdCompare))
        {
            // Time is written only for events that pass, so a rejected event leaves the blackboard
            // time unchanged.
            Time.value = ev.Time;
            base.OnEvent(ev);
        }
    }
}

[Name("Wait For Analogue Switch Triggered")]
[Category("Scriptos/Events/2DLevelEvents/Wait")]
public class WaitForAnalogueSwitchTriggered : WaitForEventDispatcherEvent<AnalogueSwitchTriggered>
{
    public CompareMethod SwitchIdCompare;
    public BBParameter<int> SwitchId;
    public BBParameter<float> Time;

    protected override void OnEvent(AnalogueSwitchTriggered ev)
    {
        if (SwitchId.isNone || OperationTools.Compare(SwitchId.value, ev.SwitchId, SwitchIdCompare))
        {
            Time.value = ev.Time;
            base.OnEvent(ev);
        }
    }
}

[Name("Dispatch Analogue Switch Triggered")]
[Category("Scriptos/Events/2DLevelEvents/Dispatch")]
public class DispatchAnalogueSwitchTriggered : DispatchEvent<AnalogueSwitchTriggered>
{
    public BBParameter<int> SwitchId;
    public BBParameter<float> Time;

    protected override void OnExecute()
    {
        // Both fields are filled before base.OnExecute, so the base works with this execution's
        // blackboard values.
        EventParams.SwitchId = SwitchId.value;
        EventParams.Time = Time.value;

        base.OnExecute();
    }
}
