/*
 * Launches the player upward after a ground pound, with a higher speed and an optional animation
 * override when the previous state reported a charged pound. Each update it moves to MotionState
 * once the player is grounded or the rebound animation has exited, and otherwise runs the common
 * fall logic. Tongue-out is blocked and the carry eat additive is disabled from enter until exit.
 */
using System;

[Serializable]
public abstract class PlayerStateGroundPoundRebound : PlayerState
{
	/// <summary>
	/// Scaled by the surface's rebound scalar, for example 26.5 * 0.8 = 21.2 upward.
	/// </summary>
	public float StandardGPVelocityReboundY = 26.5f;
	public float ChargedGPVelocityReboundY = 30f;
	private EventDispatcher<AnimatorStateExitEvent>.EventCallback mOnAnimatorStateExitEvent;
	/// <summary>
	/// Set by the animator exit callback and reset in SetupJump.
	/// </summary>
	private bool mHasExitedReboundAnimationToJumpLandAnimation;

	protected virtual PlayerState FallState
	{
		get
		{
			return null;
		}
	}

	protected virtual PlayerState MotionState
	{
		get
		{
			return null;
		}
	}

	protected virtual PlayerStateJumpOnCommon StateCommonJumpOn
	{
		get
		{
			return null;
		}
	}

	protected virtual void CommonMainStateEnterCheck(CharState fromState)
	{
	}

	protected virtual void CommonMainStateExitCheck(CharState intoState)
	{
	}

	protected virtual bool UpdateStateCommonFall()
	{
		return false;
	}

	protected virtual int GroundPoundReboundAnimationStateHash
	{
		get
		{
			return 0;
		}
	}

	/// <summary>
	/// Used only when arriving from a charged ground pound; otherwise null selects the default
	/// animation.
	/// </summary>
	protected virtual PlayerAnimationHashItem ReboundAnimationHashItemOverride
	{
		get
		{
			return null;
		}
	}

	public override void StateStart()
	{
		this.mOnAnimatorStateExitEvent = new EventDispatcher<AnimatorStateExitEvent>.EventCallback(this.OnAnimatorStateExitEvent);
	}

	public override void StateEnter(CharState fromState)
	{
		this.CommonMainStateEnterCheck(fromState);
		this.StateCommonJumpOn.StateEnterCheck(fromState, this, false);
		base.states.Common.CommonFall.StateEnterCheck(this);
		base.logic.States.Common.CommonCarry.DisableEatAdditive();
		base.logic.MyPlayerTongue.ExternalPreventTongueOut(true);
		bool flag = PlayerStateGroundPoundCommon.IsStateGroundPoundWithChargedGP(fromState);
		PlayerAnimationHashItem animationHashItemOverride_ = (!flag) ? null : this.ReboundAnimationHashItemOverride;
		base.StateEnterStartDefaultAnimation(fromState, this, animationHashItemOverride_);
		// Subscribing before SetupJump resets the flag means the flag is always cleared at the
		// start of a rebound.
		base.logic.MyObjectEventDispatcher.Subscribe<AnimatorStateExitEvent>(this.mOnAnimatorStateExitEvent);
		this.SetupJump(flag);
	}

	private void SetupJump(bool useCharged)
	{
		base.ground.SetPlayerJumped();
		// Uses a scalar of 1 when the current surface has no movement settings.
		float num = (!(base.logic.ObjectSurfaceTracker.SurfaceMovementSettings != null)) ? 1f : base.logic.ObjectSurfaceTracker.SurfaceMovementSettings.GetGroundpoundReboundScalar(base.logic);
		float num2 = (!useCharged) ? this.StandardGPVelocityReboundY : this.ChargedGPVelocityReboundY;
		base.velocityCache.SetVelocityY(num2 * num);
		this.mHasExitedReboundAnimationToJumpLandAnimation = false;
	}

	public override void StateUpdate()
	{
		this.StateCommonJumpOn.StateUpdate(this);
		base.states.Common.CommonCarry.StateUpdate(this, CarryBehaviourFlag.None);
		if (base.ground.IsGrounded || this.mHasExitedReboundAnimationToJumpLandAnimation)
		{
			base.stateLogic.SetState(this.MotionState);
		}
		else
		{
			this.UpdateStateCommonFall();
		}
	}

	public override void StateExit(CharState intoState)
	{
		base.logic.MyObjectEventDispatcher.Unsubscribe<AnimatorStateExitEvent>(this.mOnAnimatorStateExitEvent);
		base.states.Common.CommonFall.StateExitCheck();
		this.StateCommonJumpOn.StateExitCheck(intoState, this);
		this.CommonMainStateExitCheck(intoState);
		base.logic.States.Common.CommonCarry.EnableEatAdditive();
		base.logic.MyPlayerTongue.ExternalPreventTongueOut(false);
	}

	private void OnAnimatorStateExitEvent(AnimatorStateExitEvent eventParams)
	{
		if (eventParams.StateInfo.shortNameHash == this.GroundPoundReboundAnimationStateHash)
		{
			this.mHasExitedReboundAnimationToJumpLandAnimation = true;
		}
	}
}
