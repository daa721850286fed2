/*
 * A NodeCanvas check that reacts to LayleeStartedFlyFromEvent and can copy the event's fly time
 * into a blackboard variable.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

// Code-free event sending via events
[Name("Check Laylee Started FlyFrom Event")]
[Category("Scriptos/Events/Check")]
public class CheckLayleeStartedFlyFromEvent : CheckEventDispatcherEvent<LayleeStartedFlyFromEvent>
{
    [BlackboardOnly]
    public BBParameter<float> SaveAsFlyTimeSeconds;

    protected override void OnEvent(LayleeStartedFlyFromEvent ev)
    {
        base.OnEvent(ev);

        // The value is written only when a blackboard variable is bound; an unassigned parameter
        // (isNone) leaves the blackboard untouched.
        if (!SaveAsFlyTimeSeconds.isNone) { SaveAsFlyTimeSeconds.value = ev.FlyTimeSeconds; }
    }
}
