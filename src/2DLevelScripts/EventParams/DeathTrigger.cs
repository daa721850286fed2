/*
 * Defines a death trigger activation event keyed by an integer id, and the graph nodes that raise
 * it and react to it. The dispatch node copies its blackboard id into the payload. The check and
 * wait nodes pass an event to their base handler only when its id satisfies the chosen comparison,
 * and they write nothing back to the blackboard.
 */
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;

public class DeathTriggerActivate : EventParams
{
    public int DeathTriggerID;

    public DeathTriggerActivate() { }

    public DeathTriggerActivate(int deathTriggerID)
    {
        DeathTriggerID = deathTriggerID;
    }
}

[Name("Check Death Trigger Activate")]
[Category("Scriptos/Events/2DLevelEvents/Check")]
public class CheckDeathTriggerActivate : CheckEventDispatcherEvent<DeathTriggerActivate>
{
    public CompareMethod DeathTriggerIDCompare;
    public BBParameter<int> DeathTriggerID;

    protected override void OnEvent(DeathTriggerActivate ev)
    {
        // With DeathTriggerIDCompare set to EqualTo and DeathTriggerID 4, only events with id 4
        // get through. Leaving the parameter as none lets every trigger's event through.
        if (DeathTriggerID.isNone || OperationTools.Compare(DeathTriggerID.value, ev.DeathTriggerID, DeathTriggerIDCompare))
        {
            base.OnEvent(ev);
        }
    }
}

[Name("Wait For Death Trigger Activate")]
[Category("Scriptos/Events/2DLevelEvents/Wait")]
public class WaitForDeathTriggerActivate : WaitForEventDispatcherEvent<DeathTriggerActivate>
{
    public CompareMethod DeathTriggerIDCompare;
    public BBParameter<int> DeathTriggerID;

    protected override void OnEvent(DeathTriggerActivate ev)
    {
        if (DeathTriggerID.isNone || OperationTools.Compare(DeathTriggerID.value, ev.DeathTriggerID, DeathTriggerIDCompare))
        {
            base.OnEvent(ev);
        }
    }

}


[Name("Dispatch Death Trigger Activate")]
[Category("Scriptos/Events/2DLevelEvents/Dispatch")]
public class DispatchDeathTriggerActivate : DispatchEvent<DeathTriggerActivate>
{
    public BBParameter<int> DeathTriggerID;

    protected override void OnExecute()
    {
        // The id is copied in before the base call, so the base sees this execution's value.
        EventParams.DeathTriggerID = DeathTriggerID.value;
        base.OnExecute();
    }
}
