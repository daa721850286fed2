/*
 * Trigger area that also ends when the player leaves its collider. An exit while the player is
 * inside sets the flag that the next polled ShouldDeactivate returns.
 */
using UnityEngine;

public class TriggerExitTriggerArea : TriggerArea {
    /// <summary>
    /// True until the first enter.
    /// </summary>
    private bool mShouldDeactivate = true;

    public override bool ShouldDeactivate() {
        return mShouldDeactivate;
    }

    protected override void OnTriggerEnter(Collider other) {
        base.OnTriggerEnter(other);
        mShouldDeactivate = false;
    }

    private void OnTriggerExit(Collider other) {
        if (!other.CompareTag(Tags.TagPlayer)) {
            return;
        }

        if (!IsPlayerInside) {
            return;
        }

        mShouldDeactivate = true;
    }
}
