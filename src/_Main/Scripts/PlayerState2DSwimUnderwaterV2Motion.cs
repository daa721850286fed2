/*
 * Runs the player's 2D underwater swimming. Each frame, StateUpdate turns stick input into a
 * target model-root pitch, picks a sub-state (default motion, idle, 180 reverse turn, upright roll
 * or forward boost), and decides whether to leave for jump, idle or another state.
 * StateFixedUpdate then turns the facing, the stick extent and any boost thrust into a velocity
 * change, capped in magnitude with Z removed. Sub-state changes go through SetSubState, which runs
 * the old sub-state's exit work before the new one's entry work and writes the matching animator
 * value. A 20-entry ring of pitch deltas feeds the turn-circle slowdown and the upright check.
 * StateEnter must run first, because it fetches the animator and event handler and subscribes the
 * two event handlers that StateExit removes.
 */
using System;
using UnityEngine;
using Rewired;

[Serializable]
public class PlayerState2DSwimUnderwaterV2Motion : PlayerState
{
    /// <summary>
    /// Integer values that SetSubState writes to the animator's swim-underwater sub-state
    /// parameter, so changing a value changes which animator transition it selects; None (0) is
    /// written when the whole state is left.
    /// </summary>
    private class AnimationSubStates
    {
        public const int None = 0;
        public const int Goto2DSwimUnderwaterMotion = 1;
        public const int Goto2DSwimUnderwaterTurn180 = 2;
        public const int Goto2DSwimUnderwaterGoUpright = 3;
        public const int Goto2DSwimUnderwaterBoost = 4;
        public const int Goto2DSwimUnderwaterIdle = 5;
    }

    private const AttackTypes AttackType = AttackTypes.SwimBoost;


    /// <summary>
    /// Switches both motion paths. When true, motion follows the live forward vector except during
    /// the reverse turn, the speed percent is forced to 1 (or 0 while reverse turning) instead of
    /// the turn-circle map, and finishing a reverse turn zeroes velocity.
    /// </summary>
    [Header("--- NEW MOTION SWITCH ---")]
    public bool IsNewMotionSystemEnabled = false;


    /// <summary>
    /// With this ability, a boost activates and later deactivates the ability and raises the
    /// boost-attack animator flag; without it, a plain SwimBoost attack is started and stopped
    /// instead.
    /// </summary>
    [Space(20)]
    [Header("Underwater Swimming")]
    public PlayerAbilityID SwimBoostUpgradeAbilityID;

    /// <summary>
    /// Stick extent 0..1 maps to BlendMin..BlendMax; with the stick released, velocity magnitude
    /// SpeedMin..SpeedMax maps onto the same blend range.
    /// </summary>
    [Header("Swim Animation - Speed & Blending")]
    public AnimatorSpeedToBlendSettings SpeedToBlend;

    /// <summary>
    /// Moves last frame's blend speed toward the new target with a fixed factor of 1.0 rather than
    /// a frame time, so its rate is per update, not per second.
    /// </summary>
    [Header("Swim Animation - Blend Lerp")]
    public MoveLerp AnimationSwimSpeedLerp = null;

    [Header("Swim speed")]
    public DevBool IsLoggingPercentSpeedCalculation;
    /// <summary>
    /// Only MaxSpeed is read here, as the top of the stick-to-push map: full stick adds MaxSpeed ×
    /// deltaTime along forward each fixed step, before thrust is added and the cap is applied.
    /// </summary>
    [Tooltip("This controls the overall swim speed; it's actually the amount the player is 'boosted' in the direction they are facing (so it isn't the actual swim speed but it indirectly controls it). *** This is the value you want to change to make the player swim faster or slower ***")]
    public SpeedSet SwimSpeedFastest;

    /// <summary>
    /// The bottom of that map. Any stick magnitude above zero pushes at least this × deltaTime,
    /// while exactly zero pushes nothing apart from boost thrust.
    /// </summary>
    [Tooltip("Even a tiny movement of the stick won't move the player less than this speed.")]
    public float SwimSpeedSlowest = 5.0f;

    /// <summary>
    /// The cap is applied to the magnitude of the whole proposed velocity vector, not to one axis.
    /// A proposed speed of 60 is scaled back to 55 along the same direction.
    /// </summary>
    [Space(15)]
    [Tooltip("This limits the absolute maximum possible speed through water")]
    public float SwimSpeedMaxLimit = 55.0f; // This is the maximum speed solely in the direction of the Player's facing (i.e. x or z velocity etc) through water.

    /// <summary>
    /// Used only by the old motion path. The turn-circle slowdown applies only when the lowest
    /// history entry is under 50 and the average is under 90; otherwise the speed percent is 1.
    /// </summary>
    [Space(15)]
    [Tooltip("If the average speed of our history (of recent pitch deltas) is more than this then we're probably rotating on the spot (in which case don't limit the speed %)")]
    public float AverageAbsPitchDeltaHistoryMaxThreshold = 90.0f;

    [Tooltip("If the lowest delta in our history (of recent pitch deltas) is more than this then we are probably rotating on the spot (in which case don't limit the speed %).")]
    public float LowestAbsPitchDeltaHistoryMaxThreshold = 50.0f;

    [Space(15)]
    [Header("Boost - Fast movement underwater")]
    public DevBool IsLoggingBoostTurnBack;

    [Space(10)]
    [Tooltip("The initial 'wind up' delay before boosting begins.")]
    public float BoostPreAttackStartDuration = 0.35f;
    [Tooltip("The delay before thrusting.")]
    public float BoostPreThrustDuration = 0.36f;

    [Header("Boost - Thrust Dev")]
    public DevBool IsScreenPrintingBoostThrustUpdate;
#pragma warning disable 0414
    /// <summary>
    /// Seconds since thrust began. BoostThrustUpdate advances it only while the latest curve value
    /// is non-zero.
    /// </summary>
    float mBoostThrustCountup;
    /// <summary>
    /// Latest BoostThrustCurve value, added to the per-second push in every motion step. Zero means
    /// no thrust, which also stops BoostThrustUpdate from advancing.
    /// </summary>
    float mBoostThrustMostRecentThrust;
#pragma warning restore 0414

    [Header("Boost - Thrust Duration VS Speed Boost Curve")]
    public AnimationCurve BoostThrustCurve;
    [Header("Boost - Thrust Duration VS Angular Speed Clamp Curve")]
    [Tooltip("The angular speed clamp is X = Boost duration vs. Y = Max value to allow turn degrees per 'notional' 60hz frame.")]
    public AnimationCurve BoostDurationVsAngularSpeedClampCurve;

    [Space(15)]
    [Header("Boost - Turning back")]
    [Tooltip("Turn back check: Need to have rotated the stick more than this amount to trigger the turn back.")]
    public float BoostTurnBackCheckDeltaAngleHighThreshold = 120.0f;
    [Space(10)]
    [Tooltip("Whilst you are holding backwards we downscale the velocity by this amount per second.")]
    public float BoostTurnBackVelocityDownscale = 32.0f;
    [Tooltip("Whilst holding backwards we set the forward speed to this.")]
    public float BoostTurnBackPercentSpeed = 0.05f;
    [Tooltip("After this time since the boosting begins, the player is allowed to enter a 180 degree turn.")]
    public float BoostTurnBackPreCheckDuration = 0.64f;
    /// <summary>
    /// Latched in StateUpdate while boosting. While set, fixed update bleeds velocity and
    /// BoostThrustUpdate pins the angular clamp at 0.
    /// </summary>
    bool mIsBoostTurnBackTriggered;

    [Header("Boosting/Jumping from water")]
    [Tooltip("Boost from water check - The player needs to be approaching the surface at an angle less than this value (context: 90 would be facing horizontal) for jump from water to be allowed")]
    public float AutoSurfaceJumpApproachAngleThreshold = 60.0f;
    [Tooltip("Bounce the player back from the surface by this small Y velocity")]
    public float HitSurfaceReboundVelocityY = -0.3f;
    [Tooltip("External forces can push the player out of the water if the combined velocity of the external Y force and the player's velocity is greater than this.")]
    public float CombinedExternalandCacheVelocityEscapeFromSurfaceLimit = 15.0f;
    [Tooltip("Cannot enter jump state until this amount of time has passed being underwater")]
    public float NoJumpGraceDuration = 0.25f;
    [Tooltip("Clamp X velocity when going to State2DJump.")]
    public float ExitToState2DJumpXVelocityClamp = 8.0f;
    [Tooltip("On jumping, we move the player to the water surface + this offset below (as the jump animation is offset up from the base position).")]
    public float ExitToState2DJumpWaterSurfaceYOffset = -0.5f;

    [Space(15)]
    [Header("Near Surface - Boosted Jump.")]
    [Tooltip("Apply a motion deadzone when near the surface. The deadzone area is between angles MinInput and MaxInput.")]
    public MoveMath.Map NearSurfaceDeadzoneMapStickAngleDegToSpeedPercent = new MoveMath.Map { MinInput = 20.0f, MaxInput = 30.0f, OutputForMinInput = 0.0f, OutputForMaxInput = 1.0f };
    [Tooltip("May only jump from water when the stick is +/- within this zone.")]
    public float NearSurfaceDeadzoneJumpFromWaterStickAngleDeg = 25.0f;

    [Space(15)]
    [Header("Near Surface - 'Flatten' player rotation near the surface.")]
    [Tooltip("The flattening of the rotation happens when the player is closer than this distance from the surface.")]
    public float FlattenRotationSurfaceDeltaMaxDistance = 2.4f;
    [Tooltip("The 'flattening' will only be done if the player is within this delta to 'upwards'.")]
    public float FlattenRotationPitchDeltaMax = 90.0f;

    [Tooltip("180 turn check #1 of 2: The player is now trying to turn a lot? i.e. the latest pitch delta is more than this much away from the direction faced. Note: When altering these consider how it will affect D-Pad movement and changes between (say) right and down (=90deg) or up-right and down (=135deg). Do not make this 90 or less as it will break the D-Pad movement.")]
    public float Turn180TriggerMinPitchDeltaAngleThisTime = 107.0f;
    [Tooltip("180 turn check #2 of 2: The player's last turn delta was not too big? i.e. the previous pitch delta was smaller than this")]
    public float Turn180TriggerMinPitchDeltaAngleLastTime = 90.0f;
    [Tooltip("The stick rotation speed over recent history must be less than this to allow the turn180 to take place.")]
    public float Turn180TriggerMaxRecentAngularSpeedPer60HzThreshold = 8f;

    [Space(15)]
    [Header("Rotating - Reverse direction of travel (Checks)")]
    public DevBool IsTurnNeededLoggingEnabled;
    [Space(15)]
    [Header("Rotating - Reverse direction - Check: Hist Tar VS Hist Cur")]
    public float Turn180TriggerMaxDeltaPitchHistoricalTargetVsHistoricalCurrent = 50.0f;
    public float Turn180TriggerDeltaPitchHistoricalTargetVsHistoricalCurrentHistoricalDuration = 1.0f / 30.0f;
    [Header("Rotating - Reverse direction - Check: New Tar VS Hist Cur")]
    public float Turn180TriggerMinDeltaPitchNewTargetVsHistoricalCurrentThreshold = 130.0f;
    public float Turn180TriggerDeltaPitchNewTargetVsHistoricalCurrentHistoricalDuration = 1.0f / 30.0f;
    [Header("Rotating - Reverse direction - Check: New Tar VS Hist Tar")]
    public float Turn180TriggerMinDeltaPitchNewTargetVsHistoricalTargetThreshold = 90.0f;
    public float Turn180TriggerDeltaPitchNewTargetVsHistoricalTargetRotateHistoricalDuration = 1.0f / 30.0f;

    [Header("Rotating - Reverse direction of travel (Operation)")]
    public RotationTransition RotateReverseDirection;

    [Space(15)]
    public float Turn180CompletedIgnoreRotationSpeedForBodyBendDuration = 0.3f;
    float mIgnoreRotationSpeedForBodyBendCountdown = 0;

    [Tooltip("After an upright turn or a direction turn we ignore further turns for a fraction of a second. This isn't a noticeable period but is here to avoid the 180 turn retriggering because the logic relies on historical data of rotations and that is unreliable after either 180 turn (FYI - the reason is because we don't properly account for the way the swim angle changes/flips depending on the direction of the player, this delay masks that issue)")]
    public float Turn180IgnoreTriggerDuration = 1.0f / 15.0f;
    /// <summary>
    /// Loaded when either rotation transition ends. isTurn180Needed returns false until it reaches
    /// zero.
    /// </summary>
    float mIgnoreTurn180Countdown = 0;

