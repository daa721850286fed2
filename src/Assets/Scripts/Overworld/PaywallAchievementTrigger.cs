/*
 * Trigger volume that grants its paywall's achievement when any collider enters, but only if that
 * paywall is already unlocked.
 */
using UnityEngine;

public class PaywallAchievementTrigger : MonoBehaviour
{
    public PaywallUnlockHelper PaywallUnlockHelper;

    void OnTriggerEnter(Collider other)
    {
        if (this.PaywallUnlockHelper.IsPaywallUnlocked)
        {
            this.PaywallUnlockHelper.UnlockAchievement();
        }
    }
}
