/// <summary>
/// Trigger sender type that forwards trigger enters and exits to a TiltingPlatform.
/// </summary>
public class TiltingPlatformTriggerEventSender : TriggerEventSender<TiltingPlatformTriggerEventSender, TiltingPlatform> { }
