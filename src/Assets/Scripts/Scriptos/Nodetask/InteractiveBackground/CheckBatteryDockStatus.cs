/*
 * Event-driven condition: polling always fails, and it succeeds only through YieldReturn when a
 * matching dock event arrives while the task is active.
 */
using ParadoxNotion;
using ParadoxNotion.Design;
using NodeCanvas.Framework;

[Name("Check Battery Dock Status")]
[Category("Scriptos/Interactive Background")]
[EventReceiver("OnCustomEvent")]
public class CheckBatteryDockStatus : ConditionTask
{
    public BBParameter<bool> Active = true;

    protected override string info
    {
        get
        {
            return "Battery Dock Is " + (!Active.value ? "Deactivated": "Activated");
        }
    }

    protected override bool OnCheck()
    {
        return false;
    }

    public void OnCustomEvent(EventData receivedEvent)
    {
        if (isActive)
        {
            // DockActivated fires success when Active is true, DockDeactivated when Active is
            // false; other event names are ignored.
            if (receivedEvent.name.CompareTo("DockActivated") == 0 && Active.value
                || receivedEvent.name.CompareTo("DockDeactivated") == 0 && !Active.value)
                YieldReturn(true);
        }
    }
}
