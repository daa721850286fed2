/// <summary>
/// Payload-free event dispatched after a joystick connects or disconnects.
/// </summary>
public class DesktopControllersUpdatedEvent : EventParams
{
    public DesktopControllersUpdatedEvent() { }
}
