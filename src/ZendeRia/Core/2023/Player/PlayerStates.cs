/*
 * Registers the player's state objects with the CharStates base, one AddNext call per state field.
 * Each call gives a state a running index, a default animator item, a set of StateFlagMask flags
 * and a reentry setting. MyStart fetches the PlayerLogic from the player object, starts the shared
 * Common helpers with it, then registers every state. MyStartSharedRuntimeEditor does the
 * registration on its own. Indices follow the order of the AddNext calls, not the field order, so
 * moving or inserting a call shifts every later index. DoReset and OnDestroy pass through to both
 * the base class and Common.
 */
using UnityEngine;

[System.Serializable]
public class PlayerStates : CharStates
{
    /// <summary>
    /// Helper objects shared across groups of states. MyStart starts them before any state is
    /// registered, and DoReset and OnDestroy forward to them.
    /// </summary>
    [SerializeField]
    public PlayerStatesCommon Common;
    /// <summary>
    /// StateNone and State2DNone share a type. They are told apart only by the flags given at
    /// registration: Default for this one, Is2DState for State2DNone.
    /// </summary>
    public PlayerStateNone StateNone;
    public PlayerStateNone State2DNone;
    public PlayerStatePlayAnim StatePlayAnim;
    public PlayerState2DPlayAnim State2DPlayAnim;
    public PlayerState2DIdle State2DIdle;
    public PlayerState2DMotion State2DMotion;
    public PlayerState2DMotionSkidTurn State2DMotionSkidTurn;
    public PlayerState2DJump State2DJump;
    public PlayerState2DFall State2DFall;
    public PlayerState2DFlapFall State2DFlapFall;
    public PlayerState2DGroundPound State2DGroundPound;
    public PlayerState2DGroundPoundRebound State2DGroundPoundRebound;
    public PlayerState2DBasicAttack State2DBasicAttack;
    public PlayerState2DKnockback State2DKnockback;
    public PlayerState2DJumpBounceOff State2DJumpBounceOff;
    public PlayerState2DCrouch State2DCrouch;
    public PlayerState2DNettingMotion State2DNettingMotion;
    public PlayerState2DWallStuck State2DWallStuck;
    public PlayerState2DGrappleCannonStationary State2DGrappleCannonStationary;
    public PlayerState2DGrappleCannonMotion State2DGrappleCannonMotion;
    public PlayerState2DGrappleCannonFall State2DGrappleCannonFall;
    public PlayerState2DSwingingRopeMotion State2DSwingingRopeMotion;
    public PlayerState2DZipwireGrind State2DZipwireGrind;
    public PlayerState2DZipwireHang State2DZipwireHang;
    public PlayerState2DZipwireGrindKnockback State2DZipwireGrindKnockback;
    public PlayerState2DZipwireHangKnockback State2DZipwireHangKnockback;
    public PlayerState2DRollAttack State2DRollAttack;
    public PlayerState2DRollRebound State2DRollRebound;
    public PlayerState2DDead State2DDead;
    public PlayerState2DSwimUnderwaterDie State2DSwimUnderwaterDie;
    public PlayerState2DDiveIntoWater State2DDiveIntoWater;
    public PlayerState2DSwimUnderwaterV2Motion State2DSwimUnderwaterV2Motion;
    public PlayerState2DSwimUnderwaterScrewThis State2DSwimUnderwaterScrewThis;
    public PlayerState2DSlipSlope State2DSlipSlope;
    public PlayerState2DFreefall State2DFreefall;
    public PlayerState2DWallLean State2DWallLean;
    public PlayerState2DTwirlJump State2DTwirlJump;
    public PlayerState2DSwimShallowWater State2DSwimShallowWater;
    public PlayerState2DSuperSonar State2DSuperSonar;
    /// <summary>
    /// Declared before State2DJumpSticky but registered after it, so State2DJumpSticky gets index
    /// 39 and this one 40.
    /// </summary>
    public PlayerState2DLandSticky State2DLandSticky;
    public PlayerState2DJumpSticky State2DJumpSticky;
    public PlayerState2DMotionSticky State2DMotionSticky;
    public PlayerState2DCrouchSticky State2DCrouchSticky;
    public PlayerState2DBasicAttackSticky State2DBasicAttackSticky;
    public PlayerState2DScrewThisInteraction State2DScrewThisInteraction;
    public PlayerState2DBeeRescue State2DBeeRescue;
    // 3D States
    public PlayerState3DIdle State3DIdle;
    public PlayerState3DMotion State3DMotion;
    public PlayerState3DMotionSkidTurn State3DMotionSkidTurn;
    public PlayerState3DJump State3DJump;
    public PlayerState3DJumpBounceOff State3DJumpBounceOff;
    public PlayerState3DFall State3DFall;
    public PlayerState3DSteepSlope State3DSteepSlope;
    public PlayerState3DGroundPound State3DGroundPound;
    public PlayerState3DFallStun State3DFallStun;
    public PlayerState3DBasicAttack State3DBasicAttack;
    public PlayerState3DRollAttack State3DRollAttack;
    public PlayerState3DRollRebound State3DRollRebound;
    public PlayerState3DPushPullIdle State3DPushPullIdle;
    public PlayerState3DPushPullMotion State3DPushPullMotion;
    public PlayerState3DSwimSurfaceIdle State3DSwimSurfaceIdle;
    public PlayerState3DSwimSurfaceMotion State3DSwimSurfaceMotion;
    public PlayerState3DSwimSurfaceBoost State3DSwimSurfaceBoost;
    public PlayerState3DXZAlignedAutoSlide State3DXZAlignedAutoSlide;
    public PlayerState3DXZAlignedAutoSlideIdle State3DXZAlignedAutoSlideIdle;
    public PlayerState3DInWindTunnel State3DInWindTunnel;
    public PlayerState3DKnockback State3DKnockback;
    public PlayerState3DJumpIntoLevel State3DJumpIntoLevel;
    public PlayerState3DExitLevelSuccess State3DExitLevelSuccess;
    public PlayerState3DExitLevelFail State3DExitLevelFail;

