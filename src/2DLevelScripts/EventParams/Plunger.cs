/*
 * Defines a plunger activated event keyed by plunger id. The dispatch node copies the blackboard
 * id into the payload before its base runs. The check and wait nodes call their base handler only
 * for events whose id satisfies the chosen comparison, and they leave the blackboard untouched.
 */
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;

public class PlungerActivated : EventParams
{
    public int PlungerID;

    public PlungerActivated() { }

    public PlungerActivated(int plungerID)
    {
        PlungerID = plungerID;
    }
}


[Name("Check Plunger Activated")]
[Category("Scriptos/Events/2DLevelEvents/Check")]
public class CheckPlungerActivated : CheckEventDispatcherEvent<PlungerActivated>
{
    public CompareMethod PlungerIDCompare;
    public BBParameter<int> PlungerID;

    protected override void OnEvent(PlungerActivated ev)
    {
        // A PlungerID of none accepts any plunger. Otherwise, with LessThan and PlungerID 2, an
        // event with id 5 passes because 2 < 5.
        if (PlungerID.isNone || OperationTools.Compare(PlungerID.value, ev.PlungerID, PlungerIDCompare))
        {
            base.OnEvent(ev);
        }
    }

}

[Name("Wait For Plunger Activated")]
[Category("Scriptos/Events/2DLevelEvents/Wait")]
public class WaitForPlungerActivated : WaitForEventDispatcherEvent<PlungerActivated>
{
    public CompareMethod PlungerIDCompare;
    public BBParameter<int> PlungerID;

    protected override void OnEvent(PlungerActivated ev)
    {
        if (PlungerID.isNone || OperationTools.Compare(PlungerID.value, ev.PlungerID, PlungerIDCompare))
        {
            base.OnEvent(ev);
        }
    }
}

[Name("Dispatch Plunger Activated")]
[Category("Scriptos/Events/2DLevelEvents/Dispatch")]
public class DispatchPlungerActivated : DispatchEvent<PlungerActivated>
{
    public BBParameter<int> PlungerID;

    protected override void OnExecute()
    {
        // The id is written before the base call so the base sees it.
        EventParams.PlungerID = PlungerID.value;
        base.OnExecute();
    }
}
