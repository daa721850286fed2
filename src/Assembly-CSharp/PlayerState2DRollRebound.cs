/*
 * Moves the player away from a solid hit for the 2D roll, launching them along a given direction
 * and upward while a short rebound attack is active. The caller fills StateInput (direction and
 * incoming speed) before entering; entry consumes it, sets velocity, marks the player as having
 * jumped and pushes a lerp set. Updates count down the attack window and a minimum duration, then
 * leave for a jump, or for idle or motion once the end animation fires or the player steers on the
 * ground. Exit stops the attack and pops the lerp set.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerState2DRollRebound : PlayerState
{
    /// <summary>
    /// Serialized multipliers come from the inspector, while direction and incoming speed are
    /// filled at runtime by Setup.
    /// </summary>
    [Serializable]
    public class StateInputParameters
    {
        public float SpeedXZMultiplier;

        public float SpeedY;

        public float MinimumDuration;

        [NonSerialized]
        public Vector3 DirectionToMoveXZ;

        [NonSerialized]
        public float IncomingSpeedXZ;

        public void Setup(Vector3 directionToMoveXZ, float incomingSpeedXZ)
        {
            this.DirectionToMoveXZ = directionToMoveXZ;
            this.IncomingSpeedXZ = incomingSpeedXZ;
        }
    }

    [Tooltip("The target speed (in effect the amount you want to move based on stick input) determines whether you can break out of this early or not")]
    public float EarlyExitMinimumTargetSpeedThreshold = 1f;

    public float AttackDuration = 0.1f;

    public PlayerLerpSet LerpSet;

    [NonSerialized]
    public StateInputParameters StateInput;

    private StateInputParameters mStateInput;

    private PlayerAnimationEventHandler mPlayerAnimationEventHandler;

    private float mMinimumCountdown;

    private bool mIsLandingEndAnimationReached;

    private float mAttackCountdown;

    private string mAnimationEventQualifier2DRollReboundEnd = "2DRollReboundEnd";

    public override void StateStart()
    {
        base.StateStart();

        this.StateInput = null;
    }

    public override void StateEnter(CharState fromState)
    {
        this.states.Common.Common2DMain.StateEnterCheck(fromState, this);

        // StateInput must be set before entering; it is moved into mStateInput and the public slot
        // is cleared.
        this.mStateInput = this.StateInput;
        this.StateInput = null;

        this.mPlayerAnimationEventHandler = this.MyPlayerXFModels.GetPlayerAnimationEventHandlerCurrent();
        this.mIsLandingEndAnimationReached = false;

        this.StateEnterStartDefaultAnimation(fromState, this);

        this.mMinimumCountdown = this.mStateInput.MinimumDuration;
        // Zeroing Y keeps the launch horizontal; vertical speed comes only from SpeedY.
        this.mStateInput.DirectionToMoveXZ.y = 0f;
        // Example: direction (-1, 0, 0), incoming speed 8 and multiplier 0.5 give an XZ velocity
        // of (-4, 0, 0).
        this.velocityCache.SetVelocityXZ(this.mStateInput.DirectionToMoveXZ * this.mStateInput.IncomingSpeedXZ * this.mStateInput.SpeedXZMultiplier);
        this.velocityCache.SetVelocityY(this.mStateInput.SpeedY);
        this.ground.SetPlayerJumped();

        this.lerpSets.Push(LerpSet);

        // Starts the rebound attack and arms its countdown to AttackDuration.
        this.SetRollReboundAttackEnable(true);
    }

    public override void StateUpdate()
    {
        if (MoveMath.CountdownToZero(ref this.mAttackCountdown))
        {
            this.SetRollReboundAttackEnable(false);
        }

        // Latched: once the end animation flag is seen, it stays true for the rest of this entry.
        if (this.mPlayerAnimationEventHandler.IsEndFlagSet(this.mAnimationEventQualifier2DRollReboundEnd))
        {
            this.mIsLandingEndAnimationReached = true;
        }

        float bestTargetSpeed = motion.GetTargetFlattenedSpeedXZ();
        bool hasTargetSpeedSignificantlyChanged = bestTargetSpeed > this.EarlyExitMinimumTargetSpeedThreshold;

        MoveMath.CountdownToZero(ref this.mMinimumCountdown);

        // A jump press while already descending takes priority over everything else, even during
        // the minimum duration.
        if (this.velocityCache.GetVelocityY() < 0f && this.jump.isJumpTriggered(false))
        {
            this.stateLogic.SetState(this.states.State2DJump);
        }
        else if (this.mMinimumCountdown == 0f)
        {
            if (this.mIsLandingEndAnimationReached
             || (hasTargetSpeedSignificantlyChanged && this.ground.IsGrounded))
            {
                this.stateLogic.SetState(this.GetPlayerState2DIdleOrMotion());
            }
        }
    }

    public override void StateFixedUpdate()
    {
        base.StateFixedUpdate();

        if (this.statesCommon.Common2DTransitions.EvaluateFixedUpdateTransitions())
        {
            return;
        }
    }

    public override void StateExit(CharState intoState)
    {
        // Stops the attack here too, in case the state is left before its countdown ends.
        this.SetRollReboundAttackEnable(false);

        states.Common.Common2DMain.StateExitCheck(intoState, this);

        this.lerpSets.Pop(LerpSet);
    }

    private void SetRollReboundAttackEnable(bool wantEnabled)
    {
        if (wantEnabled)
        {
            this.MyPlayerAttacker.StartAttack(AttackTypes.RollRebound);
            this.mAttackCountdown = this.AttackDuration;
        }
        else
        {
            this.MyPlayerAttacker.StopAttack(AttackTypes.RollRebound);
        }
    }

}