    [Space(20)]
    [Header("Rotating - GoUpright (Checks) - Conditions entering the auto roll")]
    public DevBool IsGoUprightCheckPrintingEnabled;
    [Tooltip("Test #1 - Amount allowed above horizontal - If the player is within this angle of being totally upside down they pass this test. So zero would mean fully upside down, 90 would mean facing up to the surface.")]
    public float CheckGoUprightUpsideDownPitchAboveHorizontalTolerance = 50; // Must be facing this many degrees from straight down (under the raft) in an upwards manner as if looking towards the water's surface.
    [Tooltip("Test #1 - Amount allowed below horizontal - If the player is within this angle of being totally upside down they pass this test. So zero would mean fully upside down, 90 would mean facing down away from the surface.")]
    public float CheckGoUprightUpsideDownPitchBelowHorizontalTolerance = 45; // Must be facing this many degrees from straight down (under the raft) in an downwards manner as if looking toward the sea bed.
    /// <summary>
    /// Compared with the average absolute pitch delta over the 20-entry history, not with a sum.
    /// </summary>
    [Space(5)]
    [Tooltip("Test #2 - If the player is not trying to change direction, this test passes.")]
    public float CheckGoUprightPlayerChangingPitchDelta = 18; // If all the recent pitch deltas total less than this, the user isn't trying to go left or right.
    [Space(5)]
    [Tooltip("Test #3 - Have the previous tests passed for this duration.")]
    public float CheckGoUprightUpsideDownDuration = 0.2f;
    /// <summary>
    /// Reset to the full duration whenever test 1 or test 2 fails, and counted down only while both
    /// pass, so both must hold without a break for 0.2 s.
    /// </summary>
    float mCheckGoUprightUpsideDownCountdown;

    /// <summary>
    /// Read from the current blend-speed parameter when the upright roll begins. At or above it the
    /// roll still runs, but the upright animation sub-state is not requested.
    /// </summary>
    [Tooltip("Either remain in swim animation or play a special turn animation - but only play the turn animation if the player isn't moving much. We do this by comparing this threshold against the current value of the animation speed multiplier, '2DSwimUnderwaterBTSpeed'.")]
    public float TriggerAnimationMaxThreshold = 0.3f;
    /// <summary>
    /// With 90, consecutive signed deltas of opposite sign that differ by more than 270 are treated
    /// as a wrap past 180.
    /// </summary>
    [Tooltip("Used in a calculation of pitch delta that uses the previous pitch delta to account for when this new delta (slightly) exceeds 180. Think of this value as covering the region around 180 with +/- half this value.")]
    public float CalculatePitchTargetCurrentDeltaOvershoot180Threshold = 90.0f;

    /// <summary>
    /// Begun with an end pitch of 180 and updated relative to the current pitch, so stick-driven
    /// pitch changes keep applying while the roll plays.
    /// </summary>
    [Header("Rotating - GoUpright (Operation) - Auto roll 180 when facing upside down")]
    public RotationTransition RotateGoUpright;

    [Space(20)]
    [Header("Swim Consistent Rotation")]
    public DevBool IsSwimConsistentRotationScreenPrintingEnabled;
    public DevBool IsSwimConsistentRotationLoggingEnabled;
    /// <summary>
    /// None is written only when the whole state is left. Setting up sub-states selects
    /// DefaultNoConsistentRotation, which turns the horizontal dead zone on; the active mode turns
    /// it off and pins a rotate trend sign.
    /// </summary>
    enum SwimConsistentRotationModes
    {
        None = 0,
        DefaultNoConsistentRotation = 1,
        ConsistentRotationActive = 2,
    }

    /// <summary>
    /// Compared against the overshoot-corrected delta. With 155, a corrected delta of 160 starts
    /// the mode if the stick history also reports a non-zero rotate trend.
    /// </summary>
    [Header("Swim Consistent Rotation - Entering Mode Conditions")]
    [Tooltip("Starting rotation: Our 'target - current' delta must be larger than this to consider rotating")]
    public float SwimConsistentRotationStartDeltaTargetCurrentAngleThreshold = 155.0f;

    /// <summary>
    /// Exiting uses the raw target-current delta, not the overshoot-corrected one used for
    /// entering.
    /// </summary>
    [Header("Swim Consistent Rotation - Exiting Mode Conditions")]
    [Tooltip("Stopping rotation: Our 'target - current' delta must be smaller than this to consider ending rotating.")]
    public float SwimConsistentRotationStopDeltaTargetCurrentAngleThreshold = 60.0f;
    /// <summary>
    /// Stick angular speed per second is divided by 60 before this test, so 180 deg/s gives 3,
    /// which is below 4 and counts as stopped.
    /// </summary>
    [Tooltip("Stopping rotation: We exit if the (very recent) rotational speed drops below 4 degrees per 60Hz.")]
    public float SwimConsistentRotationStopRotationSpeedPer60HzThreshold = 4.0f;

    [Header("Swim Consistent Rotation - Rotate Pitch Speed Override")]
    public float RotatePitchCurveLookupOverrideAngularSpeedClampMin = 5.0f;
    public float RotatePitchCurveLookupOverrideAngularSpeedClampMax = 7.0f;

    /// <summary>
    /// Starts at None; SetSubState's first call moves it to the default mode.
    /// </summary>
    SwimConsistentRotationModes mSwimConsistentRotationMode = SwimConsistentRotationModes.None;

    /// <summary>
    /// With 10, a stick within 10 degrees of either horizontal is snapped to exactly horizontal.
    /// The rest of each half is stretched so that vertical still maps to vertical.
    /// </summary>
    [Space(15)]
    [Header("Deadzone - Horizontal movement")]
    [Tooltip("This is the angle used for the horizontal deadzone; it is actually +/- this amount in degrees for both facing left or right (i.e. from angle-deadzone to angle+deadzone).")]
    public float HorizontalDeadZone = 10;

    [Space(15)]
    [Header("Model Root Offset.")]
    public Vector3 ModelRootOffset;

    [Space(15)]
    [Header("BodyBend - animated bend when the player turns in a tight circle.")]
    public BodyBendSettings BodyBend = null;

    /// <summary>
    /// Narrower bend range used while an item is held. The midpoint of 0.2..0.8 is still 0.5, so
    /// the neutral bend is the same as with empty hands.
    /// </summary>
    public float ItemHeldBendMin = 0.2f;
    public float ItemHeldBendMax = 0.8f;

    [Header("Development Settings")]
    public DevBool IsLoggingLimitPitchWhenCloseToSurface;
    public DevBool IsDrawingGoUprightRoll;
    public DevBool IsScreenPrintingRotationHistory;
    public DevBool IsScreenPrintingValidJumpStatus;
    public DevBool IsLoggingSetSubState;
    public DevBool IsLoggingState2DJumpChoice;
    public DevBool IsLoggingOnPlayerMotionWaterLimitToSurface;
    public DevBool IsLoggingState2DJumpClampVelocityX;
    public DevBool IsLoggingNearSurfaceDeadzoneScaleMotion;
    public DevBool IsLoggingStatsForExcel;
    public DevBool IsLoggingStatsForExcelDetailed;


    /// <summary>
    /// Compared with the ground height when entering from anything other than a ground pound. At or
    /// below it, the default start animation plays instead of the dive 'into' animation.
    /// </summary>
    [Space(20)]
    [Header("Entering Underwater From Dive")]
    [Tooltip("If the water is deeper than this, choose the 'into' animation that holds the divebomb for longer.")]
    public float HeightAboveGroundForIntoDiveAnimation = 1.0f;
    [Tooltip("Animation transition duration for going from 'into' into main swim motion.")]
    public float SwimUnderwaterIntoCrossFadeDuration = 0.2f;
    [Tooltip("Avoid using the move-in-direction-faced swim system initially to avoid glitchy movement on entry.")]
    public float EnterWaterFromDiveVelocityAdjustDuration = 0.6f;

    [Space(20)]
    [Header("Entering Underwater From Ground Pound")]
    [Tooltip("Animation transition duration for going from 'ground pound' into main swim motion.")]
    public float SwimUnderwaterIntoFromGPCrossFadeDuration = 0.2f;
    [Tooltip("Avoid using the move-in-direction-faced swim system initially to avoid glitchy movement on entry.")]
    public float EnterWaterFromGPVelocityAdjustDuration = 1.2f;

    /// <summary>
    /// Counted down each fixed step from the entry duration. In the new motion system, velocity is
    /// re-pointed along forward only once it reaches zero.
    /// </summary>
    float mEnterWaterVelocityAdjustCountdown;



    /// <summary>
    /// The idle and motion thresholds form a hysteresis band. A velocity of 0.6 leaves either
    /// sub-state unchanged, because entering motion needs more than 0.7 and entering idle needs
    /// less than 0.5, together with a pitch delta under 5 and a centred stick.
    /// </summary>
    [Header("Swim Animation - Idle to Motion Conditions")]
    public float IdleToMotionVelocityThreshold = 0.7f;
    public float MotionToIdleVelocityThreshold = 0.5f;
    public float IdleToMotionPitchDeltaThreshold = 10.0f;
    public float MotionToIdlePitchDeltaThreshold = 5.0f;

    [Space(15)]
    [Header("Turning circle.")]
    // This is the range for ok = if the player turns faster than TurnCircleMapAngleMin we take off some motion speed;
    // turning faster than TurnCircleMapAngleMin means they are in a circle so this makes it hard to get into a tight circle and keep your speed.
    public float TurnCircleMapAngleMin = 50.0f;
    public float TurnCircleMapAngleMax = 90.0f;
    // If the player turns faster than TurnCircleMapAngleMax then they are stuck in a tight circle so we remove all their forward motion
    public float TurnCircleMapPercentSpeedMin = 1.0f;
    /// <summary>
    /// Pitch delta magnitudes 50..90 map the speed percent from 1 down to 0.01. A delta of 70 gives
    /// about 0.505, and anything past 90 keeps only 1%.
    /// </summary>
    public float TurnCircleMapPercentSpeedMax = 0.01f;

    /// <summary>
    /// Signed target-minus-current pitch delta from the end of the previous StateUpdate. The
    /// overshoot check compares the new delta's sign with it, and leaving sub-state None zeroes it.
    /// </summary>
    float mDeltaPitchLastTime;
    float mAbsDeltaPitchLastTime;

    /// <summary>
    /// Ring buffer of the last 20 signed target-current pitch deltas, one written per StateUpdate.
    /// The initialiser can use the constant declared after it because C# constants are compile-time
    /// values.
    /// </summary>
    float[] mSignedPitchDeltaHistory = new float[PitchDeltaHistoryArraySize];
    const int PitchDeltaHistoryArraySize = 20;
    int mPitchDeltaHistoryIndex = 0;
    /// <summary>
    /// Both values are recomputed after every history write: the mean absolute delta over all 20
    /// slots, counting the zeros left by ClearPitchDeltaHistory, and the smallest absolute entry.
    /// </summary>
    float mAverageAbsPitchDeltaHistory = 0;
    float mLowestAbsPitchDeltaHistory = 0;

    PlayerAnimationEventHandler mPlayerAnimationEventHandler = null;
    Animator mAnimator;

    /// <summary>
    /// Created once in StateStart and reused. StateExit fills it and hands it to the jump state.
    /// </summary>
    PlayerState2DJump.StateInputParameters mPlayerState2DJumpStateInputParameters = null;

    float mBoostPreAttackStartCountdown;
    float mBoostPreThrustCountdown;

    /// <summary>
    /// Set by the surface-limit event handler and cleared in StateLateUpdate, so the boost check in
    /// StateUpdate sees only a value raised since the last late update.
    /// </summary>
    bool mIsAutoSurfaceJumpValid;
    /// <summary>
    /// Each UpdateTargetRotationFromInput call resets this flag to false and the percent below to 1
    /// before surface limiting may set them. Both therefore describe only the latest input pass,
    /// and the percent scales non-boost stick motion.
    /// </summary>
    bool mIsAtSurfaceMainlyFacingUpwards;
    float mIsAtSurfaceMainlyFacingUpwardsDeadzoneScaleMotionPercent = 1.0f;

    /// <summary>
    /// Velocity is recorded each fixed step during thrust. A successful attack raises this flag, so
    /// the next fixed step restores the recorded velocity, undoing whatever changed it in between.
    /// </summary>
    bool mApplyPreviousBoostVelocity;
    Vector3 mPreviousBoostVelocity;

    /// <summary>
    /// Read by CalculateTargetPitchFromStickInput. Only the consistent-rotation mode changes it,
    /// turning it off while consistent rotation is active.
    /// </summary>
    bool mIsDeadZoneEnabled;

    #region Animation Subsystem

    /// <summary>
    /// Animation event qualifiers. The motion-end flag ends a boost, and the early-end perma flag
    /// lets stick input cut the 'into' animation short.
    /// </summary>
    private const string animationEventQualifier2DSwimUnderwaterMotionEnd = "2DSwimUnderwaterMotionEnd";
    private const string animationEventQualifier2DSwimUnderwaterIntoEarlyEnd = "2DSwimUnderwaterIntoEarlyEnd";
    /// <summary>
    /// None exists only before StateEnter sets things up and after StateExit. SetSubState relies on
    /// leaving None to initialise per-entry data.
    /// </summary>
    private enum SubStates
    {
        None = 0,
        DefaultMotion = 1,
        RotateReverseDirection = 2,
        RotateGoUpright = 3,
        BoostForwards = 4,
        Idle = 5,
    }

    SubStates mSubState = SubStates.None;

    #endregion

    /// <summary>
    /// The jump parameter object is built here, not in StateEnter, so one instance is reused across
    /// every entry.
    /// </summary>
    public override void StateStart()
    {
        base.StateStart();
        mPlayerState2DJumpStateInputParameters = new PlayerState2DJump.StateInputParameters();
    }

