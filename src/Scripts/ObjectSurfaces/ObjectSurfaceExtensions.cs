/*
 * Declares event parameter types for grounded, submerged, airborne and wall-stuck transitions.
 * Most carry no data; the submerged events name the GameObject involved. The two NodeCanvas check
 * tasks listen for the submerged events and forward only those whose GameObject matches the
 * blackboard parameter CheckGameObject.
 */
using UnityEngine;
using NodeCanvas.BehaviourTrees;
using NodeCanvas.Framework;
using NodeCanvas.Tasks.Conditions;
using NodeCanvas.Tasks.Actions;
using ParadoxNotion.Design;

public class EnterGroundedEvent : EventParams
{
}

public class ExitGroundedEvent : EventParams
{
}

public class EnterSubmergedInWaterEvent : EventParams
{
    public GameObject GameObject;
}

[Name("Check Enter Submerged In Water Event")]
[Category("Scriptos/Events/Check")]
public class CheckEnterSubmergedInWaterEvent : CheckEventDispatcherEvent<EnterSubmergedInWaterEvent>
{
    public BBParameter<GameObject> CheckGameObject;

    protected override void OnEvent(EnterSubmergedInWaterEvent ev)
    {
        // Events for any other object are dropped here; only a match reaches the base OnEvent.
        if (ev.GameObject != CheckGameObject.value)
            return;

        base.OnEvent(ev);
    }
}

public class ExitSubmergedInWaterEvent : EventParams
{
    public GameObject GameObject;
}

[Name("Check Exit Submerged In Water Event")]
[Category("Scriptos/Events/Check")]
public class CheckExitSubmergedInWaterEvent : CheckEventDispatcherEvent<ExitSubmergedInWaterEvent>
{
    public BBParameter<GameObject> CheckGameObject;

    protected override void OnEvent(ExitSubmergedInWaterEvent ev)
    {
        // Same filter as the enter check, applied to exit events.
        if (ev.GameObject != CheckGameObject.value)
            return;

        base.OnEvent(ev);
    }
}

public class EnterAirEvent : EventParams
{
}

public class ExitAirEvent : EventParams
{
}

public class EnterWallStuckEvent : EventParams
{
}

public class ExitWallStuckEvent : EventParams
{
}
