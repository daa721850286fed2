/// <summary>
/// Trigger senders that pass activate and collect collider events to MegaQuillRunner.
/// </summary>
public class MegaQuillRunnerActivateTriggerEventSender : TriggerEventSender<MegaQuillRunnerActivateTriggerEventSender, MegaQuillRunner> {
}

public class MegaQuillRunnerCollectTriggerEventSender : TriggerEventSender<MegaQuillRunnerCollectTriggerEventSender, MegaQuillRunner> {
}
