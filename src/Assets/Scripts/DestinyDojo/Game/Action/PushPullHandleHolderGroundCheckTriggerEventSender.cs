using UnityEngine;

/// <summary>
/// Sends a trigger event from a collider attached to the same gameobject to the push pull handles when the ground check object is enabled.
/// </summary>
public class PushPullHandleHolderGroundCheckTriggerEventSender : TriggerEventSender<PushPullHandleHolderGroundCheckTriggerEventSender,
    PushPullHandleHolder>
{
    private void OnEnable()
    {
        // An enable that happens while paused is not reported to receivers. It does not count as
        // the ground check object being enabled.
        if (Singleton<PauseController>.instance.IsPaused)
            return;

        for (int i = 0; i < Receivers.Length; i++)
            Receivers[i].OnGroundCheckGameObjectEnabled(this);
    }
}
