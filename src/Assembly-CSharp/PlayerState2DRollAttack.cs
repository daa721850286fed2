/*
 * Implements the 2D variant of the roll attack on top of the shared roll-attack state, handling
 * side-scrolling direction, facing, 2D transitions and handoff into jump, fall, rebound and
 * slip-slope states. Per-entry flags are captured in StateEnter and read later while applying the
 * start speed and on exit. The roll's top speed is scaled down when rolling uphill on a steep
 * enough slip surface. On exit into the 2D jump, a single reused jump-input object is filled so
 * the jump either keeps the roll going or allows only a short attack grace. Collision handling can
 * flip the roll in place or hand off to the rebound state.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class PlayerState2DRollAttack : PlayerStateRollAttack
{
    /// <summary>
    /// Speed set used for the starting speed instead of the current maximum when the roll is
    /// entered directly from the 2D crouch state.
    /// </summary>
    public SpeedSet Speed2DRollAttackFromCrouch;

    /// <summary>
    /// Maps how steep an uphill slip slope is (0 at the slip tolerance angle, 1 at the forced-slip
    /// angle) to how much of the roll speed is removed; a value of 1 stops the roll entirely.
    /// </summary>
    public AnimationCurve SlipSlopeSurfaceSpeedScalarCurve;

    [Header("On Collision with solid objects - 2D Only")]
    [Tooltip("If the attack is pressed just prior to collision then the player can rebound in the roll move.")]
    public float OnCollisionRollReboundRecentAttackPressDuration = 0.2f;

    /// <summary>
    /// Debug toggle tied to the tall-wall ray check below.
    /// </summary>
    public DevBool IsDrawingReboundOffTallWall;

    [Space(20f)]
    [Tooltip("If we think the wall ahead is a low wall not a solid one then we avoid the rebound. Value used when the player is grounded.")]
    public float ReboundOffTallWallGroundedRayStartOffsetY = 0.8f;

    [Tooltip("If we think the wall ahead is a low wall not a solid one then we avoid the rebound. Value used when the player is in the air.")]
    public float ReboundOffTallWallNotGroundedRayStartOffsetY = 1.3f;

    [Tooltip("On collision rebound parameters")]
    [Space(20f)]
    public PlayerState2DRollRebound.StateInputParameters State2DRollReboundInput;

    [Header("2D Roll Attack")]
    [Tooltip("How soon before Buddy Slam impact the button can be pressed to initiate the boosted roll.")]
    public float PressFor2DRollAttackFromGroundPoundRecentDuration = 0.35f;

    [Header("Enter Jump with attack grace (*NOT* related to Maintaining Roll in Jump)")]
    [Tooltip("Initial period where entering the jump does *not* use a grace period.")]
    public float RollToJumpAttackGraceInitialNoGraceAllowedDuration;

    public float RollToJumpRollAttackGraceDuration = 0.1f;

    [Space(10f)]
    private float mRollToJumpAttackGraceInitialNoGraceAllowedCountdown;

    /// <summary>
    /// Captured on entry and read by ApplyInitialSpeedAndDirection to pick the crouch speed set.
    /// </summary>
    private bool mFromCrouch;

    /// <summary>
    /// Set when a jump keeps the roll alive; read by the fall and jump states through the public
    /// accessors below to decide whether to fall again or re-enter the roll.
    /// </summary>
    private bool mIsRollAttackActiveBeyondOriginalState;

    /// <summary>
    /// Allocated once in StateStart and refilled on every exit into the jump, so the jump state
    /// always receives this same instance.
    /// </summary>
    private PlayerState2DJump.StateInputParameters mPlayerState2DJumpStateInputParameters;

    [Header("Turning during the roll attack")]
    [Tooltip("The duration (from the start) until we allow the player to slide turn.")]
    public float WaitBeforeCheckingSlideTurnDuration2D = 0.65f;

    /// <summary>
    /// The overrides from here down supply the 2D-specific states, rotate modes, animation
    /// qualifier and timings that the shared roll-attack logic calls into.
    /// </summary>
    public override bool IsRollAttackActiveBeyondOriginalState
    {
        get
        {
            return this.mIsRollAttackActiveBeyondOriginalState;
        }
    }

    public override void SetRollAttackActiveBeyondOriginalState(bool isActive)
    {
        this.mIsRollAttackActiveBeyondOriginalState = isActive;
    }

    protected override PlayerRotate.Modes StateRotateMode
    {
        get
        {
            return PlayerRotate.Modes.Mode2DPlayWithoutSettingTargetYaw;
        }
    }

    protected override PlayerRotate.Modes StateExitRotateMode
    {
        get
        {
            return PlayerRotate.Modes.Mode2DDefault;
        }
    }

    protected override string animationEventQualifierRollAttackOutOfEnd
    {
        get
        {
            return "2DRollAttackOutOfEnd";
        }
    }

    protected override PlayerState StateBasicAttack
    {
        get
        {
            return this.states.State2DBasicAttack;
        }
    }

    protected override PlayerState StateJump
    {
        get
        {
            return this.states.State2DJump;
        }
    }

    protected override bool HasLimitedHeadroom
    {
        get
        {
            // Reports limited headroom so the shared logic can account for a low ceiling.
            return this.logic.Headroom.IsAvailableHeadroomLimited();
        }
    }

    protected override bool HasToSetStateToExitState
    {
        get
        {
            return this.states.State2DCrouch.IsMoveActivated();
        }
    }

    protected override bool IsRestartRollFromTimedPressEnabled
    {
        get
        {
            return true;
        }
    }

    protected override float WaitBeforeCheckingSlideTurnDuration
    {
        get
        {
            return this.WaitBeforeCheckingSlideTurnDuration2D;
        }
    }

    public override void StateStart()
    {
        base.StateStart();
        // Created here rather than per exit so StateExit can reuse it without allocating.
        this.mPlayerState2DJumpStateInputParameters = new PlayerState2DJump.StateInputParameters();
    }

    public override void StateEnter(CharState fromState)
    {
        // Must be recorded before base.StateEnter so the crouch check is ready for the rest of the
        // entry.
        this.mFromCrouch = (fromState == this.states.State2DCrouch);
        EventDispatcher<PlayerRollEvent>.Dispatch();
        this.mRollToJumpAttackGraceInitialNoGraceAllowedCountdown = this.RollToJumpAttackGraceInitialNoGraceAllowedDuration;
        base.StateEnter(fromState);
    }

    public override void StateUpdate()
    {
        MoveMath.CountdownToZero(ref this.mRollToJumpAttackGraceInitialNoGraceAllowedCountdown);
        base.StateUpdate();
    }

    public override void StateFixedUpdate()
    {
        base.StateFixedUpdate();

        if (this.statesCommon.Common2DTransitions.EvaluateFixedUpdateTransitions())
        {
            return;
        }

    }

    private void SetupToEnterJumpMaintainingCurrentRollAnimation()
    {
        // Passes a far larger grace value than RollToJumpRollAttackGraceDuration, so the jump
        // treats the roll attack as continuing rather than briefly lingering.
        this.mPlayerState2DJumpStateInputParameters.SetupForRollAttackGracePeriod(86400f);

        this.SetRollAttackActiveBeyondOriginalState(true);
        // Only the dive-in and boost-from-stationary substates move the animator roll substate to
        // 2; other substates leave it unchanged.
        switch (this.SubState)
        {
            case PlayerStateRollAttack.SubStates.YookaDiveIntoAndSingleLoopGrace:
            case PlayerStateRollAttack.SubStates.ImmediateBoostFromStationary:
                PlayerAnimationHash.ParameterAnimationSubStateRollAttack.SetInt(this.PlayerAnimator, 2);
                break;
        }
    }

    public override void StateExit(CharState intoState)
    {
        bool didEnterJumpState = (intoState == this.states.State2DJump);
        if (didEnterJumpState)
        {
            // Keeps the roll going only if the holding-roll setting is active and the roll is not
            // already in its out-of animation; otherwise the jump gets only the short timed grace.
            if (this.IsSettingActiveHoldingRollMaintainsRolling && (this.SubState != SubStates.RollOutOf))
            {
                this.SetupToEnterJumpMaintainingCurrentRollAnimation();
            }
            else
            {
                this.mPlayerState2DJumpStateInputParameters.SetupForRollAttackGracePeriod(this.RollToJumpRollAttackGraceDuration);
            }

            // Must be assigned before base.StateExit so the jump state has its input when it
            // starts.
            this.states.State2DJump.StateInput = this.mPlayerState2DJumpStateInputParameters;
        }

        base.StateExit(intoState);
    }

    protected override float GetMaxRollSpeed(SpeedSet speedSet)
    {
        float speed = base.GetMaxRollSpeed(speedSet);
        // Example: a base maximum of 10 on a slope giving a scalar of 0.5 yields a roll speed of
        // 5.
        speed *= this.GetRollSpeedScalarForSurface();
        return speed;
    }

    /// <summary>
    /// Returns 1 (no change) when airborne, when the surface has no movement settings, when the
    /// slope is below SlipSlopeAngleTolerance, or when rolling downhill. Example: tolerance 20,
    /// forced angle 40, slope 30 gives a normalised 0.5; if the curve returns 0.4, Lerp(1, 0, 0.4)
    /// gives a scalar of 0.6.
    /// </summary>
    private float GetRollSpeedScalarForSurface()
    {
        if (!this.ground.IsGrounded)
            return 1f;

        ObjectSurfaceMovementSettings settings = MyObjectSurfaceTracker.SurfaceMovementSettings;
        if (!settings)
            return 1f;

        float result = 1f;
        float slopeAngleDeg = this.ground.GetGroundedSlopeAngleDeg();
        if (slopeAngleDeg >= settings.SlipSlopeAngleTolerance)
        {
            Vector3 downhillOnFlatDirection = this.ground.GetDownhillDirection2D(Vector3.zero);
            // A negative dot product means the roll direction opposes the downhill direction, so
            // the player is rolling uphill.
            if (Vector3.Dot(downhillOnFlatDirection, this.RollDirection) < 0f)
            {
                float normalisedValue = MoveMath.MapClamped(slopeAngleDeg, settings.SlipSlopeAngleTolerance, settings.ForceSlipSlopeAtAngle, 0f, 1f);
                float scaleAmount = this.SlipSlopeSurfaceSpeedScalarCurve.Evaluate(normalisedValue);
                // Mathf.Lerp clamps its factor, so curve outputs above 1 give 0 and outputs below
                // 0 give 1.
                result *= Mathf.Lerp(1f, 0f, scaleAmount);
            }
        }

        return result;
    }
    
    protected override void CommonMainStateEnterCheck(CharState fromState)
    {
        this.states.Common.Common2DMain.StateEnterCheck(fromState, this);
        // Rope proximity grab blending is turned off for the whole roll and turned back on in
        // CommonMainStateExitCheck.
        this.swingingRope.ProximityGrabPoseBlendingSetEnable(false);
    }

    protected override void CommonMainStateExitCheck(CharState intoState)
    {
        this.swingingRope.ProximityGrabPoseBlendingSetEnable(true);
        this.states.Common.Common2DMain.StateExitCheck(intoState, this);
    }

    public override Vector3 CalculateInitialDirection(bool isConsideringStickInput)
    {
        // In 2D only the X sign matters: the stick (falling back to current rotation) when input
        // is considered, otherwise the current facing, so the result points along positive or
        // negative X.
        float faceValue = isConsideringStickInput
            ? PlayerStateHelper.Calculate2DDirectionFromStickElseFromRotation(this)
            : this.rotate.GetSignOfFacedDirection2DInX();

        return Vector3.right * faceValue;
    }

    protected override void ApplyInitialSpeedAndDirection(bool isRollStartingUp)
    {
        float speed;

        if (this.mFromCrouch)
        {
            // Entering from crouch uses the dedicated crouch speed set; the slope scalar still
            // applies through GetMaxRollSpeed.
            speed = this.GetMaxRollSpeed(this.Speed2DRollAttackFromCrouch);
        }
        else
        {
            speed = this.GetCurrentMaxRollSpeed();
        }

        // The velocity is applied along the slope and the target yaw follows the roll direction's
        // X sign.
        this.motion.SetVelocityXAccountingForSlope(this.RollDirection.x * speed);
        this.rotate.SetTargetYawFromDirection2D(this.RollDirection.x);
    }

    protected override bool BasicAttackAreStateEnterConditionsValid()
    {
        return this.states.State2DBasicAttack.AreStateEnterConditionsValid();
    }

    protected override bool IsPlayerInputPressingOppositeDirectionToMovement()
    {
        Vector3 inputVector = this.inputStore.MoveStick.InputVectorXZCameraAdjusted;
        // No horizontal input never counts as opposing.
        if (inputVector.x == 0f)
        {
            return false;
        }

        // Mathf.Sign returns 1 for 0, so with zero X velocity any leftward input counts as
        // opposite and any rightward input does not.
        return Mathf.Sign(inputVector.x) != Mathf.Sign(velocityCache.GetVelocityX());
    }

    protected override bool IsPressingDirectionToEarlyOutToRun()
    {
        return this.inputStore.MoveStick.IsLeftOrRightPressed();
    }

    protected override void ForcePlayerInputToMaximumExtent(bool wantEnabled)
    {
        if (wantEnabled)
        {
            this.motion.SetInputCalculationMode(PlayerMotion.InputCalculationModes.ModeUseXZInputOverride);

            Vector3 overrideInput = this.inputStore.MoveStick.InputVectorXZCameraAdjusted;
            // Replaces the input's X with the facing sign (±1) while keeping Z, so the motion
            // system sees full-strength input in the faced direction.
            overrideInput.x = this.rotate.GetSignOfFacedDirection2DInX();

            this.motion.SetIdleInputXZOverride(overrideInput);
        }
        else
        {
            this.motion.SetInputCalculationMode(PlayerMotion.InputCalculationModes.Mode2DDefault);
        }
    }

    /// <summary>
    /// Coroutine that keeps IsRollAntiSpamEnabled true until OnExitNoRollAttackReentryDuration runs
    /// out or the player releases horizontal input or changes facing. The countdown and checks
    /// pause while the game is paused, and the first check happens one frame after starting.
    /// </summary>
    protected override IEnumerator PreventRollReentry()
    {
        float mAntiSpamCountdown = OnExitNoRollAttackReentryDuration;
        float originalFacing = this.rotate.GetSignOfFacedDirection2DInX();
        IsRollAntiSpamEnabled = true;

        bool isAntiSpamStillValid = true;

        while (mAntiSpamCountdown > 0f && isAntiSpamStillValid != false)
        {
            yield return null;

            if (Singleton<PauseController>.instance.IsPaused == false)
            {
                MoveMath.CountdownToZero(ref mAntiSpamCountdown);

                Vector3 inputVector = this.inputStore.MoveStick.InputVectorXZCameraAdjusted;
                float inputX = inputVector.x;

                float faceX = rotate.GetSignOfFacedDirection2DInX();

                // If the player isn't pressing the direction or is requesting the opposite direction then let them have their roll again.
                if (inputX == 0f
                    || (originalFacing != faceX))
                {
                    isAntiSpamStillValid = false;
                }
            }
        }

        IsRollAntiSpamEnabled = false;
    }

    protected override bool TryEnterFreeFall()
    {
        return this.states.State2DFreefall.TryEnterState();
    }

    protected override bool TryEnterSkidTurnOnDirectionChange()
    {
        return this.states.State2DMotionSkidTurn.TryEnterSkidTurnOnDirectionChange();
    }

    protected override bool TryEnterSwimState()
    {
        // Underwater depth decides the swap; on success the state is set here and true tells the
        // caller to stop processing.
        if (this.statesCommon.Common2DSwimUnderwater.IsUnderwaterDepthIndicatingSwimEnter())
        {
            this.stateLogic.SetState(this.GetPlayerState2DSwimUnderwaterIdle());
            return true;
        }

        return false;
    }

    protected override void EnterExitState()
    {
        // Slip-slope is tried first with the direction check ignored, so a steep enough slip
        // surface takes over regardless of roll direction before the normal exit state.
        if (this.states.State2DSlipSlope.TryEnterState(true))
        {
            return;
        }

        base.EnterExitState();
    }

    /// <summary>
    /// Used from a ground-pound impact: if basic attack was pressed within the recent window,
    /// re-enters the 2D roll attack with an immediate boost, charged when the ground pound was.
    /// Refuses on sticky surfaces.
    /// </summary>
    public bool TryEnter2DRollAttackBoostedFromGroundPound(bool wasChargedGroundPound)
    {
        if (logic.ObjectSurfaceTracker.IsOnStickySurface())
        {
            return false;
        }

        if (IsInputPressedDownRecently(this.inputStore.BasicAttack, this.PressFor2DRollAttackFromGroundPoundRecentDuration))
        {
            // StateInput must be filled before SetState so the roll attack reads it on entry.
            this.states.State2DRollAttack.StateInput.IsImmediateBoostWanted = true;
            this.states.State2DRollAttack.StateInput.IsChargedBoost = wasChargedGroundPound;

            this.stateLogic.SetState(this.states.State2DRollAttack);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Casts a horizontal ray from the player raised by the grounded or airborne offset toward the
    /// first contact point; a hit means the wall reaches at least that high. Example: a contact 0.5
    /// units away horizontally gives a ray length of 0.55.
    /// </summary>
    private bool Is2DReboundOffTallWallValid(Collision collision)
    {
        ContactPoint contact = collision.contacts[0];
        Vector3 contactPosition = contact.point;

        Vector3 playerPosition = MyTransform.position;
        float startOffsetY = this.ground.IsGrounded == false
            ? ReboundOffTallWallNotGroundedRayStartOffsetY
            : ReboundOffTallWallGroundedRayStartOffsetY;

        // Y is zeroed so the ray stays level and its length is the horizontal distance to the
        // contact.
        Vector3 directionAndDistance2D = new Vector3(contactPosition.x - playerPosition.x, 0f, contactPosition.z - playerPosition.z);

        Vector3 originInAir = new Vector3(playerPosition.x, playerPosition.y + startOffsetY, playerPosition.z);

        // WARNING: DO NOT COPY THIS CODE (CHECKING FOR TALL WALLS WITH EXTRA RAY) SINCE IT'S VERY CAREFULLY GAUGED MAY BREAK SOMETHING IF YOU DO. WE HAVE YET TO FIND A NICE GENERIC SOLUTION FOR THIS.
        Ray ray = new Ray();
        ray.origin = originInAir;
        ray.direction = directionAndDistance2D.normalized;

        // The small extra length lets the ray reach a surface lying exactly at the contact
        // distance.
        float distance = directionAndDistance2D.magnitude + 0.05f;

        // Only the ground cast layers are tested and triggers are ignored.
        bool isValid = Physics.Raycast(ray, out RaycastHit hit, distance, ground.GetCastLayerMask(), QueryTriggerInteraction.Ignore);

        return isValid;
    }

    private bool Is2DReboundGroundProximityValid()
    {
        return this.ground.IsGrounded;
    }

    private bool Is2DReboundValid(Collision collision)
    {
        return false;
    }

    private bool IsHoldingStickInSameDirectionFaced()
    {
        Vector3 stickInput = this.inputStore.MoveStick.InputVectorXZCameraAdjusted;
        // Zero stick input never counts as holding toward the faced direction.
        if (stickInput.sqrMagnitude == 0)
        {
            return false;
        }

        // Only X is compared, and Mathf.Sign(0) is 1, so input purely along Z counts as pointing
        // right.
        float signOfStickDirection = Mathf.Sign(stickInput.x);

        float signOfFacingDirection = this.rotate.GetSignOfFacedDirection2DInX();

        return signOfStickDirection == signOfFacingDirection;
    }

    /// <summary>
    /// A flip is requested when the stick is not held toward the faced direction and basic attack
    /// was pressed within OnCollisionRollReboundRecentAttackPressDuration.
    /// </summary>
    private bool IsPlayerTriggeringRollDirectionFlip()
    {
        if (this.IsHoldingStickInSameDirectionFaced())
        {
            return false;
        }

        return this.inputStore.BasicAttack.IsPressedDownRecently(this.OnCollisionRollReboundRecentAttackPressDuration);
    }

    private void ReboundPlayer(Collision collision)
    {
        ContactPoint contact = collision.contacts[0];

        // The rebound heads along the first contact's normal at the current horizontal speed; the
        // rebound state flattens the direction and applies its own multipliers.
        this.State2DRollReboundInput.Setup(contact.normal, this.velocityCache.GetVelocityXZ().magnitude);

        this.states.State2DRollRebound.StateInput = this.State2DRollReboundInput;

        this.stateLogic.SetState(states.State2DRollRebound);
    }

    public override void OnCollisionEnter(Collision collision)
    {
        base.OnCollisionEnter(collision);

        if (!this.Is2DReboundValid(collision))
        {
            return;
        }

        // A flip keeps the player in the roll: the restart mode is set and yaw turns around
        // immediately, with no state change.
        if (this.IsPlayerTriggeringRollDirectionFlip())
        {
            this.SetRollRestartMode(RollRestartModes.RestartedFromSolidReboundWithDirectionFlip);
            this.rotate.SetTargetAndCurrentYawFromDirection2D(-this.rotate.GetSignOfFacedDirection2DInX());

            return;
        }

        ReboundPlayer(collision);
    }

    public PlayerStateFallCommon.UpdateFlags.Flags GetAdditionalFallCommonUpdateFlags()
    {
        // Adds the attack-condition update flag to the fall logic only while a jump is keeping the
        // roll alive.
        if (this.states.State2DRollAttack.IsRollAttackActiveBeyondOriginalState)
        {
            return PlayerStateFallCommon.UpdateFlags.Flags.UpdateBasedOnAttackCondition;
        }
        return PlayerStateFallCommon.UpdateFlags.Flags.NONE;
    }

    public bool TryEnterFallAgainWhenRollAttackActiveBeyondOriginalState()
    {
        // Falls again only when the holding-roll setting is on, attack is no longer held and the
        // player is moving downward.
        if (logic.MyPlayerAsk.GetPlayerSettingHoldingRollMaintainsRolling()
            && (this.logic.InputStore.BasicAttack.isHeld == false)
            && this.velocityCache.GetVelocityY() < 0f)
        {
            this.stateLogic.SetState(this.states.State2DFall);

            return true;
        }

        return false;
    }

    public bool TryEnterRollAttackWhenRollAttackActiveBeyondOriginalState()
    {
        // Re-enters the roll as soon as the player is grounded again after a kept-alive roll jump.
        if (this.ground.IsGrounded)
        {
            this.stateLogic.SetState(this.states.State2DRollAttack);

            return true;
        }

        return false;
    }
}
