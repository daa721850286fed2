/*
 * Forwards the spike's drop cycle to its own animator: becoming ready to drop fires the
 * charging-end trigger, and being released fires the dropped trigger.
 */
using UnityEngine;

public class PropellerMinionDropSpike : MonoBehaviour
{
    private static readonly int sAnimChargingEndTriggerHash = Animator.StringToHash("ChargingEnd");
    private static readonly int sAnimDroppedTriggerHash = Animator.StringToHash("Dropped");
    public Animator Animator;

    public void OnReadyToDrop()
    {
        Animator.SetTrigger(sAnimChargingEndTriggerHash);
    }

    public void OnDropped()
    {
        Animator.SetTrigger(sAnimDroppedTriggerHash);
    }
}