    public override void StateEnter(CharState fromState)
    {
        states.Common.Common2DMain.StateEnterCheck(fromState, this);
        states.Common.Common2DSwimUnderwater.StateEnterCheck(fromState, this);

        // Paired with EnableEatAdditive in StateExit.
        states.Common.CommonCarry.DisableEatAdditive();

        // History slots start at zero, so the average and lowest values read low until 20 frames
        // have been written.
        ClearPitchDeltaHistory();

        mAnimator = MyPlayerXFModels.GetAnimatorCurrent();
        // Cleared on entry so the animator does not carry an early-exit request over from a
        // previous swim.
        PlayerAnimationHash.ParameterIsEarlyExit.SetBool(mAnimator, false);
        mPlayerAnimationEventHandler = MyPlayerXFModels.GetPlayerAnimationEventHandlerCurrent();
        mPlayerAnimationEventHandler.ClearPermaFlag(animationEventQualifier2DSwimUnderwaterIntoEarlyEnd);

        // Determine if entering underwater from a dive or ground pound and play a suitable animation
        if (fromState as PlayerState == states.State2DGroundPound)
        {
            // Ground-pound entry keeps the forward-velocity adjustment off twice as long as a dive
            // does, 1.2 s against 0.6 s by default.
            mEnterWaterVelocityAdjustCountdown = EnterWaterFromGPVelocityAdjustDuration;
            animationTransition.CrossFadeInFixedTime(PlayerAnimationHash.AnimatorState2DSwimUnderwaterIntoFromGP, SwimUnderwaterIntoFromGPCrossFadeDuration, 0f);
        }
        else
        {
            mEnterWaterVelocityAdjustCountdown = EnterWaterFromDiveVelocityAdjustDuration;

            if (ground.HeightAboveGround > HeightAboveGroundForIntoDiveAnimation)
            {
                animationTransition.CrossFadeInFixedTime(PlayerAnimationHash.AnimatorState2DSwimUnderwaterInto, SwimUnderwaterIntoCrossFadeDuration, 0f);
            }
            else
            {
                StateEnterStartDefaultAnimation(fromState, this, null);
            }
        }

        // Forcing None first makes SetSubState run its None exit branch. That branch resets pitch
        // memory, the consistent-rotation mode, the surface flag, the recovery window and boost
        // thrust before default motion starts.
        mSubState = SubStates.None;
        SetSubState(SubStates.DefaultMotion);

        // Stores the animator and resets the bend to its 0.5 midpoint.
        BodyBend.Enter(rotate, mAnimator);

        mIsAutoSurfaceJumpValid = false;

        mApplyPreviousBoostVelocity = false;

        // Both handlers are removed in StateExit.
        logic.MyObjectEventDispatcher.Subscribe<PlayerMotionWaterLimitToSurface>(OnPlayerMotionWaterLimitToSurface);
        logic.MyObjectEventDispatcher.Subscribe<PlayerAttackSuccessful>(OnPlayerAttackSuccessful);
    }

    /// <summary>
    /// Returns false during the post-turn cool-down. Otherwise it compares the current target pitch
    /// with rotation history sampled a short time back.
    /// </summary>
    bool isTurn180Needed()
    {
        if (MoveMath.CountdownToZeroStatus(ref mIgnoreTurn180Countdown) > 0)
        {
            return false;
        }

        float currentPitchDelta = Mathf.Abs(rotate.GetModelRootPitchDeltaTargetCurrentAngle());
        bool lastPitchDeltaWasSmall = mAbsDeltaPitchLastTime < Turn180TriggerMinPitchDeltaAngleLastTime;
        bool thisPitchDeltaIsLarger = currentPitchDelta > Turn180TriggerMinPitchDeltaAngleThisTime;

        float currentModelRootTargetPitchDeg = rotate.GetModelRootTargetPitchDeg();
        float historicalTarget_vs_HistoricalCurrent_deltaPitch = rotate.GetHistoricalDeltaPitch(Turn180TriggerDeltaPitchHistoricalTargetVsHistoricalCurrentHistoricalDuration);
        // The old target and the old current must have been within 50 of each other, meaning the
        // model had caught up before the new target appeared.
        bool historicalTarget_vs_HistoricalCurrent_notSignificant = Mathf.Abs(historicalTarget_vs_HistoricalCurrent_deltaPitch) < Turn180TriggerMaxDeltaPitchHistoricalTargetVsHistoricalCurrent;

        float historicalCurrent = rotate.GetHistoricalCurrentPitch(Turn180TriggerDeltaPitchNewTargetVsHistoricalCurrentHistoricalDuration);
        float newTarget_vs_HistoricalCurrent_deltaPitch = Mathf.DeltaAngle(historicalCurrent, currentModelRootTargetPitchDeg);
        bool newTarget_vs_HistoricalCurrent_Significant = Mathf.Abs(newTarget_vs_HistoricalCurrent_deltaPitch) > Turn180TriggerMinDeltaPitchNewTargetVsHistoricalCurrentThreshold;

        float historicalTarget = rotate.GetHistoricalTargetPitch(Turn180TriggerDeltaPitchNewTargetVsHistoricalTargetRotateHistoricalDuration);
        float newTarget_vs_HistoricalTarget_deltaPitch = Mathf.DeltaAngle(historicalTarget, currentModelRootTargetPitchDeg);
        bool newTarget_vs_HistoricalTarget_Significant = Mathf.Abs(newTarget_vs_HistoricalTarget_deltaPitch) > Turn180TriggerMinDeltaPitchNewTargetVsHistoricalTargetThreshold;

        StickHistory stickHistory = inputStore.MoveStick.StickHistory;
        float lastStickAngularSpeedPerSec = stickHistory.GetHistoryStats().Analysis.GetMaxStickAngularSpeedPerSecondInAnyDirection();
        float lastStickAngularSpeedPer60Hz = lastStickAngularSpeedPerSec * (1.0f / 60.0f);
        bool lastStickAngularSpeedPer60HzThresholdSmallEnough = lastStickAngularSpeedPer60Hz < Turn180TriggerMaxRecentAngularSpeedPer60HzThreshold;


        bool isStickRotationIncreaseStopped = stickHistory.GetRotateDirectionTrendSign() == 0;
        bool isSwimConsistentRotationModeInactive = !IsSwimConsistentRotateModeActive();

        // For example, an old current of 0 and an old target of 10 pass the first test. A new
        // target of 180 is 180 from the old current (over 130) and 170 from the old target (over
        // 90), so the turn fires.
        bool trigger180 =
          (historicalTarget_vs_HistoricalCurrent_notSignificant &&
           newTarget_vs_HistoricalCurrent_Significant &&
           newTarget_vs_HistoricalTarget_Significant);

        return trigger180;
    }

