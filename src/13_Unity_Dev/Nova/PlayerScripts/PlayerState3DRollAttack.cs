/*
 * 3D version of the roll attack. It gives the base roll state 3D rotation modes, target states,
 * direction and speed rules, input checks, a re-entry coroutine and swim entry, and it adds a wall
 * rebound. On a collision it first runs the base handling. It then checks the common rebound
 * conditions and a reflection-angle limit, and if all pass it hands contact data to the rebound
 * state and switches to it.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PlayerState3DRollAttack : PlayerStateRollAttack
{
    [Header("[3D] On Collision with solid objects")]
    [Tooltip("If the reflection angle from the contact point is less (= shallower) than this then do not react to the collision.")]
    public float OnCollisionIgnoreReflectionAngleThreshold = 100.0f;
    [Header("[3D] Turning during the roll attack")]
    [Tooltip("The duration (from the start) until we allow the player to slide turn.")]
    public float WaitBeforeCheckingSlideTurnDuration3D = 0.27f;
    [Tooltip("On collision rebound parameters")]
    public PlayerState3DRollRebound.StateInputParameters State3DRollReboundInput;

    #region child class overrides
    protected override PlayerRotate.Modes StateRotateMode { get { return PlayerRotate.Modes.ModeYawRotateTowardsTargetFromXZStick; } }
    protected override PlayerRotate.Modes StateExitRotateMode { get { return PlayerRotate.Modes.ModeYawRotateTowardsTargetFromXZStick; } }
    protected override string animationEventQualifierRollAttackOutOfEnd { get { return "2DRollAttackOutOfEnd"; } }
    protected override PlayerState StateBasicAttack { get { return states.State3DBasicAttack; } }
    protected override PlayerState StateJump { get { return states.State3DJump; } }
    protected override bool IsJumpFromRollAllowed { get { return !states.State3DSteepSlope.IsSteepSlopeStateRequired(); } }
    protected override float WaitBeforeCheckingSlideTurnDuration { get { return WaitBeforeCheckingSlideTurnDuration3D; } }
    #endregion

    #region compilation overrides
    /// <summary>
    /// Uses the camera-adjusted stick direction when asked and when it is non-zero. Otherwise it
    /// uses the facing direction with y set to zero.
    /// </summary>
    public override Vector3 CalculateInitialDirection(bool isConsideringStickInput)
    {
        Vector3 rollDirection = Vector3.zero;

        if (isConsideringStickInput)
        {
            rollDirection = inputStore.MoveStick.InputVectorXZCameraAdjusted.normalized;

            if (!Mathf.Approximately(rollDirection.sqrMagnitude, 0.0f))
            {
                return rollDirection;
            }
        }

        rollDirection = rotate.GetForwardVector();
        rollDirection.y = 0.0f;
        return rollDirection;
    }

    protected override void ApplyInitialSpeedAndDirection(bool isRollStartingUp)
    {
        // For example, direction (1, 0, 0) with a boosted speed of 10 gives an XZ velocity of (10,
        // 0, 0).
        velocityCache.SetVelocityXZ(RollDirection * speedSets.GetMaxBoostedSpeed3D());
        // The sqrMagnitude test keeps a near-zero direction from setting the yaw.
        if (isRollStartingUp &&
            RollDirection.sqrMagnitude > 0.001f)
        {
            rotate.SetTargetAndCurrentYawFromXZDirection(RollDirection);
        }
    }

    protected override void ForcePlayerInputToMaximumExtent(bool wantEnabled)
    {
        if (wantEnabled)
        {
            motion.SetInputCalculationMode(PlayerMotion.InputCalculationModes.Mode3DDefaultMaxMoveStick);
        }
        else
        {
            motion.SetInputCalculationMode(PlayerMotion.InputCalculationModes.Mode3DDefault);
        }
    }
    

    protected override bool IsPlayerInputPressingOppositeDirectionToMovement()
    {
        Vector3 playerInputMoveStick = inputStore.MoveStick.InputVectorXZCameraAdjusted;
        if (playerInputMoveStick == Vector3.zero)
        {
            return false;
        }

        // A negative dot means the stick is more than 90 degrees away from the roll direction.
        float dot = Vector3.Dot(playerInputMoveStick.normalized, RollDirection);
        return (dot < 0.0f);
    }

    protected override bool BasicAttackAreStateEnterConditionsValid() { return states.State3DBasicAttack.AreStateEnterConditionsValid(); }

    protected override bool IsPressingDirectionToEarlyOutToRun() { return (inputStore.MoveStick.InputVectorXZCameraAdjusted != Vector3.zero); }

    /// <summary>
    /// Keeps IsRollAntiSpamEnabled set for up to OnExitNoRollAttackReentryDuration. The countdown
    /// runs only while the game is not paused. It ends early once the stick is released or points
    /// more than 90 degrees from the roll direction, and the flag is then cleared.
    /// </summary>
    protected override System.Collections.IEnumerator PreventRollReentry()
    {
        // this is to prevent players from 'spamming' roll attacks
        float mAntiSpamCountdown = OnExitNoRollAttackReentryDuration;
        Vector3 originalFacing = RollDirection.normalized;

        IsRollAntiSpamEnabled = true;
        bool isAntiSpamStillValid = true;

        while (mAntiSpamCountdown > 0.0f && isAntiSpamStillValid)
        {
            // Yields first, so the countdown and checks start on the following frame.
            yield return null;

            if (!Singleton<PauseController>.instance.IsPaused)
            {
                MoveMath.CountdownToZero(ref mAntiSpamCountdown);

                Vector3 moveStickXZ = inputStore.MoveStick.InputVectorXZCameraAdjusted;
                float dotProduct = Vector3.Dot(originalFacing, moveStickXZ);

                if (moveStickXZ.IsZero() ||
                    dotProduct < 0.0f)  // we're facing backwards
                {
                    isAntiSpamStillValid = false;
                }
            }
        }

        IsRollAntiSpamEnabled = false;
    }

    protected override bool TryEnterSkidTurnOnDirectionChange()
    {
        return states.State3DMotionSkidTurn.TryEnterSkidTurnOnDirectionChange();
    }

    protected override bool TryEnterSwimState()
    {
        if (statesCommon.Common3DSwimSurface.IsUnderwaterDepthIndicatingSwimEnter())
        {
            stateLogic.SetState(GetPlayerState3DSwimSurfaceIdle());
            return true;
        }
        return false;
    }
    #endregion

    #region state overrides
    public override void StateEnter(CharState fromState)
    {
        base.StateEnter(fromState);
        // The look layer is off for the whole roll and turned back on in StateExit.
        logic.MyPlayerItemHeadTracker.EnableLookAnimatorLayer(false);

        motion.SetVelocityVectorAlignWithRotation(true);
    }

    public override void StateExit(CharState intoState)
    {
        // Undoes the entry changes in reverse order before the base exit runs.
        motion.SetVelocityVectorAlignWithRotation(false);

        logic.MyPlayerItemHeadTracker.EnableLookAnimatorLayer(true);
        base.StateExit(intoState);
    }
    #endregion

    #region collision overrides
    /// <summary>
    /// Uses only the first contact. For example, velocity (0, 0, 5) against normal (0, 0, -1)
    /// reflects to (0, 0, -5), a signed angle of 180 about up.
    /// </summary>
    private bool Is3DReboundAngleOfIncidenceWithinLimits(Collision collision)
    {
        ContactPoint contactPoint = collision.contacts[0];

        Vector3 playerCurrentVelocity = velocityCache.GetVelocity();
        Vector3 reflectedVector = Vector3.Reflect(playerCurrentVelocity, contactPoint.normal);
        float angle = Vector3.SignedAngle(playerCurrentVelocity, reflectedVector, Vector3.up);

        // compare the reflection angle for a 2D plane facing upwards
        if (Mathf.Abs(angle) >= OnCollisionIgnoreReflectionAngleThreshold)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    private bool Is3DReboundValid(Collision collision)
    {
        // && stops at the first failed check, so the angle test runs only after the common checks
        // pass.
        if (IsCommonReboundSubStateValid() &&
            IsCommonReboundIncomingSpeedValid() &&
            IsCommonReboundSlopeSteepEnoughValid(collision) &&
            IsCommonReboundUnbreakableObjectValid(collision) &&
            Is3DReboundAngleOfIncidenceWithinLimits(collision))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    private void ReboundPlayer(Collision collision)
    {
        ContactPoint contactPoint = collision.contacts[0];
        // Faces into the surface and moves along its normal, away from it, at the incoming XZ
        // speed.
        State3DRollReboundInput.Setup(-contactPoint.normal, contactPoint.normal, velocityCache.GetVelocityXZ().magnitude);
        // Assigned before SetState because the rebound state's entry takes and clears this input.
        states.State3DRollRebound.StateInput = State3DRollReboundInput;
        stateLogic.SetState(states.State3DRollRebound);
    }

    public override void OnCollisionEnter(Collision collision)
    {
        base.OnCollisionEnter(collision);
 
        if (!Is3DReboundValid(collision))
        {
            return;
        }

        ReboundPlayer(collision);
    }
    #endregion
}
