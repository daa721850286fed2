/*
 * Status effect that applies the data asset's in-air lerp set while active and clears that
 * override on deactivation.
 */
using UnityEngine;

public class PlayerOverrideInAirLerpSet : PlayerStatusEffect
{
    public PlayerOverrideInAirLerpSet(StatusEffectData data) : base(data)
    {
    }

    public override bool Activate(StatusEffects owner, Attack.AttackHitInfo? hitInfo)
    {
        if (!base.Activate(owner, hitInfo))
        {
            return false;
        }

        var myData = (PlayerOverrideInAirLerpSetData)mBaseData;
        mPlayerLogic.Motion.SetInAirPlayerLerpSetOverride(myData.Override);
        
        return true;
    }

    /// <summary>
    /// The override is cleared only when the base deactivation succeeds.
    /// </summary>
    public override bool Deactivate()
    {
        if (!base.Deactivate())
        {
            return false;
        }

        mPlayerLogic.Motion.ClearInAirPlayerLerposeSetOverride();

        return true;
    }
}