    /// <summary>
    /// Returns true only after the model has stayed near upside down, without the player steering,
    /// for the whole countdown. Both failure paths re-arm the countdown.
    /// </summary>
    bool IsGoUprightNeeded()
    {
        // Going upright here would end the consistent rotation.
        if (IsSwimConsistentRotateModeActive())
        {
            // We're trying to keep the same rotation for a longer period of time; if we go upright on entering this we will cancellstate the consistent rotation!
            return false;
        }

        // Test #1: Are we facing full-ish directly down or full-ish directly up? (So if your skull is the target, pitch = new Vector3(0,0,90)
        var fullDownFullUpCurrentAngleDeg = rotate.GetModelRootCurrentPitchDeg();
        // Mathf.DeltaAngle gives 180 minus the current pitch, wrapped. A pitch of 200 gives -20,
        // which passes the 50 tolerance; 140 gives 40, which passes the 45 tolerance; 100 gives 80
        // and fails.
        var deviationFrom180 = Mathf.DeltaAngle(fullDownFullUpCurrentAngleDeg, 180);

        bool test1Result;

        if (deviationFrom180 < 0)
        {
            test1Result = deviationFrom180 >= -CheckGoUprightUpsideDownPitchAboveHorizontalTolerance;
        }
        else
        {
            test1Result = deviationFrom180 <= CheckGoUprightUpsideDownPitchBelowHorizontalTolerance;
        }
        if (!test1Result)
        {
            mCheckGoUprightUpsideDownCountdown = CheckGoUprightUpsideDownDuration;
            return false;
        }

        // Test #2: If the player isn't changing their delta pitch, we detect this from their delta history (the delta changes direction when the player's stick changes)
        var test2Result = mAverageAbsPitchDeltaHistory < CheckGoUprightPlayerChangingPitchDelta;
        if (!test2Result)
        {
            mCheckGoUprightUpsideDownCountdown = CheckGoUprightUpsideDownDuration;
            return false;
        }

        // Test #3: if both tests have passed for N previous frames (or seconds?)
        // You must be holding them both in the same dir for this amount of time
        MoveMath.CountdownToZero(ref mCheckGoUprightUpsideDownCountdown);
        // The countdown reaches zero only after both tests have passed on consecutive updates for
        // the full duration.
        if (mCheckGoUprightUpsideDownCountdown == 0.0f)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// None leaves mIsDeadZoneEnabled as it was. The active mode reads the stick's trend sign at
    /// the moment of entry and pins it on the rotation, and it keeps refreshing the speed override
    /// while it stays active.
    /// </summary>
    private void SetSwimConsistentRotationMode(SwimConsistentRotationModes newSwimConsistentRotationMode)
    {
        switch (newSwimConsistentRotationMode)
        {
            case SwimConsistentRotationModes.None:
                rotate.SetRotateTrendSign(0);
                rotate.SetPitchCurveLookupOverrideAngularSpeedPer60Hz(false, 0);
                break;
            case SwimConsistentRotationModes.DefaultNoConsistentRotation:
                mIsDeadZoneEnabled = true;
                rotate.SetRotateTrendSign(0);
                rotate.SetPitchCurveLookupOverrideAngularSpeedPer60Hz(false, 0);
                break;
            case SwimConsistentRotationModes.ConsistentRotationActive:
                mIsDeadZoneEnabled = false;
                var desiredRotateTrendSign = inputStore.MoveStick.StickHistory.GetRotateDirectionTrendSign();
                rotate.SetRotateTrendSign(desiredRotateTrendSign);
                SetRotateSpeedOverride();
                break;
        }
        mSwimConsistentRotationMode = newSwimConsistentRotationMode;
    }

    private bool IsSwimConsistentRotateModeActive()
    {
        return mSwimConsistentRotationMode == SwimConsistentRotationModes.ConsistentRotationActive;
    }

    /// <summary>
    /// Converts the fastest recent stick rotation from degrees per second to degrees per 60 Hz
    /// frame, then clamps it into the override range.
    /// </summary>
    private float CalculateRotateSpeedOverride()
    {
        var lastStickAngularSpeedPerSecondMax = inputStore.MoveStick.StickHistory.GetHistoryStats().Analysis.GetMaxStickAngularSpeedPerSecondInAnyDirection();
        var lastStickAngularSpeedPer60Hz = lastStickAngularSpeedPerSecondMax * (1.0f / 60.0f);
        lastStickAngularSpeedPer60Hz = Mathf.Clamp(lastStickAngularSpeedPer60Hz, RotatePitchCurveLookupOverrideAngularSpeedClampMin, RotatePitchCurveLookupOverrideAngularSpeedClampMax);

        return lastStickAngularSpeedPer60Hz;
    }

    private void SetRotateSpeedOverride()
    {
        var lastStickAngularSpeedPer60Hz = CalculateRotateSpeedOverride();
        rotate.SetPitchCurveLookupOverrideAngularSpeedPer60Hz(true, lastStickAngularSpeedPer60Hz);
    }


    // This function checks to see if we have detected an overshoot which would cause the delta to be about 350+deg instead of +10 (for example);
    // we check for overshoot by adding a 'detection zone' at the edge of the 180-cross-over
    private float CalculatPitchTargetCurrentDeltaDetectingOvershoot()
    {
        // Sign and size of the raw delta decide the result. Mathf.Sign returns 1 for zero, so a
        // last delta of exactly 0 counts as positive.
        var deltaAngle = rotate.GetModelRootPitchDeltaTargetCurrentAngle();

        // As we can flip the Player rotation as they go left<>right, the detection zone swaps sides too
        // So this check is true if we have potentially overshot,
        // AND it has given us +ve when we should expect it to be negative
        // so that means if deltaAngle = 298.8, we know we have more likely overshot because origDeltaLastTime=-5 or something.
        if (Mathf.Sign(mDeltaPitchLastTime) != Mathf.Sign(deltaAngle))
        {
            var absDeltaDBG = Mathf.Abs(deltaAngle - mDeltaPitchLastTime);
            // With the default 90, the limit is 270. A last delta of -5 and a new delta of 298.8
            // differ by 303.8, so the code returns 360 - 298.8 = 61.2.
            if (absDeltaDBG > 360 - CalculatePitchTargetCurrentDeltaOvershoot180Threshold)
            {
                var overshootResult = 360f - deltaAngle;

                return overshootResult;
            }
        }

        return deltaAngle;
    }

    /// <summary>
    /// Unlike Mathf.Sign, which returns 1 for zero, this returns 0 for a zero delta.
    /// </summary>
    float GetDirectionFromDelta(float delta)
    {
        if (delta > 0)
            return 1f;

        if (delta < 0)
            return -1f;

        return 0f;
    }

    string DebugTimePrefix()
    {
        float time = Time.time;
        return time.ToString("0.000") + "-" + Time.deltaTime.ToString("0.000") + ": ";
    }

    string DebugColourBoolTrue(bool value)
    {
        if (value)
        {
            return ("<color=green>TRUE</color>");
        }
        return ("FALSE");
    }

    private void DebugLogSwimConsistentRotationModeDefaultMessage(string uniqueText)
    {
        var targetCurrentDeltaAngle = rotate.GetModelRootPitchDeltaTargetCurrentAngle();
        var targetCurrentDeltaAngleWithOvershootCorrection = CalculatPitchTargetCurrentDeltaDetectingOvershoot();

        StickHistory stickHistory = inputStore.MoveStick.StickHistory;
        float rotateTrendSign = stickHistory.GetRotateDirectionTrendSign();

        var otherStuff = ($", \tdelta-simple = {targetCurrentDeltaAngle:0.00}, \tdelta-inc-overshoot = {targetCurrentDeltaAngleWithOvershootCorrection:0.00}, " +
                         $"\t[cur = {MoveMath.DegClamp0To360(rotate.GetModelRootCurrentPitchDeg()):0.0} --> tar = {rotate.GetModelRootTargetPitchDeg():0.0}], \trotateTrend = {rotateTrendSign}");
    }



    /// <summary>
    /// Moves the consistent-rotation mode between default and active from the stick's rotate trend
    /// and the target-current delta. When isSpecialSubStateActive is true, a turn or roll is
    /// running and the mode is never started.
    /// </summary>
    void UpdateStickConsistentRotateDirection(bool isSpecialSubStateActive)
    {
        StickHistory stickHistory = inputStore.MoveStick.StickHistory;

        // Are we currently on the path to rotating towards a direction?
        // We need X rotate speed
        var stickIsAtMaximumRotateForAnyReason = stickHistory.GetRotateDirectionTrendSign();
        // Any non-zero trend sign counts as rotating, in either direction.
        var rotateStickIsRotating = stickIsAtMaximumRotateForAnyReason != 0; // This means it's generally in one direction or the other

        var targetCurrentDeltaAngle = CalculatPitchTargetCurrentDeltaDetectingOvershoot();

        var deltaAbsValueIsBigEnoughToRotate = Mathf.Abs(targetCurrentDeltaAngle) > SwimConsistentRotationStartDeltaTargetCurrentAngleThreshold;

        bool newModeIsConsistentRotation = false;

        var mustLog = IsSwimConsistentRotationLoggingEnabled || IsSwimConsistentRotationScreenPrintingEnabled;
        switch (mSwimConsistentRotationMode)
        {
            case SwimConsistentRotationModes.DefaultNoConsistentRotation:
                // Entering needs both a rotating stick and an overshoot-corrected delta larger
                // than the start threshold; the later branches only log.
                newModeIsConsistentRotation = (rotateStickIsRotating && deltaAbsValueIsBigEnoughToRotate);

                if (isSpecialSubStateActive)
                {
                    // Do not start consistent turning! Enter special sub state

                    if (mustLog)
                        DebugLogSwimConsistentRotationModeDefaultMessage("0-----: Not starting consistentRotate mode because in special substate " + mSubState.ToString());
                }
                else if (newModeIsConsistentRotation)
                {
                    // Start the Consistent Rotation Mode because it seems like the user is trying to move the stick fast - is that true or is it X spinny?
                    if (mustLog)
                        DebugLogSwimConsistentRotationModeDefaultMessage("-1----: Starting consistentRotate mode! ");

                    SetSwimConsistentRotationMode(SwimConsistentRotationModes.ConsistentRotationActive);
                }
                else if (!rotateStickIsRotating && deltaAbsValueIsBigEnoughToRotate != false)
                {
                    // ENTER_180!!!!!!
                    if (mustLog)
                        DebugLogSwimConsistentRotationModeDefaultMessage("--2---: **** Not starting consistentRotate mode b/c stick says not rotating, BUT delta is large! (Enter 180 turn???). ");
                }
                else if (rotateStickIsRotating && !deltaAbsValueIsBigEnoughToRotate)
                {
                    if (mustLog)
                        DebugLogSwimConsistentRotationModeDefaultMessage("---3--: Not starting consistentRotate b/c altho stick says is rotating, delta is not large enough. ");
                }
                else if (!rotateStickIsRotating && !deltaAbsValueIsBigEnoughToRotate)
                {
                    if (mustLog)
                        DebugLogSwimConsistentRotationModeDefaultMessage("----4-: Not starting consistentRotate mode b/c stick says is not rotating, and also delta not large enough. ");
                }
                break;

            case SwimConsistentRotationModes.ConsistentRotationActive:
                // We are in consistentRotate mode...
                // Detect we are no longer rotating fully in one direction:
                // i.e. 
                // A) the stick is within normal speed limits (rotation isn't maxed in a single direction)
                // ...AND the (state of) the delta is also now within the limit

                var currentDeltaPitch = rotate.GetModelRootPitchDeltaTargetCurrentAngle();

                // Whether the Player's rotation model root degree has turned nearly ~enough~ to the target or not yet
                var deltaAbsValueIsSmallEnoughToAllowExit = Mathf.Abs(currentDeltaPitch) < SwimConsistentRotationStopDeltaTargetCurrentAngleThreshold;
                // The trend sign pinned on entry. It is compared with the live stick trend to tell
                // whether the stick still turns the same way.
                var currentRotatePitchTrend = rotate.GetRotateTrendSign();

                // If the player's rotation root's modelRoot pitch is in the same direction we're going now,
                // allow them to exit the rotation
                var isRotatingInSameDirectionNow = currentRotatePitchTrend == stickIsAtMaximumRotateForAnyReason;

                // Detect when we stop trying to keep rotating the model root over the course of several frames    
                float lastStickAngularSpeedPerSec = stickHistory.GetHistoryStats().Analysis.GetMaxStickAngularSpeedPerSecondInAnyDirection();
                float lastStickAngularSpeedPer60Hz = lastStickAngularSpeedPerSec * (1.0f / 60.0f);
                var stickAngularRotationSpeedIsSmallEnoughToRecordModelRootTargetHistory = lastStickAngularSpeedPer60Hz > SwimConsistentRotationStopRotationSpeedPer60HzThreshold;
                // The mode stays if the stick is still rotating faster than the stop threshold, or
                // if the delta is still at least 60. Example: a delta of 40 with 180 deg/s (3 per
                // 60Hz) exits, while 300 deg/s (5) stays.
                newModeIsConsistentRotation = (rotateStickIsRotating && stickAngularRotationSpeedIsSmallEnoughToRecordModelRootTargetHistory) || !deltaAbsValueIsSmallEnoughToAllowExit;
                if (!newModeIsConsistentRotation)
                {
                    // Exit consistentRotate mode because the player appears not to be still trying to rotate the stick and the delta (distance to go before the {our} Player's model root starts following the stick angle) is fairly small still
                    if (mustLog)
                        DebugLogSwimConsistentRotationModeDefaultMessage(".....E: EXITING consistentRotate mode b/c stick says is not rotating, and also delta is small enough. ");
                    SetSwimConsistentRotationMode(SwimConsistentRotationModes.DefaultNoConsistentRotation);
                }
                else if (rotateStickIsRotating && !deltaAbsValueIsSmallEnoughToAllowExit)
                {
                    // Do not exit the consistentRotate mode because the user is still trying to rotate the stick and the remaining delta is still too big
                    if (mustLog)
                        DebugLogSwimConsistentRotationModeDefaultMessage(".....?a: Not exiting consistentRotate mode b/c stick says is still rotating, and also delta is not small enough. ");
                    SetRotateSpeedOverride();
                }
                else if (rotateStickIsRotating)
                {
                    // Evidence that the user's stick is still being rotated very quickly.... however, if 
                    // this is true and the current rotation trend sign is the same as we're currently 
                    // following then carry on...
                    if (isRotatingInSameDirectionNow)
                    {
                        // Do not exit the consistentRotate mode b/c altho stick says is still rotating, and also it is still rotating in the same direction as our rotation root modelroot (so it's just us still matching the stick angle), delta is not small enough. "
                        if (mustLog)
                            DebugLogSwimConsistentRotationModeDefaultMessage(".....?b: Not exiting consistentRotate mode b/c stick says is still rotating (in same dir as we're going!) despite delta being small enough. ");

                        SetRotateSpeedOverride();
                    }
                    else
                    {
                        // Stick says is still rotating, but it's the opposite way to our rot(!), AND delta is small enough
                        // so we can now exit consistent rotate mode and safely allow it to start the 180 turn
                        if (mustLog)
                            DebugLogSwimConsistentRotationModeDefaultMessage("......E: EXITING consistentRotate mode b/c altho stick says is still rotating, its opp dir to our rot(!), AND delta is small enough. ");
                        // Reached when the first test kept the mode, but the stick is rotating
                        // against the pinned trend and the delta is small, so the mode is left
                        // anyway.
                        SetSwimConsistentRotationMode(SwimConsistentRotationModes.DefaultNoConsistentRotation);
                    }
                }
                else if (!deltaAbsValueIsSmallEnoughToAllowExit)
                {
                    // Do not exit the consistentRotate mode b/c although stick says is not rotating, delta is not small enough to call it and allow exiting
                    if (mustLog)
                        DebugLogSwimConsistentRotationModeDefaultMessage(".....?c: Not exiting consistentRotate mode b/c although stick says is not rotating, the delta is not small enough. ");

                    SetRotateSpeedOverride();
                }

                break; ;

        }
    }

    public override void StateUpdate()
    {
        states.Common.Common2DMain.StateUpdate();
        states.Common.Common2DSwimUnderwater.StateUpdate();

        // Once the 'into' animation raises its early-end flag, any stick input asks the animator
        // to leave it early.
        if (mPlayerAnimationEventHandler.IsPermaFlagSet(animationEventQualifier2DSwimUnderwaterIntoEarlyEnd))
        {
            var mag = inputStore.MoveStick.InputVectorXZCameraAdjusted.magnitude;
            PlayerAnimationHash.ParameterIsEarlyExit.SetBool(mAnimator, mag > 0);
        }

        // Standard motion system:
        {
            // Cleared when the boost has already requested the jump state, so the idle-exit check
            // below is not evaluated that frame.
            var mustExitMotion = true;
            var heldItem = logic.MyPlayerThrow.Item;
            var isHoldingItem = (heldItem != null);
            // Every non-boost sub-state refreshes the target pitch, the consistent-rotation mode,
            // the blend speed and the body bend before checking its own transitions.
            switch (mSubState)
            {
                case SubStates.DefaultMotion:
                case SubStates.Idle:
                    UpdateTargetRotationFromInput();
                    UpdateStickConsistentRotateDirection(false);
                    UpdateAnimationSpeedRelativetoInputStickOrMovementSpeed();
                    if (isHoldingItem)
                    {
                        BodyBend.Update(targetRotationSpeedPer60Hz: CalculateRotationSpeedForBodyBend(), minBend: ItemHeldBendMin, maxBend: ItemHeldBendMax);
                    }
                    else
                    {
                        BodyBend.Update(targetRotationSpeedPer60Hz: CalculateRotationSpeedForBodyBend(), minBend: 0f, maxBend: 1f);
                    }

                    // Detect attacking boost...
                    if (inputStore.BasicAttack.isPressedDown)
                    {
                        // Priority order: a boost press beats a reverse turn, which beats an
                        // upright roll, which beats idle/motion switching. Only one sub-state
                        // change happens per frame.
                        SetSubState(SubStates.BoostForwards);
                    }
                    // Detect Turn 180 (overriden idle)
                    else if (isTurn180Needed())
                    {
                        SetSubState(SubStates.RotateReverseDirection);
                    }
                    else if (IsGoUprightNeeded())
                    {
                        SetSubState(SubStates.RotateGoUpright);
                    }
                    else
                    {
                        // Idle <---> Motion overrides - not effected by the stick, but by the player moving;
                        // we do this to make a swell drifting action.
                        // We check for --> motion from idle
                        // and <-- idle to motion after the motion is low for a little.

                        var playerVelMag = velocityCache.GetVelocityMagnitude();
                        var pitchDeltaVelMag = Mathf.Abs(rotate.GetModelRootPitchDeltaTargetCurrentAngle());
                        var isStickBeingMoved = inputStore.MoveStick.InputVectorXZ.sqrMagnitude;
                        // Idle and motion switch on the player's own movement and pitch delta, not
                        // only on the stick, so drifting keeps the motion animation going.
                        if (mSubState == SubStates.Idle)
                        {
                            if (playerVelMag > IdleToMotionVelocityThreshold || pitchDeltaVelMag > IdleToMotionPitchDeltaThreshold || isStickBeingMoved > 0)
                            {
                                SetSubState(SubStates.DefaultMotion);
                            }
                        }
                        else if (mSubState == SubStates.DefaultMotion)
                        {
                            if (playerVelMag < MotionToIdleVelocityThreshold && pitchDeltaVelMag < MotionToIdlePitchDeltaThreshold && isStickBeingMoved == 0)
                            {
                                SetSubState(SubStates.Idle);
                            }
                        }
                    }


                    break;
                // Turn 180
                case SubStates.RotateReverseDirection:
                    UpdateTargetRotationFromInput();
                    UpdateStickConsistentRotateDirection(true);

                    UpdateAnimationSpeedRelativetoInputStickOrMovementSpeed();
                    if (isHoldingItem)
                    {
                        BodyBend.Update(targetRotationSpeedPer60Hz: CalculateRotationSpeedForBodyBend(), isDisabled: true, minBend: ItemHeldBendMin, maxBend: ItemHeldBendMax);
                    }
                    else
                    {
                        BodyBend.Update(targetRotationSpeedPer60Hz: CalculateRotationSpeedForBodyBend(), isDisabled: false, minBend: 0f, maxBend: 1f);
                    }

                    // Detect attacking boost...
                    if (inputStore.BasicAttack.isPressedDown)
                    {
                        SetSubState(SubStates.BoostForwards);
                    }
                    else if (RotateReverseDirection.Update())
                    {
                        SetSubState(SubStates.DefaultMotion);
                    }
                    break;
                // Roll 180
                case SubStates.RotateGoUpright:
                    UpdateTargetRotationFromInput();
                    UpdateStickConsistentRotateDirection(true);

                    UpdateAnimationSpeedRelativetoInputStickOrMovementSpeed();

                    if (isHoldingItem)
                    {
                        BodyBend.Update(targetRotationSpeedPer60Hz: CalculateRotationSpeedForBodyBend(), isDisabled: true, minBend: ItemHeldBendMin, maxBend: ItemHeldBendMax);
                    }
                    else
                    {
                        BodyBend.Update(targetRotationSpeedPer60Hz: CalculateRotationSpeedForBodyBend(), isDisabled: false, minBend: 0f, maxBend: 1f);
                    }

                    // Detect attacking boost...
                    if (inputStore.BasicAttack.isPressedDown)
                    {
                        SetSubState(SubStates.BoostForwards);
                    }
                    else if (RotateGoUpright.Update())
                    {
                        SetSubState(SubStates.DefaultMotion);
                    }
                    break;
                case SubStates.BoostForwards:
                    SubStates substatetoswitchto = SubStates.None;

                    // The latch is checked from the first boost frame, but the turn it allows
                    // waits for thrust and the pre-check duration.
                    if (!mIsBoostTurnBackTriggered)
                    {
                        mIsBoostTurnBackTriggered = IsBoostTurnBackRequired();
                    }

                    // Steering, the jump-from-boost checks and the turn-back switch begin only
                    // once the pre-thrust countdown has run out.
                    if (mBoostPreThrustCountdown == 0)
                    {
                        UpdateTargetRotationFromInput(false);
                        UpdateStickConsistentRotateDirection(true);

                        //Tricky #1... just feels weird sometimes when we jump out when we're mainly facing upwards at any angle
                        //I know this makes it mathematically trickier but without it boost into water facing N to jump
                        //just looks weird when you pop up 
                        if (mIsAutoSurfaceJumpValid)
                        {
                            mustExitMotion = false;
                            stateLogic.SetState(states.State2DJump);
                        }
                        // Tricky #2 - If we are close to the surface we need the stick to be rotated more towards up to actually jump
                        else if (mIsAtSurfaceMainlyFacingUpwards)
                        {
                            var latest = inputStore.MoveStick.StickHistory.GetLatestItem().AngleSigned;

                            // The latest stick angle must lie within ±25 of straight up before the
                            // near-surface boost becomes a jump.
                            var isPlayerPointingUpIntoAirDeadzone = Mathf.Abs(latest) < NearSurfaceDeadzoneJumpFromWaterStickAngleDeg;

                            if (isPlayerPointingUpIntoAirDeadzone)
                            {
                                mustExitMotion = false;
                                stateLogic.SetState(states.State2DJump);
                            }
                        }
                        // If the stick is brought across pretty far we want to try to pitch the model in the oppo dir 
                        else if (mBoostThrustCountup >= BoostTurnBackPreCheckDuration && mIsBoostTurnBackTriggered)
                        {
                            // The turn-back is requested only if no jump was chosen this frame and
                            // thrust has run at least 0.64 s.
                            substatetoswitchto = SubStates.RotateReverseDirection;
                        }
                    }
                    else if (mIsAtSurfaceMainlyFacingUpwards)
                    {
                        UpdateTargetRotationFromInput(false);
                        UpdateStickConsistentRotateDirection(true);
                    }

                    // The animation's motion-end event overrides a turn-back request from the same
                    // frame, returning to default motion.
                    if (mPlayerAnimationEventHandler.IsEndFlagSet(animationEventQualifier2DSwimUnderwaterMotionEnd))
                    {
                        substatetoswitchto = SubStates.DefaultMotion;
                    }

                    if (substatetoswitchto != SubStates.None)
                    {
                        SetSubState(substatetoswitchto);
                    }
                    break;
            }

            // Checked after the sub-state logic, so a jump press can still leave even when a boost
            // jump or a sub-state change happened this frame.
            if (IsValidJumpActivated())
            {
                // Finally check for jump trigger (because boost/attack/enter-state-2djump)
                stateLogic.SetState(states.State2DJump);
            }
            else if (mustExitMotion && MyWaterStateMonitor.IsUnderwaterDepthIndicatingUnderwaterSwimExit())
            {
                stateLogic.SetState(GetPlayerStateIdle());
            }
            else if (statesCommon.Common2DScrewThis.TryEnterState())
            {

            }
        }

        // Written after all checks, so this frame's checks see the history and last delta from the
        // previous frame.
        UpdatePitchDeltaHistory();
        mDeltaPitchLastTime = rotate.GetModelRootPitchDeltaTargetCurrentAngle();

        mAbsDeltaPitchLastTime = Mathf.Abs(mDeltaPitchLastTime);
    }

    public override void StateLateUpdate()
    {
        // Cleared every frame, so an auto jump needs a fresh surface-limit event before the next
        // boost check.
        mIsAutoSurfaceJumpValid = false;
    }

    private bool IsValidJumpActivated()
    {
        // All three conditions are needed: the water entry phase is finished, a jump is triggered,
        // and water jumps are enabled.
        var isJumpValid = states.Common.Common2DSwimUnderwater.IsWaterEntryPhaseComplete() && jump.isJumpTriggered(true) && jump.IsWaterJumpEnabled();

        if (IsScreenPrintingValidJumpStatus)
        {
            float scale = 160;
            bool isJumpTriggered = jump.isJumpTriggered(true);
            bool isWaterJumpEnabled = jump.IsWaterJumpEnabled();
            bool isWaterEntryPhaseComplete = states.Common.Common2DSwimUnderwater.IsWaterEntryPhaseComplete();
        }

        return isJumpValid;
    }

    #region Local logic
    private void OnPlayerMotionWaterLimitToSurface(PlayerMotionWaterLimitToSurface ev)
    {
        // Absolute distance of the current pitch from 270, e.g. 300 gives 30, which is under the
        // default 60 and so valid.
        var diffAngle = Mathf.Abs(Mathf.DeltaAngle(270, rotate.GetModelRootCurrentPitchDeg()));
        mIsAutoSurfaceJumpValid = diffAngle < AutoSurfaceJumpApproachAngleThreshold;

        var velocityY = velocityCache.GetVelocityY();
        // A player who is not jumping out is held just below the surface by forcing a small
        // downward Y velocity of -0.3.
        if (!mIsAutoSurfaceJumpValid && !ground.IsGroundedDetected && velocityY > HitSurfaceReboundVelocityY)
        {
            velocityCache.SetVelocityY(HitSurfaceReboundVelocityY);
        }

        // The freefall state decides for itself whether it can be entered.
        states.State2DFreefall.TryEnterState();
    }

    void ClearPitchDeltaHistory()
    {
        for (int i = 0; i < PitchDeltaHistoryArraySize; i++)
        {
            mSignedPitchDeltaHistory[i] = 0f;
        }
    }
    /// <summary>
    /// Writes one slot and advances the index with wrap-around. It then rescans all 20 slots to
    /// rebuild the lowest and average absolute values.
    /// </summary>
    void UpdatePitchDeltaHistory()
    {
        mSignedPitchDeltaHistory[mPitchDeltaHistoryIndex] = rotate.GetModelRootPitchDeltaTargetCurrentAngle();

        mPitchDeltaHistoryIndex++;

        if (mPitchDeltaHistoryIndex >= PitchDeltaHistoryArraySize)
        {
            mPitchDeltaHistoryIndex = 0;
        }

        // Starts from 360, which is above any absolute pitch delta, so the first slot always
        // replaces it.
        mLowestAbsPitchDeltaHistory = 360f;
        float total = 0;
        float netTotal = 0;

        for (int i = 0; i < PitchDeltaHistoryArraySize; i++)
        {
            var val = mSignedPitchDeltaHistory[i];
            var absVal = Mathf.Abs(val);
            netTotal += val;
            total += absVal;

            if (absVal < mLowestAbsPitchDeltaHistory)
                mLowestAbsPitchDeltaHistory = absVal;
        }

        // Divides by the full array size. With all 20 slots at 5, the average and lowest are both
        // 5.
        mAverageAbsPitchDeltaHistory = total / PitchDeltaHistoryArraySize;

        if (IsScreenPrintingRotationHistory)
        {
            float scale = 120;
            for (int i = 0; i < PitchDeltaHistoryArraySize; i++)
            {
                int c = (mPitchDeltaHistoryIndex + (PitchDeltaHistoryArraySize * 2) - i - 1) % PitchDeltaHistoryArraySize;
                scale += 14;
            }
        }

    }

    public override void StateFixedUpdate()
    {
        base.StateFixedUpdate();

        // When a common transition fires, no motion or boost timing runs this step.
        if (statesCommon.Common2DTransitions.EvaluateFixedUpdateTransitions())
        {
            return;
        }

        // Runs before the sub-state switch, so thrust advances even on steps when the sub-state is
        // not boosting.
        BoostThrustUpdate();

        MoveMath.CountdownToZero(ref mEnterWaterVelocityAdjustCountdown);

        // Check whether to swap motion behaviour depending on speed & direction for when the player is close to the surface
        Vector3 cachedVel = velocityCache.GetPreviouslyAppliedExternalVelocityXY();
        float playerSwimVelocityY = velocityCache.GetVelocityY() + cachedVel.y;

        // Choosing the mode every fixed step lets a strong upward push free the player from the
        // surface and lets the limit return once it weakens.
        if (playerSwimVelocityY > CombinedExternalandCacheVelocityEscapeFromSurfaceLimit)
        {
            motionWater.SetMode(PlayerMotionWater.Modes.None);
        }
        else
        {
            motionWater.SetMode(PlayerMotionWater.Modes.LimitToSurface);
        }

        switch (mSubState)
        {
            case SubStates.DefaultMotion:
            case SubStates.RotateReverseDirection:
            case SubStates.RotateGoUpright:
            case SubStates.Idle:
                var pitchDeltaVelMag = Mathf.Abs(rotate.GetModelRootPitchDeltaTargetCurrentAngle());

                Vector3 currentRotatedForward;

                // During the reverse turn the target-pitch forward is kept even in the new system,
                // while the override rotation is animating the model.
                if (IsNewMotionSystemEnabled && mSubState != SubStates.RotateReverseDirection)
                {
                    // No per-frame lag between player movement and model root rotation causes player movement going in a different direction to it is facing
                    currentRotatedForward = rotate.GetForwardVector();
                }
                else
                {
                    currentRotatedForward = rotate.GetForwardVectorWithModelRootTargetPitch();
                }

                var useInitEnterWaterValue = false;
                float thisFrameAverageSpeedPercent;

                if (IsNewMotionSystemEnabled)
                {
                    if (mSubState == SubStates.RotateReverseDirection)
                    {
                        thisFrameAverageSpeedPercent = 0.0f;
                    }
                    else
                    {
                        // Passed as the velocity-rotation flag, so the velocity is only re-pointed
                        // along forward after the entry adjustment countdown has ended.
                        useInitEnterWaterValue = mEnterWaterVelocityAdjustCountdown == 0.0f;
                        thisFrameAverageSpeedPercent = 1.0f;
                    }
                }
                else if (mLowestAbsPitchDeltaHistory < LowestAbsPitchDeltaHistoryMaxThreshold && mAverageAbsPitchDeltaHistory < AverageAbsPitchDeltaHistoryMaxThreshold)
                {
                    // Old path: the turn-circle slowdown by current pitch delta, applied only
                    // while recent history shows steady turning.
                    thisFrameAverageSpeedPercent = MoveMath.MapClamped(pitchDeltaVelMag, TurnCircleMapAngleMin, TurnCircleMapAngleMax, TurnCircleMapPercentSpeedMin, TurnCircleMapPercentSpeedMax);
                }
                else
                {
                    thisFrameAverageSpeedPercent = 1;
                }

                FixedUpdateMotionBasedOnCurrentRotationAndStickExtent(currentRotatedForward, thisFrameAverageSpeedPercent, false, useInitEnterWaterValue);
                break;

            case SubStates.BoostForwards:
                // The attack starts once the shorter countdown runs out, and thrust begins once
                // the longer one does.
                if (MoveMath.CountdownToZero(ref mBoostPreAttackStartCountdown) == true)
                    ActivateAttack();

                if (MoveMath.CountdownToZero(ref mBoostPreThrustCountdown) == true)
                    BoostThrustBegin();

                if (mBoostPreThrustCountdown == 0)
                {
                    // Restores the velocity recorded on the previous step after a successful hit,
                    // so the hit does not change the boost's speed.
                    if (mApplyPreviousBoostVelocity)
                    {
                        velocityCache.AddToVelocity(mPreviousBoostVelocity - velocityCache.GetVelocity());
                        mApplyPreviousBoostVelocity = false;
                    }

                    mPreviousBoostVelocity = velocityCache.GetVelocity();

                    if (mIsBoostTurnBackTriggered)
                    {
                        thisFrameAverageSpeedPercent = BoostTurnBackPercentSpeed;
                        var velocity = velocityCache.GetVelocity();
                        var direction = velocity.normalized;
                        var velocityMagnitude = velocity.magnitude;
                        // Keeps the direction and lowers only the speed, by 32 × the step time.
                        velocityMagnitude = Mathf.Max(0, velocityMagnitude - BoostTurnBackVelocityDownscale * Time.deltaTime);
                        velocityCache.SetVelocity(direction * velocityMagnitude);
                    }
                }

                // Boosting always uses full stick extent and a scale of 1, along the live forward
                // vector.
                FixedUpdateMotionBasedOnCurrentRotationAndStickExtent(rotate.GetForwardVector(), 1f, true);
                break;
        }
    }

    private bool IsBoostTurnBackRequired()
    {
        StickHistory stickHistory = inputStore.MoveStick.StickHistory;
        StickHistoryItem latestItem = stickHistory.GetLatestItem();
        float deltaAngleSizeLength = Mathf.Abs(latestItem.DeltaAngleSigned);

        // The delta is between the two most recent stick history items. With 120, a stick flicked
        // from right to left in one sample exceeds it.
        bool overThreshold = deltaAngleSizeLength > BoostTurnBackCheckDeltaAngleHighThreshold;

        return overThreshold;
    }

    /// <summary>
    /// Clears the thrust, so BoostThrustUpdate stops, and clears the turn-back latch; it also lifts
    /// the angular clamp to 360. BoostThrustBegin zeroes the countup itself.
    /// </summary>
    void BoostThrustReset()
    {
        mBoostThrustMostRecentThrust = 0.0f;

        mIsBoostTurnBackTriggered = false;
        BoostThrustSetAngularSpeedClampFullyOnOrOff(false);
    }

    void BoostThrustUpdateAngularSpeedClamp(float boostThrustDuration)
    {
        var currentPitchAngularSpeedClamp = BoostDurationVsAngularSpeedClampCurve.Evaluate(boostThrustDuration);
        rotate.SetAlternativeLerpOverridePitchAngularSpeedClamp(currentPitchAngularSpeedClamp);
    }

    void BoostThrustSetAngularSpeedClampFullyOnOrOff(bool isFullyEnabled)
    {
        if (isFullyEnabled)
        {
            // 0 allows no pitch turning, used while turning back; 360 is used as no limit.
            rotate.SetAlternativeLerpOverridePitchAngularSpeedClamp(0f);
        }
        else
        {
            rotate.SetAlternativeLerpOverridePitchAngularSpeedClamp(360f);
        }
    }

    /// <summary>
    /// Thrust starts from the curve's value at time 0, and the angular clamp is set from the clamp
    /// curve at the same time.
    /// </summary>
    void BoostThrustBegin()
    {
        mBoostThrustCountup = 0.0f;
        mBoostThrustMostRecentThrust = BoostThrustCurve.Evaluate(mBoostThrustCountup);

        BoostThrustUpdateAngularSpeedClamp(mBoostThrustCountup);
    }

    void BoostThrustUpdate()
    {
        if (mBoostThrustMostRecentThrust != 0)
        {
            // Inside fixed update, Time.deltaTime returns the fixed step, so the countup is in
            // seconds.
            mBoostThrustCountup += Time.deltaTime;
            mBoostThrustMostRecentThrust = BoostThrustCurve.Evaluate(mBoostThrustCountup);

            if (mIsBoostTurnBackTriggered)
            {
                BoostThrustSetAngularSpeedClampFullyOnOrOff(true);
            }
            else
            {
                BoostThrustUpdateAngularSpeedClamp(mBoostThrustCountup);
            }

            // Curve reached zero: the clamp is lifted, and thrust stops advancing from the next
            // step on.
            if (mBoostThrustMostRecentThrust == 0)
            {
                BoostThrustSetAngularSpeedClampFullyOnOrOff(false);
            }
        }

        if (IsScreenPrintingBoostThrustUpdate)
        {
            var velocity = velocityCache.RigidbodyVelocityDeltaPhysics;
        }
    }

    public override void StateExit(CharState intoState)
    {
        // Captured before SetSubState(None) clears the sub-state; the jump parameters need it.
        bool exitedFromBoost = mSubState == SubStates.BoostForwards;
        // We need to keep the target and current values the same for when we enter idle again
        rotate.SetRotateTrendSign(0);
        // Resets the target pitch and the trend so the next swim entry starts without a leftover
        // rotation target.
        rotate.SetModelRootTargetPitchDeg(0);

        // Runs the current sub-state's exit work (ending transitions, stopping the boost attack)
        // and then the None entry work.
        SetSubState(SubStates.None);

        mPlayerAnimationEventHandler.ClearPermaFlag(animationEventQualifier2DSwimUnderwaterIntoEarlyEnd);
        logic.MyObjectEventDispatcher.Unsubscribe<PlayerMotionWaterLimitToSurface>(OnPlayerMotionWaterLimitToSurface);
        logic.MyObjectEventDispatcher.Unsubscribe<PlayerAttackSuccessful>(OnPlayerAttackSuccessful);
        BodyBend.Exit();

        // Jump exits snap rotations, clamp X speed and pass whether the jump came from a boost.
        if (intoState as PlayerState == states.State2DJump)
        {
            ForciblySetRotationsToAvoidGlitchyBlending();
            ClampExtremeXVelocity();
            mPlayerState2DJumpStateInputParameters.SetJumpingFromUnderwater(exitedFromBoost);
            states.State2DJump.StateInput = mPlayerState2DJumpStateInputParameters;
        }

        states.Common.CommonCarry.EnableEatAdditive();
        states.Common.Common2DSwimUnderwater.StateExitCheck(intoState, this);
        states.Common.Common2DMain.StateExitCheck(intoState, this);
    }

    void ClampExtremeXVelocity()
    {
        var velX = velocityCache.GetVelocityX();
        // With 8, an X velocity of -12 becomes -8, and values within ±8 are unchanged.
        var velXClamped = Mathf.Clamp(velX, -ExitToState2DJumpXVelocityClamp, ExitToState2DJumpXVelocityClamp);

        velocityCache.SetVelocityX(velXClamped);
    }

    void ForciblySetRotationsToAvoidGlitchyBlending()
    {
        float yaw;

        // A held D-pad direction wins. With no D-pad input, the current yaw is kept and flipped by
        // 180 when the pitch is strictly between 90 and 270, e.g. yaw 90 at pitch 200 becomes 270.
        if (inputStore.MoveStick.DPad.Left.IsHeld)
        {
            yaw = 270.0f;
        }
        else if (inputStore.MoveStick.DPad.Right.IsHeld)
        {
            yaw = 90.0f;
        }
        else
        {
            // No d-pad direction is held, so send them the way the are currently facing when we detected the jump input happen before releasing the stick
            yaw = rotate.GetCurrentYawDeg();
            float pitch = rotate.GetModelRootCurrentPitchDeg();
            bool isFacingPitchLeft = pitch > 90.0f && pitch < 270.0f;

            if (isFacingPitchLeft)
            {
                yaw += 180.0f;
            }
        }
        SetRotations(yaw, 0);
    }

    float ApplyDeadZoneToStickAngleAround90and270(float stickAngle, float deadZone)
    {
        // Clamp between 0...360 +90: -90...90 --> 0...180 & so 90...270 ---> 180...360
        stickAngle = MoveMath.DegClamp0To360(stickAngle - 90);

        // After the -90 shift, horizontal lies at 0 and 180. With a dead zone of 10, a stick angle
        // of 95 shifts to 5, below the range start of 10, so it maps to 0 and returns 90. A stick
        // angle of 180 shifts to 90, maps to 90 and returns 180 unchanged.
        if (stickAngle < 180)
            stickAngle = MoveMath.MapClamped(stickAngle, deadZone, 180 - deadZone, 0, 180);
        else
            stickAngle = MoveMath.MapClamped(stickAngle, 180 + deadZone, 360 - deadZone, 180, 360);

        // Correct back to original offset of extra 90 and return it
        return MoveMath.DegClamp0To360(stickAngle + 90);
    }
    /// <param name="signOfFacedDirectionInX">-1 for LEFT, +1 for RIGHT</param>
    float CalculateTargetPitchFromStickInput(float signOfFacedDirectionInX)
    {
        // Now rotate to the angle which faces exactly how the stick has been pressed;
        // Idea: keep it simple! The model root doesn't have a deadzone and the player always/
        // instantly faces the way the stick has been rotated to
        float targetPitch;

        // Once the player has release the stick we stop rotating so we don't go to be facing
        // 0 degrees as the StickAngle becomes 0 when released...
        if (inputStore.MoveStick.LastStickAngleSigned.isUpToDate)
        {
            // Used only while the stick reading is current. A released stick keeps the previous
            // target, since its angle would read 0.
            float targetPitchProposedLimited = MoveMath.DegClamp0To360(inputStore.MoveStick.LastStickAngleSigned.AngleDeg);
            float deadZonePitch;

            if (mIsDeadZoneEnabled)
            {
                deadZonePitch = ApplyDeadZoneToStickAngleAround90and270(targetPitchProposedLimited, HorizontalDeadZone);
            }
            else
            {
                deadZonePitch = targetPitchProposedLimited;
            }

            // For example, a stick angle of 0 passes the dead zone as 0 and becomes pitch 270, the
            // pitch other checks treat as facing the surface.
            targetPitch = MoveMath.DegClamp0To360(deadZonePitch - 90);

            // We need to know that the play is trying to face left or right because the targetPitch
            // is mirrored across the X - compare it with the Y to get the angle around the X depending
            // on the direction they are facing
            bool isFacingRight = signOfFacedDirectionInX > 0;
            // Facing left mirrors around 270 (540 minus the pitch). 270 stays 270, and 0 becomes
            // 180.
            if (!isFacingRight)
            {
                // The axiss angle is mirrored around the North point (360/0/-360)
                // which as you can see if you draw some right angles and spin them around is
                // (as 0-->[icw]-->180 & [icw]-->180-->360) is the same as the mirroring rule
                // we apply to the root.x so the player rotation root and stick match
                targetPitch = MoveMath.DegClamp0To360(270 + (270 - targetPitch));
            }
        }
        else
        {
            // No stick: Must have been released so the target should match the current so we stop rotating
            targetPitch = rotate.GetModelRootTargetPitchDeg();
        }

        return targetPitch;
    }
    float LimitTargetPitchUsingSurfaceLimiting(float targetPitch)
    {
        // Also sets mIsAtSurfaceMainlyFacingUpwards through the out parameter. The flag then
        // decides whether the motion deadzone percent is recomputed.
        float pitchTestAngleBy2 = LimitPitchWhenCloseToSurface(targetPitch, out mIsAtSurfaceMainlyFacingUpwards);

        if (mIsAtSurfaceMainlyFacingUpwards)
        {
            var latest = inputStore.MoveStick.StickHistory.GetLatestItem().AngleSigned;
            latest = Mathf.Abs(MoveMath.DegClampMinus180To180(latest));
            mIsAtSurfaceMainlyFacingUpwardsDeadzoneScaleMotionPercent = NearSurfaceDeadzoneMapStickAngleDegToSpeedPercent.MapClamped(latest);
        }

        // Applies only when flattening happened, the stick sits inside the motion deadzone (zero
        // percent), and the pitch was actually changed.
        if (mIsAtSurfaceMainlyFacingUpwards && mIsAtSurfaceMainlyFacingUpwardsDeadzoneScaleMotionPercent == 0 &&
            targetPitch != pitchTestAngleBy2)
        {

            // If "suddenly" we 'flatten', we need to avoid changing orientation so we add 180 deg to the targetPitch to keep it facing the way it used to be.
            float currentPitch = rotate.GetModelRootCurrentPitchDeg();
            float deltaAngle = Mathf.DeltaAngle(currentPitch, pitchTestAngleBy2);
            // Flips the flattened pitch when it is more than 90 from the current one. A current
            // pitch of 170 against a flattened 0 gives a delta of -170, so the result becomes 180.
            if (Mathf.Abs(deltaAngle) > 90)
            {
                pitchTestAngleBy2 = MoveMath.DegClamp0To360(pitchTestAngleBy2 + 180);
            }
        }

        return pitchTestAngleBy2;
    }

    /// <summary>
    /// Passing false skips surface limiting. The near-surface flags stay at the cleared values set
    /// at the top.
    /// </summary>
    void UpdateTargetRotationFromInput(bool isSurfaceLimitingEnabled = true)
    {
        mIsAtSurfaceMainlyFacingUpwards = false;
        mIsAtSurfaceMainlyFacingUpwardsDeadzoneScaleMotionPercent = 1.0f;

        // Yaw is set from the facing sign before the pitch is computed, because the pitch mapping
        // mirrors with that sign.
        var signOfFacedDirectionInX = rotate.GetSignOfFacedDirection2DInX();

        if (!mIsAtSurfaceMainlyFacingUpwards)
        {
            rotate.SetTargetYawFromDirection2D(signOfFacedDirectionInX);
        }

        float targetPitch = CalculateTargetPitchFromStickInput(signOfFacedDirectionInX);

        float finalTargetPitch;

        if (isSurfaceLimitingEnabled)
        {
            finalTargetPitch = LimitTargetPitchUsingSurfaceLimiting(targetPitch);
        }
        else
        {
            finalTargetPitch = targetPitch;
        }

        rotate.SetModelRootTargetPitchDeg(finalTargetPitch);  // Tell the rotation to rotate the model root...
    }

    float LimitPitchWhenCloseToSurface(float proposedPitch, out bool wasPitchLimited)
    {
        wasPitchLimited = false;
        // Works only within 2.4 of a known surface.
        if (!MyWaterStateMonitor.GetIsSurfacePositionValid() || MyWaterStateMonitor.GetYDistanceUnderwater() > FlattenRotationSurfaceDeltaMaxDistance)
        {
            return proposedPitch;
        }

        // Mathf.DeltaAngle gives the signed offset from 270 in -180..180. A value of exactly ±90
        // counts as outside and is left alone.
        var deltaPitch = Mathf.DeltaAngle(270, proposedPitch);
        if (Mathf.Abs(deltaPitch) >= FlattenRotationPitchDeltaMax)
        {
            return proposedPitch;
        }

        wasPitchLimited = true;
        // For example, a proposed pitch of 300 (offset +30) becomes 360, which wraps to 0; a pitch
        // of 250 (offset -20) becomes 180.
        if (deltaPitch >= 0)
        {
            proposedPitch = 270 + FlattenRotationPitchDeltaMax;
        }
        else
        {
            proposedPitch = 270 - FlattenRotationPitchDeltaMax;
        }
        return MoveMath.DegClamp0To360(proposedPitch);
    }

    void UpdateAnimationSpeedRelativetoInputStickOrMovementSpeed()
    {
        float value;
        var length = inputStore.MoveStick.InputVectorXZCameraAdjusted.magnitude;
        // Reads back last frame's value so the lerp can move smoothly from it.
        var currentBlendTreeSpeedMultLastFrame = mAnimator.GetFloat(PlayerAnimationHash.Parameter2DSwimUnderwaterBTSpeed.Hash);
        float target;
        // A moved stick drives the target blend speed. Otherwise the player's actual speed does,
        // so drifting still animates.
        if (length > 0)
        {
            // change the speed of the animation playback according to how fast the player has pressed
            target = MoveMath.MapClamped(length, 0f, 1f, SpeedToBlend.BlendMin, SpeedToBlend.BlendMax);
        }
        else
        {
            var velocity = velocityCache.GetVelocityMagnitude();
            target = MoveMath.MapClamped(velocity, SpeedToBlend.SpeedMin, SpeedToBlend.SpeedMax, SpeedToBlend.BlendMin, SpeedToBlend.BlendMax);
        }

        value = AnimationSwimSpeedLerp.Towards(currentBlendTreeSpeedMultLastFrame, target, 1.0f);

        mAnimator.SetFloat(PlayerAnimationHash.Parameter2DSwimUnderwaterBTSpeed.Hash, value);
    }



    /// <summary>
    /// Turns stick extent and boost thrust into a per-second push along forward, adds it for this
    /// step, caps the speed and applies only the X/Y difference. For example, with SwimSpeedSlowest
    /// 5 and a MaxSpeed of 25, a half stick pushes 15 per second.
    /// </summary>
    void FixedUpdateMotionBasedOnCurrentRotationAndStickExtent(Vector3 forward, float scaleMotionPercent, bool useMaxStickExtent = false, bool isRotatingVelocityToForwards = true)
    {
        // Get the amount player has moved the stick - if you can, move the player forwards
        if (IsNewMotionSystemEnabled)
        {
            var stickMagnitude = inputStore.MoveStick.InputVectorXZCameraAdjusted.magnitude;
            if (useMaxStickExtent)
            {
                stickMagnitude = 1.0f;
            }
            else
            {
                // Non-boost motion is scaled by the near-surface deadzone percent, which is 1
                // unless the pitch was flattened this frame.
                stickMagnitude = stickMagnitude * mIsAtSurfaceMainlyFacingUpwardsDeadzoneScaleMotionPercent;
            }

            stickMagnitude = stickMagnitude * scaleMotionPercent;
            var startingMagnitude = 0f;

            if (stickMagnitude > 0)
            {
                startingMagnitude = MoveMath.MapClamped(stickMagnitude, 0, 1.0f, SwimSpeedSlowest, SwimSpeedFastest.MaxSpeed); // Matches D-Pad speed
            }

            // Thrust is added even with a centred stick, so a boost pushes forward regardless of
            // input.
            startingMagnitude += mBoostThrustMostRecentThrust;

            Vector3 deltaMotion = forward * (startingMagnitude * Time.deltaTime);
            Vector3 proposedVelocityNew;

            var currentVelocity = velocityCache.GetVelocity();
            var deltaPositionRigidbody = velocityCache.RigidbodyVelocityDeltaPhysics;

            // When the rigidbody reports almost no physics velocity delta (under 0.01), the
            // existing speed is re-pointed along forward before the push is added. This stops the
            // swim from sliding sideways.
            if (isRotatingVelocityToForwards && deltaPositionRigidbody.magnitude < 0.01f)
            {
                var velocityPrior = forward.normalized * currentVelocity.magnitude;
                proposedVelocityNew = velocityPrior + deltaMotion;
            }
            else
            {
                proposedVelocityNew = currentVelocity + deltaMotion;
            }

            if (proposedVelocityNew.sqrMagnitude > SwimSpeedMaxLimit * SwimSpeedMaxLimit)
            {
                proposedVelocityNew = proposedVelocityNew.normalized * SwimSpeedMaxLimit;
            }

            // Only the difference from the current velocity is applied, so the cap works without
            // overwriting velocity set elsewhere. Z is dropped to keep motion in the 2D plane.
            var finalProposedDeltaMotion = proposedVelocityNew - currentVelocity;
            finalProposedDeltaMotion.z = 0f;

            velocityCache.AddToVelocity(finalProposedDeltaMotion);
        }
        else
        {
            // Get the amount player has moved the stick - if you can, move the player forwards
            var stickMagnitude = inputStore.MoveStick.InputVectorXZCameraAdjusted.magnitude;
            if (useMaxStickExtent)
            {
                stickMagnitude = 1.0f;
            }
            else
            {
                stickMagnitude = stickMagnitude * mIsAtSurfaceMainlyFacingUpwardsDeadzoneScaleMotionPercent;
            }

            stickMagnitude = stickMagnitude * scaleMotionPercent;
            var startingMagnitude = 0f;

            if (stickMagnitude > 0)
            {
                startingMagnitude = MoveMath.MapClamped(stickMagnitude, 0, 1.0f, SwimSpeedSlowest, SwimSpeedFastest.MaxSpeed); // Matches D-Pad speed
            }

            startingMagnitude += mBoostThrustMostRecentThrust;

            Vector3 deltaMotion = forward * (startingMagnitude * Time.deltaTime);
            var existingVelocity = velocityCache.GetVelocity();
            // Old path: the push is always added to the existing velocity as is, with no
            // re-pointing.
            var proposedVelocity = (existingVelocity + deltaMotion);

            if (proposedVelocity.sqrMagnitude > SwimSpeedMaxLimit * SwimSpeedMaxLimit)
            {
                proposedVelocity = proposedVelocity.normalized * SwimSpeedMaxLimit;
            }

            var finalProposedDeltaMotion = proposedVelocity - existingVelocity;
            finalProposedDeltaMotion.z = 0f;

            velocityCache.AddToVelocity(finalProposedDeltaMotion);
        }
    }

    /// <summary>
    /// Runs the exit work of the current sub-state, then the entry work of the new one, then stores
    /// it. Setting the same sub-state again repeats both.
    /// </summary>
    void SetSubState(SubStates newState)
    {
        switch (mSubState)
        {
            // Leaving None is the per-entry initialisation, reached from StateEnter.
            case SubStates.None:
                mDeltaPitchLastTime = 0f;
                mAbsDeltaPitchLastTime = 0f;

                mSwimConsistentRotationMode = SwimConsistentRotationModes.None;
                SetSwimConsistentRotationMode(SwimConsistentRotationModes.DefaultNoConsistentRotation);

                mIsAtSurfaceMainlyFacingUpwards = false;

                // Turned off again when None is entered on StateExit.
                logic.MyPlayerAttackable.SetRecoveryWindowModeExtended(true);

                BoostThrustReset();
                break;

            case SubStates.RotateReverseDirection:

                RotateReverseDirection.End();
                BodyBend.Reset();
                // Loads the body-bend pause and the turn cool-down. The new motion system also
                // stops the player dead after the turn.
                mIgnoreRotationSpeedForBodyBendCountdown = Turn180CompletedIgnoreRotationSpeedForBodyBendDuration;
                mIgnoreTurn180Countdown = Turn180IgnoreTriggerDuration;
                if (IsNewMotionSystemEnabled)
                {
                    velocityCache.SetVelocity(Vector3.zero);
                }
                break;

            case SubStates.RotateGoUpright:

                RotateGoUpright.End();
                // The upright roll also loads the turn cool-down, but not the body-bend pause.
                mIgnoreTurn180Countdown = Turn180IgnoreTriggerDuration;
                break;
            case SubStates.BoostForwards:
                PlayerAnimationHash.ParameterIsSwimBoostAttackActive.SetBool(mAnimator, false);
                DeactivateAttack();
                mIsBoostTurnBackTriggered = false;
                break;
        }

        switch (newState)
        {
            case SubStates.Idle:
                PlayerAnimationHash.ParameterAnimationSubStateSwimUnderwater.SetInt(mAnimator, AnimationSubStates.Goto2DSwimUnderwaterIdle);
                break;

            case SubStates.DefaultMotion:
                PlayerAnimationHash.ParameterAnimationSubStateSwimUnderwater.SetInt(mAnimator, AnimationSubStates.Goto2DSwimUnderwaterMotion);
                break;

            case SubStates.RotateReverseDirection: // Turn 180           
                PlayerAnimationHash.ParameterAnimationSubStateSwimUnderwater.SetInt(mAnimator, AnimationSubStates.Goto2DSwimUnderwaterTurn180);
                RotateReverseDirection.Begin(rotate, 0, false);
                // Cancels any boost thrust, so a turn-back out of a boost starts without thrust or
                // the turn-back latch.
                BoostThrustReset();
                break;

            case SubStates.RotateGoUpright:
                var blend = mAnimator.GetFloat(PlayerAnimationHash.Parameter2DSwimUnderwaterBTSpeed.Hash);
                // A fast swimmer keeps the swim animation while the roll runs only on the model
                // root.
                if (blend < TriggerAnimationMaxThreshold)
                {
                    PlayerAnimationHash.ParameterAnimationSubStateSwimUnderwater.SetInt(mAnimator, AnimationSubStates.Goto2DSwimUnderwaterGoUpright);
                }

                RotateGoUpright.Begin(rotate, 180, true);
                break;

            case SubStates.BoostForwards:
                PlayerAnimationHash.ParameterAnimationSubStateSwimUnderwater.SetInt(mAnimator, AnimationSubStates.Goto2DSwimUnderwaterBoost);
                // The boost animation variant depends on having the upgrade ability.
                PlayerAnimationHash.ParameterIsSwimBoostAttackActive.SetBool(mAnimator, MyPlayerAbilities.HasAbility(SwimBoostUpgradeAbilityID));
                mBoostPreAttackStartCountdown = BoostPreAttackStartDuration;
                mBoostPreThrustCountdown = BoostPreThrustDuration;
                break;
            case SubStates.None:
                SetSwimConsistentRotationMode(SwimConsistentRotationModes.None);
                logic.MyPlayerAttackable.SetRecoveryWindowModeExtended(false);
                // Guarded because the animator may already be inactive when the state is left.
                if (mAnimator.isActiveAndEnabled)
                {
                    PlayerAnimationHash.ParameterAnimationSubStateSwimUnderwater.SetInt(mAnimator, AnimationSubStates.None);
                }
                break;
        }

        mSubState = newState;
    }

    /// <summary>
    /// Snaps target and current together, so no rotation blend plays from the old orientation.
    /// </summary>
    void SetRotations(float yaw, float pitch)
    {
        rotate.SetTargetAndCurrentYaw(yaw);
        rotate.ResetModelRootCurrentAndTargetPitch(pitch);
    }

    #endregion

    #region Batle
    private void OnPlayerAttackSuccessful(PlayerAttackSuccessful eventParams)
    {
        if (mSubState == SubStates.BoostForwards)
        {
            // Only hits after thrust has begun flag the velocity restore. Hits during the wind-up
            // are ignored here.
            if (mBoostPreThrustCountdown == 0)
            {
                mApplyPreviousBoostVelocity = true;
            }
        }
    }

    /// <summary>
    /// Chooses between the ability and the plain attack; DeactivateAttack makes the same check.
    /// </summary>
    void ActivateAttack()
    {
        if (MyPlayerAbilities.HasAbility(SwimBoostUpgradeAbilityID))
        {
            MyPlayerAbilities.ActivateAbility(SwimBoostUpgradeAbilityID);
        }
        else
        {
            MyPlayerAttacker.StartAttack(AttackTypes.SwimBoost);
        }
    }

    /// <summary>
    /// Start and stop go to the same system as long as the ability does not change during the
    /// boost.
    /// </summary>
    void DeactivateAttack()
    {
        if (MyPlayerAbilities.HasAbility(SwimBoostUpgradeAbilityID))
        {
            MyPlayerAbilities.DeactivateAbility(SwimBoostUpgradeAbilityID);
        }
        else
        {
            MyPlayerAttacker.StopAttack(AttackTypes.SwimBoost);
        }
    }
    #endregion

    // This function calculates how the model root is rotates (bends) the body the Player's root
    public float CalculateRotationSpeedForBodyBend()
    {
        // After the 180 turns, we ignore stick speed for a short period to make the Player bend backwards a teeny bit which masks
        // the fact because the physics constraints are relaxed, the Player model root can swing a huge amount and then 
        // solidify at the front so it doesn't 'tear' visually as much
        if (MoveMath.CountdownToZeroStatus(ref mIgnoreRotationSpeedForBodyBendCountdown) > 0)
        {
            // Zero maps to the bend midpoint in BodyBendSettings.Update.
            return 0;
        }

        // We feed in the direction of change multiplied by the stick speed (so move fast left, the body bends fast left).
        return CalculateStickRotationalSpeedPer60Hz();
    }

    // We use these numbers to drive the bodyBend (speed *) which is a clamped number,
    // to decide how much the Player's root model bends its body when the user moves the stick
    public float CalculateStickRotationalSpeedPer60Hz()
    {
        StickHistory stickHistory = inputStore.MoveStick.StickHistory;
        StickHistory.HistoryRotateStats historyRotateStats = stickHistory.GetHistoryStats();

        float negativeDirectionSpeed = historyRotateStats.Analysis.Negative.SpeedPerSecond;
        float positiveDirectionSpeed = historyRotateStats.Analysis.Positive.SpeedPerSecond;

        // Adds the two directional speeds from the stick history analysis into a single value.
        float bodyBendAmt = negativeDirectionSpeed + positiveDirectionSpeed;


        // Converted to degrees per 60 Hz frame and signed by the facing direction. A sum of 600
        // deg/s gives 10, or -10 when facing left.
        return (bodyBendAmt * (1.0f / 60.0f)) * rotate.GetSignOfFacedDirection2DInX();
    }

    #region Structs for rotation and animation
    [Serializable]
    public struct RotationDegrees
    {
        public float yaw;
        public float pitch;
    }

    [Serializable]
    public struct RotationTransition
    {
        public DevBool IsDrawingTransition;

        [Tooltip("The duration of the rotation")]
        public float TransitionDuration;

        [NonSerialized, HideInInspector]
        public RotationDegrees EndRotationD;

        /// <summary>
        /// Quaternion start and end of the slerp. The RotationDegrees values record the yaw/pitch
        /// used to restore normal rotation in End.
        /// </summary>
        Quaternion mBeginRotationQ;
        Quaternion mEndRotationQ;
        RotationDegrees mBeginRotationD;

        float mTransitionCountdown;

        /// <summary>
        /// True for the upright roll. It reapplies pitch changes made since Begin on top of the
        /// slerp each frame.
        /// </summary>
        bool mIsUpdatingWRTCurrentRotation;

        #region Used to update the turn transitions every frame
        [NonSerialized]
        PlayerRotate mRotate;

        /// <summary>
        /// Picks whichever of 90 or 270 is nearer the given yaw. A tie returns 270.
        /// </summary>
        float GetClosest90or270(float angleDeg)
        {
            float diff90 = Mathf.Abs(Mathf.DeltaAngle(angleDeg, 90));
            float diff270 = Mathf.Abs(Mathf.DeltaAngle(angleDeg, 270));

            if (diff90 < diff270)
                return 90.0f;

            return 270.0f;
        }

        /// <summary>
        /// Setup the required rotation for a rotation transition (i.e. the transition from pitch to 180/0 or facing to to fixing raft orientation when upside down)
        /// </summary>
        public void Begin(PlayerRotate rotate, float endPitchAdd, bool isUpdatingWRTCurrentRotation)
        {
            // Records the start, works out the end yaw and pitch, builds the end quaternion, and
            // overrides the model root rotation from now until End.
            mRotate = rotate;
            mIsUpdatingWRTCurrentRotation = isUpdatingWRTCurrentRotation;

            // If we are upside down or top side up, we need to choose 90 or 270 as our visible right/left direction
            // #1 obvious solution: choose based on if they are already facing left or right
            float closest90or270 = GetClosest90or270(mRotate.GetCurrentYawDeg());
            mBeginRotationD.yaw = closest90or270;
            mBeginRotationD.pitch = mRotate.GetModelRootCurrentPitchDeg();

            // The end yaw is always the snapped begin yaw flipped by 180, e.g. 90 becomes 270.
            EndRotationD.yaw = MoveMath.DegClamp0To360(mBeginRotationD.yaw + 180);

            // The end pitch is endPitchAdd minus the begin pitch. With 0 and a begin pitch of 30
            // it is 330; with 180 and a begin pitch of 200 it is -20, which wraps to 340.
            EndRotationD.pitch = MoveMath.DegClamp0To360(endPitchAdd - mBeginRotationD.pitch);

            mBeginRotationQ = mRotate.GetModelRootRotation();

            Quaternion q = mBeginRotationQ;
            bool beginD90 = endPitchAdd == 0;
            // An end pitch of 0 marks the reverse turn, which flips about the model's local up.
            // Otherwise the flip is the upright roll about its local forward.
            Vector3 axis = beginD90 ? Vector3.up : Vector3.forward; // whether player is facing direction or up - pitch is globally forward...
            Vector3 transAxis = q * axis;
            // The end rotation is the begin rotation turned 180 degrees about that axis, expressed
            // in world space.
            mEndRotationQ = Quaternion.AngleAxis(180f, transAxis) * q;

            // Applied at once, so the first frame of the transition matches the model's current
            // look.
            mRotate.SetOverrideModelRootRotation(mBeginRotationQ);

            mTransitionCountdown = TransitionDuration;
        }

        public Quaternion ApplyCurrentPitchToRotationQ(Quaternion rotationQ)
        {
            // end the pitch, 180, so for the first frame of this the orientation looks exactly the same!
            Vector3 axis = Vector3.right;
            // Rotates about the begin rotation's local right axis by how far the current pitch has
            // moved since Begin.
            Vector3 transAxis = mBeginRotationQ * axis;

            float trans = mRotate.GetModelRootCurrentPitchDeg() - mBeginRotationD.pitch;
            rotationQ = Quaternion.AngleAxis(trans, transAxis) * rotationQ;


            return rotationQ;
        }

        public bool Update()
        {
            // Reports completion once the countdown has run out, and the final pose is still
            // applied on that same call.
            bool transitionIsComplete = MoveMath.CountdownToZero(ref mTransitionCountdown);

            // Progress from 0 to 1. With a duration of 0.5 and 0.2 left, t is 0.6.
            float t = 1 - (mTransitionCountdown / TransitionDuration);

            Quaternion rotationQ = Quaternion.SlerpUnclamped(mBeginRotationQ, mEndRotationQ, t);

            if (mIsUpdatingWRTCurrentRotation)
                rotationQ = ApplyCurrentPitchToRotationQ(rotationQ);

            mRotate.SetOverrideModelRootRotation(rotationQ);

            if (IsDrawingTransition)
            {
                Vector3 A1 = mBeginRotationQ * Vector3.forward;
                Vector3 A2 = mEndRotationQ * Vector3.forward;
                Vector3 A3 = rotationQ * Vector3.forward;

                Vector3 B1 = mBeginRotationQ * Vector3.right;
                Vector3 B2 = mEndRotationQ * Vector3.right;
                Vector3 B3 = rotationQ * Vector3.right;
            }

            return transitionIsComplete;
        }

        public void End()
        {
            // Gives rotation control back before the yaw and pitch are rewritten, so the normal
            // rotation resumes from the end pose.
            mRotate.SetOverrideModelRootRotationDisable();

            // Once we return override off and return to normal rootmodel rotation,
            // the model root will be facing yaw+180 pitch 0
            mRotate.SetTargetAndCurrentYaw(EndRotationD.yaw);

            // Finally, reset the player so they exit this transition back to normal root model health on whatever orientation the root model began with
            if (mIsUpdatingWRTCurrentRotation)
                mRotate.ResetModelRootCurrentAndTargetPitch(180 - mRotate.GetModelRootCurrentPitchDeg());
            else
            {
                // The reverse turn snaps to the stored end pitch and mirrors the old target about
                // 180. For example, a target of 300 becomes -120.
                var temp = mRotate.GetModelRootTargetPitchDeg();
                mRotate.ResetModelRootCurrentAndTargetPitch(EndRotationD.pitch);
                mRotate.SetModelRootTargetPitchDeg(180 - temp);
            }
        }
        #endregion

    }
    /// <summary>
    /// Drives the animator's vertical bend parameter, in 0..1 with 0.5 as neutral, from the stick
    /// rotation speed, easing toward the target with two different lerps.
    /// </summary>
    [Serializable]
    public class BodyBendSettings
    {
        [Header("Development")]
        [Tooltip("Enable this to allow tweaking in the Inspector")]
        public DevBool IsManualTargetTweakingEnabled;
        public DevBool IsLoggingDeltaAngleToTargetBend;
        public DevBool IsLoggingBendLerpResults;
        public DevBool IsScreenPrintingBendLerpResults;

        [Header("Bend change rate when some Target bend required (not 0.5)")]
        public MoveLerpV2 LerpSomeBend;
        [Header("Bend change rate when no Target bend required (0.5)")]
        public MoveLerpV2 LerpNoBend;

        /// <summary>
        /// Serialized so the live values can be watched or tweaked in the Inspector. Manual
        /// tweaking stops Update from overwriting the target.
        /// </summary>
        [Range(0f, 1.0f), SerializeField]
        float mCurrentBend = 0.0f;
        [Range(0f, 1.0f), SerializeField]
        float mTargetBend = 0.0f;

        Animator mAnimator;

        [Header("Range +/- to map to 0.0 to 1.0 for animation"), Tooltip("We take the delta angle and map it so that [0, Range] maps to [0.5, 1.0]")]
        public float MapDeltaAngleToHalfRange = 20;

        public float BodyBendAngularSpeedIgnoreMin = 1.0f;

        public void Update(float targetRotationSpeedPer60Hz, bool isDisabled = false, float minBend = 0, float maxBend = 1)
        {
            if (!IsManualTargetTweakingEnabled)
            {
                if (isDisabled)
                {
                    mTargetBend = 0.5f;
                }
                else
                {
                    // Speeds below 1 per 60Hz count as no rotation, with the sign kept. Larger
                    // magnitudes are scaled into ±20.
                    var rotAmt = MoveMath.MapClampedSignAware(targetRotationSpeedPer60Hz, BodyBendAngularSpeedIgnoreMin, MapDeltaAngleToHalfRange, 0, MapDeltaAngleToHalfRange); ;
                    // The mapping is inverted, so positive rotation bends toward minBend. A
                    // rotation amount of 0 gives the midpoint, 0.5, and +20 gives minBend.
                    mTargetBend = MoveMath.MapClamped(rotAmt, -MapDeltaAngleToHalfRange, MapDeltaAngleToHalfRange, maxBend, minBend);
                }
            }

            // An exact 0.5 target means no bend is wanted and uses the separate return-to-neutral
            // rate.
            if (mTargetBend == 0.5f)
            {
                var next = LerpNoBend.Towards(mCurrentBend, mTargetBend, Time.deltaTime);
                mCurrentBend = next;
            }
            else
            {
                var next = LerpSomeBend.Towards(mCurrentBend, mTargetBend, Time.deltaTime);
                mCurrentBend = next;
            }

            if (IsScreenPrintingBendLerpResults)
            {
                var diff = Mathf.Abs(mTargetBend - mCurrentBend);
            }

            WriteCurrentToAnimationParameter();
        }
        public void Enter(PlayerRotate rotate, Animator animator)
        {
            mAnimator = animator;

            Reset();
        }

        /// <summary>
        /// Snaps both values to neutral at once and writes them, so entry, exit and the end of a
        /// reverse turn show no leftover bend.
        /// </summary>
        public void Reset()
        {
            mTargetBend = mCurrentBend = 0.5f;

            WriteCurrentToAnimationParameter();
        }

        public void Exit()
        {
            Reset();
        }

        void WriteCurrentToAnimationParameter()
        {
            // Skipped when the animator is inactive, which can happen on exit.
            if (mAnimator.isActiveAndEnabled)
            {
                mAnimator.SetFloat(PlayerAnimationHash.Parameter2DSwimUnderwaterBTVerticalDirection.Hash, mCurrentBend);
            }
        }
    }


    /// <summary>
    /// Maps the blend speed from stick extent or from velocity. Both use the same
    /// BlendMin..BlendMax output range.
    /// </summary>
    [Serializable]
    public struct AnimatorSpeedToBlendSettings
    {
        public float SpeedMin;
        public float SpeedMax;
        [Space(5)]
        public float BlendMin;
        public float BlendMax;
    }

    #endregion
}
