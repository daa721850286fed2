/// <summary>
/// Pickup trigger type, passed as sender to OnTriggerEnterEvent.
/// </summary>
public class LayleePickupTrigger : TriggerEventSender<LayleePickupTrigger, DetachedLaylee>
{

}