    /// <summary>
    /// Next index to hand out. AddNext post-increments it, so StateNone, registered first, gets 0,
    /// and the 70 registrations in MyStartSharedRuntimeEditor take 0 through 69. Nothing in this
    /// class sets it back to zero.
    /// </summary>
    private int stateIndex;

    /// <summary>
    /// The base reset runs first, then the shared helpers in Common.
    /// </summary>
    public override void DoReset()
    {
        base.DoReset();
        Common.DoReset();
    }

    /// <summary>
    /// Common is started first, so the shared helpers already hold the PlayerLogic when each
    /// state's MyStart runs inside AddNext. GetComponent yields null if the object has no
    /// PlayerLogic component, and that null is what Common receives.
    /// </summary>
    public void MyStart(GameObject playerObject)
    {
        var todo_logic = playerObject.GetComponent<PlayerLogic>();
        Common.MyStart(todo_logic);
        MyStartSharedRuntimeEditor(playerObject);
    }

    /// <summary>
    /// Teardown runs in the opposite order to DoReset: Common first, then the base.
    /// </summary>
    public override void OnDestroy()
    {
        Common.OnDestroy();
        base.OnDestroy();
    }


    /// <summary>
    /// Calls AddStart, then registers every state field in a fixed sequence, 2D states first and
    /// then 3D. Each call's position fixes the state's index; for example, State2DJumpSticky is the
    /// 40th call and gets 39. Calling this without MyStart skips Common.MyStart, so the shared
    /// helpers are left unstarted.
    /// </summary>
    public void MyStartSharedRuntimeEditor(GameObject playerObject)
    {
        AddStart();
        // The first registration, at index 0. Its only flag is Default, unlike State2DNone below,
        // which is marked Is2DState.
        AddNext(playerObject, "StateNone", StateNone, PlayerAnimationHash.AnimatorState2DIdleDefault, StateFlagMask.Flags.Default);
        AddNext(playerObject, "State2DNone", State2DNone, PlayerAnimationHash.AnimatorState2DIdleDefault, StateFlagMask.Flags.Is2DState);
        // A null animation item leaves this state's DefaultAnimatorState without a default
        // animation. The same holds for State2DPlayAnim, State2DFall, the four zipwire entries,
        // State2DSwimUnderwaterScrewThis and State2DSlipSlope below, which also pass null.
        AddNext(playerObject, "StatePlayAnim", StatePlayAnim, null, StateFlagMask.Flags.Default);
        AddNext(playerObject, "State2DPlayAnim", State2DPlayAnim, null, StateFlagMask.Flags.Is2DState);
        AddNext(playerObject, "State2DIdle", State2DIdle, PlayerAnimationHash.AnimatorState2DIdleDefault, StateFlagMask.Flags.Is2DState | StateFlagMask.Flags.CanBeInteractedWith | StateFlagMask.Flags.IsIdleState);
        AddNext(playerObject, "State2DMotion", State2DMotion, PlayerAnimationHash.AnimatorState2DMotionDefaultBT, StateFlagMask.Flags.Is2DState | StateFlagMask.Flags.CanBeInteractedWith);
        AddNext(playerObject, "State2DMotionSkidTurn", State2DMotionSkidTurn, PlayerAnimationHash.AnimatorState2DMotionSkidLoop, StateFlagMask.Flags.Is2DState);
        // Flags are ORed into one Flags value and passed whole to SetMaskFull. This jump state
        // combines EnterIdleWithCurrentAnimation, HasHorizontalControl and CanTwirlJump.
        AddNext(playerObject, "State2DJump", State2DJump, PlayerAnimationHash.AnimatorState2DJumpDefault, StateFlagMask.Flags.Is2DState | StateFlagMask.Flags.EnterIdleWithCurrentAnimation | StateFlagMask.Flags.HasHorizontalControl | StateFlagMask.Flags.CanTwirlJump);
        AddNext(playerObject, "State2DFall", State2DFall, null, StateFlagMask.Flags.Is2DState | StateFlagMask.Flags.EnterIdleWithCurrentAnimation | StateFlagMask.Flags.HasHorizontalControl);
        AddNext(playerObject, "State2DFlapFall", State2DFlapFall, PlayerAnimationHash.AnimatorState2DFall, StateFlagMask.Flags.Is2DState | StateFlagMask.Flags.HasHorizontalControl);
        AddNext(playerObject, "State2DGroundPound", State2DGroundPound, PlayerAnimationHash.AnimatorState2DGroundPoundInto, StateFlagMask.Flags.Is2DState);
        AddNext(playerObject, "State2DGroundPoundRebound", State2DGroundPoundRebound, PlayerAnimationHash.AnimatorState2DGroundPoundRebound, StateFlagMask.Flags.Is2DState | StateFlagMask.Flags.EnterIdleWithCurrentAnimation);
        AddNext(playerObject, "State2DBasicAttack", State2DBasicAttack, PlayerAnimationHash.AnimatorState2DBasicAttack, StateFlagMask.Flags.Is2DState);
        AddNext(playerObject, "State2DKnockback", State2DKnockback, PlayerAnimationHash.AnimatorState2DKnockback, StateFlagMask.Flags.Is2DState);
        AddNext(playerObject, "State2DJumpBounceOff", State2DJumpBounceOff, PlayerAnimationHash.AnimatorState2DJumpBounceOff, StateFlagMask.Flags.Is2DState | StateFlagMask.Flags.HasHorizontalControl | StateFlagMask.Flags.CanTwirlJump);
        AddNext(playerObject, "State2DCrouch", State2DCrouch, PlayerAnimationHash.AnimatorState2DCrouch, StateFlagMask.Flags.Is2DState | StateFlagMask.Flags.EnterIdleWithCurrentAnimation);
        AddNext(playerObject, "State2DNettingMotion", State2DNettingMotion, PlayerAnimationHash.AnimatorState2DNettingMotion, StateFlagMask.Flags.Is2DState | StateFlagMask.Flags.IsNettingState);
        // Registered under the name State2DStuck, which differs from the field name
        // State2DWallStuck. It gets index 17.
        AddNext(playerObject, "State2DStuck", State2DWallStuck, PlayerAnimationHash.AnimatorState2DStickyWall, StateFlagMask.Flags.Is2DState);
        AddNext(playerObject, "State2DGrappleCannonStationary", State2DGrappleCannonStationary, PlayerAnimationHash.AnimatorState2DGrappleCannonStationary, StateFlagMask.Flags.Is2DState | StateFlagMask.Flags.IsGrappleCannonState);
        AddNext(playerObject, "State2DGrappleCannonMotion", State2DGrappleCannonMotion, PlayerAnimationHash.AnimatorState2DGrappleCannonFire, StateFlagMask.Flags.Is2DState | StateFlagMask.Flags.IsGrappleCannonState);
        AddNext(playerObject, "State2DGrappleCannonFall", State2DGrappleCannonFall, PlayerAnimationHash.AnimatorState2DGrappleCannonSpin, StateFlagMask.Flags.Is2DState | StateFlagMask.Flags.IsGrappleCannonState | StateFlagMask.Flags.HasHorizontalControl);
        AddNext(playerObject, "State2DSwingingRopeMotion", State2DSwingingRopeMotion, PlayerAnimationHash.AnimatorState2DSwingingRopeInto, StateFlagMask.Flags.Is2DState | StateFlagMask.Flags.IsSwingingRopeState);
        AddNext(playerObject, "State2DZipwireGrind", State2DZipwireGrind, null, StateFlagMask.Flags.Is2DState | StateFlagMask.Flags.IsZipwireState);
        AddNext(playerObject, "State2DZipwireHang", State2DZipwireHang, null, StateFlagMask.Flags.Is2DState | StateFlagMask.Flags.IsZipwireState);
        AddNext(playerObject, "State2DZipwireGrindKnockback", State2DZipwireGrindKnockback, null, StateFlagMask.Flags.Is2DState | StateFlagMask.Flags.IsZipwireState | StateFlagMask.Flags.IsZipwireKnockbackState);
        AddNext(playerObject, "State2DZipwireHangKnockback", State2DZipwireHangKnockback, null, StateFlagMask.Flags.Is2DState | StateFlagMask.Flags.IsZipwireState | StateFlagMask.Flags.IsZipwireKnockbackState);
        AddNext(playerObject, "State2DRollAttack", State2DRollAttack, PlayerAnimationHash.AnimatorState2DRollAttack, StateFlagMask.Flags.Is2DState | StateFlagMask.Flags.CanTwirlJump);
        AddNext(playerObject, "State2DRollRebound", State2DRollRebound, PlayerAnimationHash.AnimatorState2DRollRebound, StateFlagMask.Flags.Is2DState);
        AddNext(playerObject, "State2DDead", State2DDead, PlayerAnimationHash.AnimatorState2DDead, StateFlagMask.Flags.Is2DState | StateFlagMask.Flags.IsDeadState);
        // Carries both IsDeadState and IsSwimUnderwaterState, so a check on either flag matches
        // this state.
        AddNext(playerObject, "State2DSwimUnderwaterDie", State2DSwimUnderwaterDie, PlayerAnimationHash.AnimatorState2DSwimUnderwaterDie, StateFlagMask.Flags.Is2DState | StateFlagMask.Flags.IsDeadState | StateFlagMask.Flags.IsSwimUnderwaterState);
        AddNext(playerObject, "State2DDiveIntoWater", State2DDiveIntoWater, PlayerAnimationHash.AnimatorState2DDiveIntoWater, StateFlagMask.Flags.Is2DState);
        AddNext(playerObject, "State2DSwimUnderwaterV2Motion", State2DSwimUnderwaterV2Motion, PlayerAnimationHash.AnimatorState2DSwimUnderwaterMotion, StateFlagMask.Flags.Is2DState | StateFlagMask.Flags.CanBeInteractedWith | StateFlagMask.Flags.IsSwimUnderwaterState);
        AddNext(playerObject, "State2DSwimUnderwaterScrewThis", State2DSwimUnderwaterScrewThis, null, StateFlagMask.Flags.Is2DState | StateFlagMask.Flags.CanBeInteractedWith | StateFlagMask.Flags.IsSwimUnderwaterState | StateFlagMask.Flags.IsScrewThisState);
        // The only registration that passes allowReentry as false; every other call keeps the
        // default of true.
        AddNext(playerObject, "State2DSlipSlope", State2DSlipSlope, null, StateFlagMask.Flags.Is2DState | StateFlagMask.Flags.IsSlipSlopeState, false);
        AddNext(playerObject, "State2DFreefall", State2DFreefall, PlayerAnimationHash.AnimatorState2DFreefall, StateFlagMask.Flags.Is2DState | StateFlagMask.Flags.IsImmuneToKnockback | StateFlagMask.Flags.HasHorizontalControl);
        AddNext(playerObject, "State2DWallLean", State2DWallLean, PlayerAnimationHash.AnimatorState2DWallLean, StateFlagMask.Flags.Is2DState);
        AddNext(playerObject, "State2DTwirlJump", State2DTwirlJump, PlayerAnimationHash.AnimatorState2DTwirlJump, StateFlagMask.Flags.Is2DState | StateFlagMask.Flags.IsTwirlJumpState);
        AddNext(playerObject, "State2DSwimShallowWater", State2DSwimShallowWater, PlayerAnimationHash.AnimatorState2DSwimShallowWater, StateFlagMask.Flags.Is2DState);
        AddNext(playerObject, "State2DSuperSonar", State2DSuperSonar, PlayerAnimationHash.AnimatorState2DSuperSonar, StateFlagMask.Flags.Is2DState);
        AddNext(playerObject, "State2DJumpSticky", State2DJumpSticky, PlayerAnimationHash.AnimatorState2DJumpStuck, StateFlagMask.Flags.Is2DState);
        AddNext(playerObject, "State2DLandSticky", State2DLandSticky, PlayerAnimationHash.AnimatorState2DJumpLand, StateFlagMask.Flags.Is2DState);
        AddNext(playerObject, "State2DMotionSticky", State2DMotionSticky, PlayerAnimationHash.AnimatorState2DMotionSticky, StateFlagMask.Flags.Is2DState | StateFlagMask.Flags.CanBeInteractedWith);
        AddNext(playerObject, "State2DCrouchSticky", State2DCrouchSticky, PlayerAnimationHash.AnimatorState2DCrouch, StateFlagMask.Flags.Is2DState);
        AddNext(playerObject, "State2DBasicAttackSticky", State2DBasicAttackSticky, PlayerAnimationHash.AnimatorState2DBasicAttack, StateFlagMask.Flags.Is2DState);
        AddNext(playerObject, "State2DScrewThisInteraction", State2DScrewThisInteraction, PlayerAnimationHash.AnimatorState2DScrewThisInteraction, StateFlagMask.Flags.Is2DState | StateFlagMask.Flags.CanBeInteractedWith | StateFlagMask.Flags.IsScrewThisState);
        AddNext(playerObject, "State2DBeeRescue", State2DBeeRescue, PlayerAnimationHash.AnimatorState2DFall, StateFlagMask.Flags.Is2DState);
        //*  3D  *//
        AddNext(playerObject, "State3DIdle", State3DIdle, PlayerAnimationHash.AnimatorState3DIdleDefault, StateFlagMask.Flags.CanBeInteractedWith | StateFlagMask.Flags.IsIdleState);
        // 3D entries carry no Is2DState flag. State3DIdle above took index 46, so this one gets
        // 47.
        AddNext(playerObject, "State3DMotion", State3DMotion, PlayerAnimationHash.AnimatorState3DMotionDefaultBT, StateFlagMask.Flags.CanBeInteractedWith);
        AddNext(playerObject, "State3DMotionSkidTurn", State3DMotionSkidTurn, PlayerAnimationHash.AnimatorState3DMotionSkidLoop, StateFlagMask.Flags.Default);
        AddNext(playerObject, "State3DJump", State3DJump, PlayerAnimationHash.AnimatorState3DJump, StateFlagMask.Flags.EnterIdleWithCurrentAnimation);
        AddNext(playerObject, "State3DJumpBounceOff", State3DJumpBounceOff, PlayerAnimationHash.AnimatorState3DJumpBounceOff, StateFlagMask.Flags.Default);
        AddNext(playerObject, "State3DFall", State3DFall, PlayerAnimationHash.AnimatorState3DFall, StateFlagMask.Flags.EnterIdleWithCurrentAnimation);
        AddNext(playerObject, "State3DSteepSlope", State3DSteepSlope, PlayerAnimationHash.AnimatorState3DFall, StateFlagMask.Flags.Default);
        AddNext(playerObject, "State3DGroundPound", State3DGroundPound, PlayerAnimationHash.AnimatorState3DGroundPoundInto, StateFlagMask.Flags.Default);
        AddNext(playerObject, "State3DFallStun", State3DFallStun, PlayerAnimationHash.AnimatorState3DFallStun, StateFlagMask.Flags.Default);
        AddNext(playerObject, "State3DBasicAttack", State3DBasicAttack, PlayerAnimationHash.AnimatorState3DBasicAttack, StateFlagMask.Flags.Default);
        // Registered between State3DBasicAttack and State3DRollAttack, unlike the field order. So
        // State3DPushPullIdle is 56, State3DPushPullMotion 57 and State3DRollAttack 58.
        AddNext(playerObject, "State3DPushPullIdle", State3DPushPullIdle, PlayerAnimationHash.AnimatorState3DPushPullBT, StateFlagMask.Flags.Is3DPushPullState);
        AddNext(playerObject, "State3DPushPullMotion", State3DPushPullMotion, PlayerAnimationHash.AnimatorState3DPushPullBT, StateFlagMask.Flags.Is3DPushPullState);
        AddNext(playerObject, "State3DRollAttack", State3DRollAttack, PlayerAnimationHash.AnimatorState3DRollAttack, StateFlagMask.Flags.Default);
        AddNext(playerObject, "State3DRollRebound", State3DRollRebound, PlayerAnimationHash.AnimatorState3DRollRebound, StateFlagMask.Flags.Default);
        AddNext(playerObject, "State3DSwimSurfaceIdle", State3DSwimSurfaceIdle, PlayerAnimationHash.AnimatorState3DSwimSurfaceIdle, StateFlagMask.Flags.IsWaterSurface);
        AddNext(playerObject, "State3DSwimSurfaceMotion", State3DSwimSurfaceMotion, PlayerAnimationHash.AnimatorState3DSwimSurfaceMotion, StateFlagMask.Flags.IsWaterSurface);
        AddNext(playerObject, "State3DSwimSurfaceBoost", State3DSwimSurfaceBoost, PlayerAnimationHash.AnimatorState3DSwimSurfaceBoost, StateFlagMask.Flags.IsWaterSurface);
        // Both auto-slide states use ice animations and have CanBeInteractedWith as their only
        // flag.
        AddNext(playerObject, "State3DXZAlignedAutoSlide", State3DXZAlignedAutoSlide, PlayerAnimationHash.AnimatorState3DIceIdleFirstTimeOnIce, StateFlagMask.Flags.CanBeInteractedWith);
        AddNext(playerObject, "State3DXZAlignedAutoSlideIdle", State3DXZAlignedAutoSlideIdle, PlayerAnimationHash.AnimatorState3DIceIdleFromIceJump, StateFlagMask.Flags.CanBeInteractedWith);
        AddNext(playerObject, "State3DInWindTunnel", State3DInWindTunnel, PlayerAnimationHash.AnimatorState3DInWindTunnel, StateFlagMask.Flags.Default);
        AddNext(playerObject, "State3DKnockback", State3DKnockback, PlayerAnimationHash.AnimatorState3DKnockback, StateFlagMask.Flags.Default);
        AddNext(playerObject, "State3DJumpIntoLevel", State3DJumpIntoLevel, PlayerAnimationHash.AnimatorState3DJumpIntoInk, StateFlagMask.Flags.Default);
        AddNext(playerObject, "State3DExitLevelSuccess", State3DExitLevelSuccess, PlayerAnimationHash.AnimatorState3DJump, StateFlagMask.Flags.Default);
        // The last registration, at index 69.
        AddNext(playerObject, "State3DExitLevelFail", State3DExitLevelFail, PlayerAnimationHash.AnimatorState3DKnockback, StateFlagMask.Flags.Default);
    }

