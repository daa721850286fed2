/*
 * Keeps the registered SecretHint components and shows or hides all of them at once through
 * DoForEach.
 */
using UnityEngine;

public class SecretHintTracker : ComponentTracker<SecretHintTracker, SecretHint>
{
    private System.Action<SecretHint> mActivateHint;
    private System.Action<SecretHint> mDeactivateHint;

    protected override void Awake()
    {
        base.Awake();

        // Caching the delegates here lets ActivateAll and DeactivateAll reuse them on each call.
        mActivateHint = ActivateHint;
        mDeactivateHint = DeactivateHint;
    }

    public void ActivateAll()
    {
        DoForEach(mActivateHint);
    }

    public void DeactivateAll()
    {
        DoForEach(mDeactivateHint);
    }

    private void ActivateHint(SecretHint hint)
    {
        hint.Activate();
    }

    private void DeactivateHint(SecretHint hint)
    {
        hint.Deactivate();
    }
}
