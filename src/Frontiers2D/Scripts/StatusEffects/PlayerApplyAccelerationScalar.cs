/*
 * Status effect that sets the player's acceleration scalar on each physics step from a curve
 * sampled at the effect's elapsed time, and resets the scalar on deactivation. When the data asks
 * for it, landing ends the effect early through an ExitAirEvent subscription on the owner's
 * ObjectEventDispatcher.
 */
using UnityEngine;

public class PlayerApplyAccelerationScalar : PlayerStatusEffect
{
    private PlayerApplyAccelerationScalarData mStatusEffectData;
    private ObjectEventDispatcher mObjectEventDispatcher;
    
    public PlayerApplyAccelerationScalar(StatusEffectData data) : base(data)
    {
    }
	
    public override bool Activate(StatusEffects owner, Attack.AttackHitInfo? hitInfo)
    {
        if (!base.Activate(owner, hitInfo))
        {
            return false;
        }
        
        mStatusEffectData = (PlayerApplyAccelerationScalarData) mBaseData;
        mObjectEventDispatcher = owner.GetComponentWithAssert<ObjectEventDispatcher>();

        if (mStatusEffectData.CancelOnExitAir)
        {
            mObjectEventDispatcher.Subscribe<ExitAirEvent>(OnExitAirEvent);
        }
        
        return true;
    }

    /// <summary>
    /// The scalar reset and the unsubscribe run only when the base deactivation succeeds.
    /// </summary>
    public override bool Deactivate()
    {
        if (!base.Deactivate())
        {
            return false;
        }
        
        mPlayerLogic.Motion.ResetAccelerationScalar();

        if (mStatusEffectData.CancelOnExitAir)
        {
            mObjectEventDispatcher.Unsubscribe<ExitAirEvent>(OnExitAirEvent);
        }
        
        return true;
    }

    private void OnExitAirEvent(ExitAirEvent eventParams)
    {
        Deactivate();
    }
	
    public override void FixedUpdate()
    {
        base.FixedUpdate();
        // This check comes after the base update, so no scalar is written once the effect is
        // inactive.
        if (!IsActive())
        {
            return;
        }
        
        float scalarAmt = mStatusEffectData.ScalarOverTimeCurve.Evaluate(mElapsedTime);
        mPlayerLogic.Motion.SetAccelerationScalar(scalarAmt);
    }
}