    /// <summary>
    /// Registers the state with the base under the given name and the next index, then runs the
    /// state's MyStart and StateStart. Only after that does it set the default animation item,
    /// flags and reentry setting. Being virtual, it lets a subclass change how each state is set
    /// up.
    /// </summary>
    public virtual void AddNext(GameObject playerObject, string name, PlayerState state, PlayerAnimationHashItem playerAnimationHashItem, StateFlagMask.Flags stateFlag, bool allowReentry = true)
    {
        AddNext(name, state, stateIndex++);
        state.MyStart(playerObject);
        state.StateStart();

        // These are set after StateStart, so they overwrite anything StateStart put in the
        // animation item or the flags.
        state.DefaultAnimatorState.AnimationHashItem = playerAnimationHashItem;
        state.StateFlags.SetMaskFull(stateFlag);

        state.AllowReentry = allowReentry;
    }

    public void AddNext(GameObject playerObject, string name, PlayerState state, StateFlagMask.Flags stateFlag, bool allowReentry = true)
    {
        // Overload without an animation item. It forwards null, so the state gets no default
        // animation.
        AddNext(playerObject, name, state, null, stateFlag, allowReentry);
    }
}

/// <summary>
/// Need this to hold a reference to a player state.
/// </summary>
[System.Serializable]
public class PlayerStateSerializedReference
{
    /// <summary>
    /// The three fields are plain serialized data; nothing in this class computes them or checks
    /// them against each other.
    /// </summary>
    public int PlayerStateHash;//Hash of the player state.  Better than using strings.
    public string PlayerStateName;//Can be used for debugging
    public int PlayerStateIndex;//equal to the PlayerStates.StateIndex in PlayerStates.cs
}
