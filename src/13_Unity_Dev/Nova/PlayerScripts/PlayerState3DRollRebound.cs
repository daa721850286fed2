/*
 * Short knockback state after a roll attack hits a wall. The caller sets StateInput before
 * switching here. Entry copies it and clears it, so each input is used once. Entry also sets the
 * facing and knockback velocity, turns off XZ input, pushes a lerp set and starts a rebound
 * attack. Update stops the attack after AttackDuration and leaves after MinimumDuration, and exit
 * undoes each entry change.
 */
using UnityEngine;

[System.Serializable]
public class PlayerState3DRollRebound : PlayerState
{
    public PlayerLerpSet LerpSet;
    public float AttackDuration = 0.1f;
    /// <summary>
    /// One-shot handoff slot, cleared in StateStart and on each entry.
    /// </summary>
    [System.NonSerialized] public StateInputParameters StateInput;
    
    /// <summary>
    /// Entry's own copy, read while the state runs.
    /// </summary>
    private StateInputParameters mStateInput;
    private float mMinimumCountdown;
    private float mAttackCountdown;

    [System.Serializable]
    public class StateInputParameters
    {
        public float SpeedXZMultiplier;
        public float SpeedY;
        public float MinimumDuration;
        [System.NonSerialized] public Vector3 DirectionToFaceXZ;
        [System.NonSerialized] public Vector3 DirectionToMoveXZ;
        [System.NonSerialized] public float IncomingSpeedXZ;

        public void Setup(Vector3 directionToFaceXZ, Vector3 directionToMoveXZ, float incomingSpeedXZ)
        {
            DirectionToFaceXZ = directionToFaceXZ;
            DirectionToMoveXZ = directionToMoveXZ;
            IncomingSpeedXZ = incomingSpeedXZ;
        }
    }
    
    public override void StateStart()
    {
        base.StateStart();
        StateInput = null;
    }

    public override void StateEnter(CharState fromState)
    {
        mStateInput = StateInput;
        StateInput = null;
        StateEnterStartDefaultAnimation(fromState, this);

        mMinimumCountdown = mStateInput.MinimumDuration;
        logic.RegisterDisableXZInputRequest();

        rotate.SetMode(PlayerRotate.Modes.ModeYawRotateTowardsTarget);
        rotate.SetTargetYawFromXZDirection(mStateInput.DirectionToFaceXZ);

        // The y component is zeroed so the knockback stays horizontal.
        mStateInput.DirectionToMoveXZ.y = 0.0f;     // just to be sure
        // For example, direction (1, 0, 0), incoming speed 8 and multiplier 0.5 give (4, 0, 0).
        velocityCache.SetVelocityXZ(mStateInput.DirectionToMoveXZ * mStateInput.IncomingSpeedXZ * mStateInput.SpeedXZMultiplier);

        // Inside a force volume no upward speed is set.
        if (logic.MyForceVolumeTracker.HasForceVolume())
        {
            velocityCache.SetVelocityY(0);
        }
        else
        {
            velocityCache.SetVelocityY(mStateInput.SpeedY);
        }

        motion.SetAlignMotionToCurrentSurface(false);
        lerpSets.Push(LerpSet);
        SetRollReboundAttackEnable(true);
    }

    public override void StateUpdate()
    {
        // Ends the attack once its own countdown reaches zero, separately from the state's
        // duration.
        if (MoveMath.CountdownToZero(ref mAttackCountdown))
        {
            SetRollReboundAttackEnable(false);
        }

        MoveMath.CountdownToZero(ref mMinimumCountdown);
        // Leaves on the first frame the minimum duration reaches zero.
        if (mMinimumCountdown == 0.0f)
        {
            stateLogic.SetState(GetPlayerState3DIdleOrMotion());
        }
    }

    public override void StateExit(CharState intoState)
    {
        SetRollReboundAttackEnable(false);
        lerpSets.Pop(LerpSet);
        motion.SetAlignMotionToCurrentSurface(true);

        logic.UnregisterDisableXZInputRequest();
        rotate.SetMode(PlayerRotate.Modes.ModeYawRotateTowardsTargetFromXZStick);
    }
    
    /// <summary>
    /// Starting sets the attack countdown that StateUpdate ticks down. Stopping is also called on
    /// exit, so the attack never outlasts the state.
    /// </summary>
    private void SetRollReboundAttackEnable(bool wantEnabled)
    {
        if (wantEnabled)
        {
            MyPlayerAttacker.StartAttack(AttackTypes.RollRebound);
            mAttackCountdown = AttackDuration;
        }
        else
        {
            MyPlayerAttacker.StopAttack(AttackTypes.RollRebound);
        }
    }
}
