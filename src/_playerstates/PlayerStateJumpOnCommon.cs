/*
 * Shared jump-on helper for in-air player states. StateEnterCheck records the owning state,
 * subscribes to successful attacks and pushes lerp and gravity sets. Each StateUpdate enables the
 * jump-on attack only while airborne and below the Y velocity threshold. A successful jump-on hit
 * sends the player into the bounce-off state against the hit object. StateExitCheck turns the
 * attack off, unsubscribes and pops the sets.
 */
using Rewired;
using System;
using UnityEngine;

[Serializable]
public abstract class PlayerStateJumpOnCommon
{
    protected PlayerState mState;
    private bool mIsPlayerAttackEnabled;

    private DevBool mIsEntered = false;
    public DevBool IsAttackLoggingEnabled;
    public DevBool IsRotatableLoggingEnabled;

    [UnityEngine.Header("Jump On Attack")]
    [UnityEngine.Tooltip("Jump On attack is enabled when the Y Velocity is less than this value")]
    public float JumpOnAttackVelocityYThresholdMin = 0.2f;
    
    public PlayerLerpSet StateInAirLerpSet; // Lerps are in the inherited objects

    // Child State classes should override these properties
    protected virtual PlayerGravitySet StateJumpGravitySet
    {
        get { return null; }
    }
    
    protected virtual PlayerStateJumpBounceOffCommon StateBounceOff
    {
        get { return null; }
    }

    protected virtual PlayerRotate.Modes IsRotatableMode
    {
        get { return PlayerRotate.Modes.ModeNull; }
    }

    protected virtual PlayerRotate.Modes IsNotRotatableMode
    {
        get { return PlayerRotate.Modes.ModeNull; }
    }

    #region Attacking

    public bool IsAttackEnabled()
    {
        return mIsPlayerAttackEnabled;
    }

    /// <summary>
    /// StartAttack and StopAttack are called only when the value changes, so repeated calls with
    /// the same value do nothing to the attacker.
    /// </summary>
    public void SetPlayerAttackEnable(bool wantToEnable)
    {
        if (wantToEnable
            && !mIsPlayerAttackEnabled)
        {
            if (IsAttackLoggingEnabled)
            {
            }

            mState.MyPlayerAttacker.StartAttack(AttackTypes.JumpOn);
        }
        else if (!wantToEnable
                 && mIsPlayerAttackEnabled)
        {
            if (IsAttackLoggingEnabled)
            {
            }

            mState.MyPlayerAttacker.StopAttack(AttackTypes.JumpOn);
        }

        mIsPlayerAttackEnabled = wantToEnable;
    }

    private void SetPlayerAttackEnableAsRequired()
    {
        // With a threshold of 0.2, an airborne player at Y velocity 0.1 is enabled. The same
        // player rising at 5, or any grounded player, is disabled.
        SetPlayerAttackEnable(!mState.ground.IsGrounded
                              && mState.velocityCache.GetVelocityY() < JumpOnAttackVelocityYThresholdMin);
    }

    #endregion

    public void StateEnterCheck(CharState sourceCharState, CharState enteringCharState, bool isPreventingRotationFlipJustPriorToLanding = false)
    {
        mIsEntered = true;
        
        PlayerState localPlayerState = (PlayerState)enteringCharState;
        mState = localPlayerState;
        
        mIsPlayerAttackEnabled = false;
        // Paired with the Unsubscribe in StateExitCheck, so hits stop reaching this handler after
        // the state exits.
        mState.logic.MyObjectEventDispatcher.Subscribe<PlayerAttackSuccessful>(OnPlayerAttackSuccessful);

        mState.lerpSets.Push(StateInAirLerpSet);
        mState.gravitySets.Push(StateJumpGravitySet);
        
        SetPlayerAttackEnableAsRequired();

        localPlayerState.logic.LerpSetsOverrideController.ClearOverride();
    }

    public void StateExitCheck(CharState destinationCharState, CharState exitingCharState)
    {
        SetPlayerAttackEnable(false);

        mIsEntered = false;
        
        mState.logic.MyObjectEventDispatcher.Unsubscribe<PlayerAttackSuccessful>(OnPlayerAttackSuccessful);
        // Pops in the reverse order of the pushes in StateEnterCheck.
        mState.gravitySets.Pop(StateJumpGravitySet);
        mState.lerpSets.Pop(StateInAirLerpSet);
    }

    protected void StateUpdate()
    {
        SetPlayerAttackEnableAsRequired();
    }

    /// <summary>
    /// Virtual per-state hook; the base only refreshes the attack flag.
    /// </summary>
    public virtual void StateUpdate(CharState currentState)
    {
        StateUpdate();
    }

    private void OnPlayerAttackSuccessful(PlayerAttackSuccessful ev)
    {
        // Two things to check
        // Is this a jump on hit and if so is the owner of this state in charge of deciding what to do with the hit
        if (ev.mAttackHitInfo.AttackType == AttackTypes.JumpOn 
            && mIsPlayerAttackEnabled)
        {
            Attackable attackable = ev.mAttackHitInfo.Attackable;
            JumpBounceOffSettings settings = attackable.GetComponent<JumpBounceOffSettings>();
            StateBounceOff.TryEnterState(attackable.gameObject, Vector3.up, settings, false);
        }
    }
}
