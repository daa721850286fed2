using System;
using UnityEngine;

/// <summary>
/// Works with Unity Serialization
/// Can serialize any state on 2D or 3D side.
/// Forwards contextual flags to alter behavior based on state branch.
/// </summary>
[Serializable]
public class StateFlagMask
{
	/// <summary>
	/// Each value is a single bit, combined with |. Bits 8 to 11 are unassigned.
	/// </summary>
	public enum Flags : int
    {
        /// <summary>
        /// Zero bits: IsMaskFlagAllSet(Default) is always true and IsMaskFlagAnySet(Default) always
        /// false.
        /// </summary>
        Default                                     = 0,
        OnChangingToIdleUseJumpLandAnimation        = 1 << 0,
        EnterIdleWithCurrentAnimation               = 1 << 1,

        /// <summary>
        /// Used for states that skip motion and go straight to idle if a count of conditions are met.
        /// </summary>
        IsIdleState                                 = 1 << 2,
        /// <summary>
        /// Setting this on a state does not restrict movement.  It only can be observed by other flags.  
        /// </summary>
        IsWaterSurface                              = 1 << 3,
        HasHorizontalControl                        = 1 << 4,
        CanTwirlJump                                = 1 << 5,
        IsTwirlJumpState                            = 1 << 6,
        IsImmuneToKnockback                         = 1 << 7,

        /// <summary>
        /// Used in floating and water checks
        /// </summary>
        IsNonFloating                               = 1 << 12,
        /// <summary>
        /// Do not treat specially for apis like floating
        /// </summary>
        IsUnderwaterSwimming                        = 1 << 13,
		/// <summary>
		/// State flag indicating the Player is in a hit state.
		/// </summary>
		IsHitState                                  = 1 << 14,
		/// <summary>
		/// State flag indicating the Player is in a state of not caring (for now, tornado state)
		/// </summary>
        IsScrewThis                                 = 1 << 15,
        /// <summary>
        /// State flag indicating Player is dead.  
        /// </summary>
        IsDead                                      = 1 << 16,
        Is2DState                                   = 1 << 17,

        Is2DNetting                                 = 1 << 18,

        /// <summary>
        /// Pickup only variant
        /// </summary>
        IsXDPickupState                             = 1 << 19,
        /// <summary>
        /// Is 3D push pull state
        /// </summary>
        Is3DPushPullState                           = 1 << 20,
        /// <summary>
        /// Used to distinct swinging rope specific states from other state branches
        /// </summary>
        Is2DSwingingRopeState                       = 1 << 21,
        /// <summary>
        /// Is in a zipwire state
        /// </summary>
        Is2DZipwire                                 = 1 << 22,
        /// <summary>
        /// 2D Zipwire state knockback... (shoudln't get caught in fall types)
        /// </summary>
        Is2DZipwireKnockback                        = 1 << 23,
        Is2DSlipSlope                               = 1 << 24,
        IsGrappleCannon                             = 1 << 25,
        /// <summary>
        /// Is state in 2D vertical wind state
        /// </summary>
        Is2DVerticalWind                            = 1 << 26,

        /// <summary>
        /// Check during 2D air state to determine default behavior pre motion stick input
        /// Useful for all Motion/Idle branches
        /// </summary>
        Is2DAirStatePreMotion                       = 1 << 27,

        /// <summary>
        /// Does not reset jump flag data on state enter
        /// Needed for ZwAirGrinder
        /// </summary>
        RetainJumpOnStateEnter                      = 1 << 28,
        /// <summary>
        /// Keep rolling in the air.
        /// </summary>
        MaintainRollingInAir                        = 1 << 29,
        /// <summary>
        /// Interaction toggled active.
        /// </summary>
        CanBeInteractedWith                         = 1 << 30,

        /// <summary>
        /// Aliases share the bit of their original, so setting or testing either is the same.
        /// </summary>
        IsSwimUnderwaterState                       = IsUnderwaterSwimming,
        IsScrewThisState                            = IsScrewThis,
        IsDeadState                                 = IsDead,
        IsNettingState                              = Is2DNetting,
        IsSwingingRopeState                         = Is2DSwingingRopeState,
        IsZipwireState                              = Is2DZipwire,
        IsZipwireKnockbackState                     = Is2DZipwireKnockback,
        IsSlipSlopeState                            = Is2DSlipSlope,
        IsGrappleCannonState                        = IsGrappleCannon
    }

    /// <summary>
    /// Flags that are used to query context at the moment.
    /// </summary>
    [NonSerialized]
    private ulong flagMask;

    /// <summary>
    /// flagMask is not serialized, so it is empty until SetMaskFull runs.
    /// </summary>
    public StateFlagMask()
    {
    }

    public void SetMaskFull(Flags maskFlag)
    {
        // Replaces the whole mask. Stored as ulong, but every read casts back to Flags, an int.
        flagMask = (ulong)maskFlag;
    }

    public bool IsMaskFlagAllSet(Flags maskFlag)
    {
        // Every bit of maskFlag must be set. Example: mask Is2DState|IsDead tested with Is2DState
        // is true, tested with Is2DState|IsHitState is false.
        return (maskFlag & (Flags)flagMask) == maskFlag;
    }

    public bool IsMaskFlagMatch(Flags maskFlag, Flags matchFlag)
    {
        // Compares only the bits in maskFlag. Example: maskFlag Is2DState|IsDead with matchFlag
        // Is2DState is true for 2D and not dead. A matchFlag bit outside maskFlag never matches.
        return ((Flags)flagMask & maskFlag) == matchFlag;
    }

    public bool IsMaskFlagAnySet(Flags maskFlag)
    {
        // True if any bit overlaps.
        return (maskFlag & (Flags)flagMask) != 0;
    }
}
