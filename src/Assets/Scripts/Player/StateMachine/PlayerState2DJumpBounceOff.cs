/*
 * Specialises the shared bounce-off jump for 2D. Its overrides supply the 2D stats, rotation
 * modes, animator state and fall flags to the base class. It also counts back-to-back bounce-offs
 * in an animator integer parameter. StateEnter adds one to the count when re-entering from itself
 * and sets it to 1 otherwise, and StateExit zeroes it unless the next state is another bounce-off.
 * The count is set before base.StateEnter runs, so whatever the base class starts can already read
 * it.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerState2DJumpBounceOff : PlayerStateJumpBounceOffCommon
{
    /// <summary>
    /// Gates the extra handling in BoostVelocityAtStartOfJump after the base boost.
    /// </summary>
    public bool IsBoostedJumpEnabled;

    /// <summary>
    /// Set in StateStart to the default 2D flags and passed to the shared fall update each frame.
    /// </summary>
    private PlayerStateFallCommon.UpdateFlags.Flags mFallUpdateFlags;

    #region virtual method overrides

    protected override PlayerState GetPlayerStateFallIdleOrMotion()
    {
        return GetPlayerState2DFallIdleOrMotion();
    }

    protected override PlayerJumpBounceOffStats DefaultJumpBounceOffStats
    {
        get { return jumpStatsSets.L2DDefaultBounceOff; }
    }

    protected override PlayerStateJumpOnCommon StateJumpOnCommon
    {
        get
        {
            return states.Common.Common2DJumpOn;
        }
    }

    /// <summary>
    /// A duration of zero means the unboosted bounce-off animation is switched to with no
    /// crossfade.
    /// </summary>
    protected override float AnimatorStateJumpBounceOffUnboostedCrossFadeFixedTimeDuration
    {
        get { return 0; }
    }

    /// <summary>
    /// The base class picks among these modes. Spinning and no-input use the mode that does not set
    /// a target yaw, while input and exit use the default 2D mode.
    /// </summary>
    protected override PlayerRotate.Modes SpinningBounceOffRotateMode
    {
        get
        {
            return PlayerRotate.Modes.Mode2DPlayWithoutSettingTargetYaw;
        }
    }

    protected override PlayerRotate.Modes InputRotateMode
    {
        get
        {
            return PlayerRotate.Modes.Mode2DDefault;
        }
    }

    protected override PlayerRotate.Modes NoInputRotateMode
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

    protected override PlayerAnimationHashItem AnimatorStateJumpBounceOffUnboosted
    {
        get
        {
            return PlayerAnimationHash.AnimatorState2DJumpBounceOffUnboosted;
        }
    }

    #endregion
    public override void StateStart()
    {
        base.StateStart();
        mFallUpdateFlags = PlayerStateFallCommon.UpdateFlags.UpdateFlagsDefault2D;
    }

    public override void StateEnter(CharState fromState)
    {
        // For three bounces in a row the parameter becomes 1, then 2, then 3.
        bool isBounceOffChain = (fromState == states.State2DJumpBounceOff);
        if (isBounceOffChain)
        {
            SetBounceOffChainCount(GetBounceOffChainCount() + 1);
        }
        else
        {
            SetBounceOffChainCount(1);
        }

        base.StateEnter(fromState);
    }

    public override void StateFixedUpdate()
    {
        base.StateFixedUpdate();

        if (statesCommon.Common2DTransitions.EvaluateFixedUpdateTransitions()) return;
    }

    public override void StateExit(CharState intoState)
    {
        // The count survives only when the next state is this same state. Any other exit resets it
        // to 0.
        bool isBounceOffChain = (intoState == states.State2DJumpBounceOff);
        if (isBounceOffChain == false)
        {
            SetBounceOffChainCount(0);
        }

        base.StateExit(intoState);
    }

    #region  virtual method overridess

    protected override bool UpdateStateCommonFall()
    {
        return states.Common.CommonFall.StateUpdate2D(mFallUpdateFlags);
    }

    protected override void CommonMainStateEnterCheck(CharState fromState)
    {
        states.Common.Common2DMain.StateEnterCheck(fromState, this);
    }

    protected override void CommonMainStateExitCheck(CharState intoState)
    {
        states.Common.Common2DMain.StateExitCheck(intoState, this);
    }

    /// <summary>
    /// The base boost always runs first. When IsBoostedJumpEnabled is false, nothing further
    /// happens.
    /// </summary>
    protected override void BoostVelocityAtStartOfJump()
    {
        base.BoostVelocityAtStartOfJump();

        if (IsBoostedJumpEnabled == false)
        {
            return;
        }

        if (ShouldBoostToSpeed(speedSets.GetMaxRunSpeed2D()))
        {
            float maxSpeed = speedSets.GetMaxRunSpeed2D();
        }
        else if (ShouldBoostToSpeed(speedSets.GetMaxBoostedSpeed2D()))
        {
            float maxSpeed = speedSets.GetMaxBoostedSpeed2D();
        }
    }

    /// <summary>
    /// Returns true when the gap between the maximum 2D run speed and the current absolute X speed
    /// is above zero and no more than MaxSpeedDifferenceToApplyBoost. For example, with a run speed
    /// of 8, a current speed of 6.5 and an allowed difference of 2, the gap is 1.5, so it returns
    /// true.
    /// </summary>
    private bool ShouldBoostToSpeed(float speed)
    {
        float currentSpeed = Mathf.Abs(velocityCache.GetVelocityX());
        float speedToBoost = speedSets.GetMaxRunSpeed2D() - currentSpeed;

        if (speedToBoost > 0 && speedToBoost <= MaxSpeedDifferenceToApplyBoost)
        {
            return true;
        }
        return false;
    }
    #endregion

    #region Animation State

    /// <summary>
    /// The current animator is fetched on every call, so the count is written to whichever model is
    /// active at the time.
    /// </summary>
    private void SetBounceOffChainCount(int chainCount)
    {
        Animator animator = MyPlayerXFModels.GetAnimatorCurrent();
        PlayerAnimationHash.ParameterBounceOffChainCount.SetInt(animator, chainCount);
    }

    private int GetBounceOffChainCount()
    {
        Animator animator = MyPlayerXFModels.GetAnimatorCurrent();
        return PlayerAnimationHash.ParameterBounceOffChainCount.GetInt(animator);
    }

    #endregion
}
