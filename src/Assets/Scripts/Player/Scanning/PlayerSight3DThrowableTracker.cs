/*
 * Tracks throwable pickups inside a cone anchored at the tongue start point and pointing along the
 * tongue's forward axis, resolving the tongue through the parent PlayerLogic in Awake.
 */
using UnityEngine;

public class PlayerSight3DThrowableTracker : PlayerConeOfSightItemTracker<ThrowablePickup>
{
    private PlayerTongue mPlayerTongue;

    protected override void Awake()
    {
        base.Awake();

        PlayerLogic playerLogic = this.GetComponentInParentWithAssert<PlayerLogic>();
        mPlayerTongue = playerLogic.MyPlayerTongue;
    }

    protected override Vector3 ConeStartPosition()
    {
        return mPlayerTongue.TongueStartPosition;
    }

    protected override Vector3 ConeDirection()
    {
        return mPlayerTongue.transform.forward;
    }
}
