/*
 * Defines a test event with an int id and a bool flag, plus check, wait and dispatch nodes for it.
 * Unlike the filtered events, the check and wait nodes accept every payload of this type. They
 * copy both fields into their blackboard parameters before calling their base handler.
 */
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;

public class TestEvent : EventParams
{
    public int EventId;
    public bool IsActive;

    public TestEvent() { }

    public TestEvent(int eventId, bool isActive)
    {
        EventId = eventId;
        IsActive = isActive;
    }
}

[Name("Check Test Event")]
[Category("Scriptos/Events/CommonEvents/Check")]
public class CheckTestEvent : CheckEventDispatcherEvent<TestEvent>
{
    public BBParameter<int> EventId;
    public BBParameter<bool> IsActive;

    protected override void OnEvent(TestEvent ev)
    {
        // There is no filter here: every TestEvent overwrites both blackboard values, even when it
        // carries the same data as the last one.
        EventId.value = ev.EventId;
        IsActive.value = ev.IsActive;
        base.OnEvent(ev);
    }
}

[Name("Wait For Test Event")]
[Category("Scriptos/Events/CommonEvents/Wait")]
public class WaitForTestEvent : WaitForEventDispatcherEvent<TestEvent>
{
    public BBParameter<int> EventId;
    public BBParameter<bool> IsActive;

    protected override void OnEvent(TestEvent ev)
    {
        EventId.value = ev.EventId;
        IsActive.value = ev.IsActive;
        base.OnEvent(ev);
    }
}

[Name("Dispatch Test Event")]
[Category("Scriptos/Events/CommonEvents/Dispatch")]
public class DispatchTestEvent : DispatchEvent<TestEvent>
{
    public BBParameter<int> EventId;
    public BBParameter<bool> IsActive;

    protected override void OnExecute()
    {
        // The payload is filled from the blackboard before the base call, so the base sees current
        // values.
        EventParams.EventId = EventId.value;
        EventParams.IsActive = IsActive.value;

        base.OnExecute();
    }
}
