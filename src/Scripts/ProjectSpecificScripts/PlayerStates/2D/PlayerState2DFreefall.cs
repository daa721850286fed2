using UnityEngine;
using System;

[Serializable]
public class PlayerState2DFreefall : PlayerState
{
	private DirectionModes mDirectionMode;
	private Timer mExitBoostTimer = new Timer();

	/// <summary>
	/// Integer values written to the freefall substate animator parameter.
	/// </summary>
	private class AnimationSubStates
    {
		public const int None = 0;
		public const int InFreefall = 1;
		public const int ExitingFreefall = 2;
    }

	[Header("Movement Control")]
	public float MaxVelocityBoostUp;
	public float MaxVelocityBoostDown;
	public float BoostUpAcceleration;
	public float BoostDownAcceleration;
	public float DecelerationRate;
	public float AnimatorBoostStrength;
	public DevBool ShowVelocityBoost;
	
	private Animator mAnimator;

	[Tooltip("Should be moving downwards for this long before considering exiting the freefall animation")]
	public float MinMoveDownBeforeExitDuration = 0.2f;
	private float mMinMoveDownBeforeExitCountdown;

	public float ExitBoostTimeSeconds = 0.5f;
	public float VelocityYReductionSpeed = 10f;

	[Tooltip("If closer to ground than this, then the exit duration is ignored.")]
	public float ExitFreefallGroundCloseDistance = 4f;

	public float MinYForceToEnter = 1f;
	
	private float mCurrentBoostVelocity;

	private float mAnimatorFreefallBoost;

	private PlayerStateFallCommon.UpdateFlags.Flags mFallUpdateFlagsInUpdraft;
	private PlayerStateFallCommon.UpdateFlags.Flags mFallUpdateFlagsFalling;

	private PlayerEnterFreefallEvent mPlayerEnterFreefallEvent = new PlayerEnterFreefallEvent();
	private PlayerExitFreefallEvent mPlayerExitFreefallEvent = new PlayerExitFreefallEvent();

	/// <summary>
	/// Null is used only outside the state. Entry always sets MovingUp, so the exit animation waits
	/// for downward velocity.
	/// </summary>
	private enum DirectionModes
	{
		Null,
		MovingUp,
		MovingDown,
	}

	private void SetDirectionMode(DirectionModes newMode)
    {
		mDirectionMode = newMode;
    }

	/// <summary>
	/// The mode flips only on a strict sign change, so zero velocity keeps the current mode. Null
	/// is never changed here.
	/// </summary>
	private void UpdateDirectionMode()
	{
		Vector3 currentVelocity = velocityCache.GetVelocityIncorporatingExternalForce();

		float velocityAlongUpVector = currentVelocity.y;
		
		switch (mDirectionMode)
		{
			case (DirectionModes.MovingUp):
			{
				if (velocityAlongUpVector < 0)
				{
					SetDirectionMode(DirectionModes.MovingDown);
				}

				break;
			}
			case (DirectionModes.MovingDown):
			{
				if (velocityAlongUpVector > 0)
				{
					SetDirectionMode(DirectionModes.MovingUp);
				}

				break;
			}
			default:
			{
				break;
			}
		}
	}

	public override void StateStart()
    {
		logic.MyObjectEventDispatcher.Subscribe<ForceVolumeAddedToTracker>(OnForceVolumeAddedToTracker);
		logic.MyObjectEventDispatcher.Subscribe<ForceVolumeRemovedFromTracker>(OnForceVolumeRemovedFromTracker);

		// Built once. The falling flags are default 2D plus ENTER_FREEFALL, and the updraft flags
		// also skip the jump-on init, the land try-enter and the jump-on to gravity step.
		mFallUpdateFlagsFalling = PlayerStateFallCommon.UpdateFlags.GetFlags(PlayerStateFallCommon.UpdateFlags.UpdateFlagsDefault2D, PlayerStateFallCommon.UpdateFlags.Flags.ENTER_FREEFALL);
		mFallUpdateFlagsInUpdraft = PlayerStateFallCommon.UpdateFlags.GetFlags(mFallUpdateFlagsFalling,
			PlayerStateFallCommon.UpdateFlags.Flags.SkipInitJumpOnFromGround |
			PlayerStateFallCommon.UpdateFlags.Flags.SkipLandOnTryEnter |
			PlayerStateFallCommon.UpdateFlags.Flags.SkipJumpOnToGravity);
    }

	public override void StateOnDestroy()
	{
		logic.MyObjectEventDispatcher.Unsubscribe<ForceVolumeAddedToTracker>(OnForceVolumeAddedToTracker);
		logic.MyObjectEventDispatcher.Unsubscribe<ForceVolumeRemovedFromTracker>(OnForceVolumeRemovedFromTracker);
	}

	public override void StateEnter(CharState fromState)
	{
		states.Common.Common2DMain.StateEnterCheck(fromState, this);
		states.Common.CommonFall.StateEnterCheck(this);

		StateEnterStartDefaultAnimation(fromState, this);

		mAnimator = MyPlayerXFModels.GetAnimatorCurrent();
		PlayerAnimationHash.ParameterAnimationSubStateFreefall.SetInt(mAnimator, AnimationSubStates.InFreefall);

		motion.MotionY.SetMode(PlayerMotionY.Modes.NoGravity);

		// Marks a jump when entered from the ground. Ground sticking stays off until the updraft
		// ends or the state exits.
		if (ground.IsGrounded)
		{
			ground.SetPlayerJumped();
		}

		ground.StickToGround = false;

		mDirectionMode = DirectionModes.Null;
		SetDirectionMode(DirectionModes.MovingUp);

		logic.MyPlayerTongue.InterruptTongue();
		// The tongue is blocked for the whole state and released in StateExit.
		logic.MyPlayerTongue.ExternalPreventTongueOut(true);

		mCurrentBoostVelocity = 0;
		mAnimatorFreefallBoost = 0;
		PlayerAnimationHash.ParameterFreefallYBoost.SetFloat(mAnimator, mAnimatorFreefallBoost);

		logic.MyObjectEventDispatcher.Dispatch(mPlayerEnterFreefallEvent);
	}

	public override void StateUpdate()
	{
		AnimationStateUpdate();

		bool wasCommonFallStateEnded = states.Common.CommonFall.StateUpdate2D(
			!IsUpdraftActive() ? 
			mFallUpdateFlagsFalling :
			mFallUpdateFlagsInUpdraft);
		
		if (wasCommonFallStateEnded)
		{
			return;
		}

		if (IsFreefallEnded())
		{
			stateLogic.SetState(GetPlayerState2DFallIdleOrMotion());
			return;
		}
	}

	public void AnimationStateUpdate()
    {
		// The exit animation starts only after moving down with no updraft for
		// MinMoveDownBeforeExitDuration. Below ExitFreefallGroundCloseDistance it starts at once.
		// Any upward or updraft frame restarts the wait.
		bool isMovingDown = IsUpdraftActive() == false &&
			mDirectionMode == DirectionModes.MovingDown;

		if (isMovingDown)
        {
			if (ground.HeightAboveGround < ExitFreefallGroundCloseDistance)
			{
				mMinMoveDownBeforeExitCountdown = 0;
            }
			else
            {
				MoveMath.CountdownToZero(ref mMinMoveDownBeforeExitCountdown);
			}
        }
		else
        {
			mMinMoveDownBeforeExitCountdown = MinMoveDownBeforeExitDuration;
        }

		int animatorSubState =
			mMinMoveDownBeforeExitCountdown > 0 ?
			AnimationSubStates.InFreefall :
			AnimationSubStates.ExitingFreefall;

		PlayerAnimationHash.ParameterAnimationSubStateFreefall.SetInt(mAnimator, animatorSubState);
	}

	public override void StateFixedUpdate()
	{
		base.StateFixedUpdate();

		if (statesCommon.Common2DTransitions.EvaluateFixedUpdateTransitions())
		{
			return;
		}

		if (IsUpdraftActive())
		{
			motion.MotionY.SetMode(PlayerMotionY.Modes.NoGravity);

			// Eases Y velocity toward zero at VelocityYReductionSpeed per second. Example: 10 per
			// second over a 0.02 step takes 3 to 2.8. Adding the difference sets the cached Y to
			// that value.
			float newYVelocity = Mathf.MoveTowards(
				velocityCache.GetVelocityY(), 
				0, 
				VelocityYReductionSpeed * Time.deltaTime);

			velocityCache.AddToVelocity(
				new Vector3(0, (newYVelocity - velocityCache.GetVelocityY()), 0));
			
			
		}
		else
		{
			ground.StickToGround = true;
			motion.MotionY.SetMode(PlayerMotionY.Modes.WithGravity);

			mExitBoostTimer.Update();

			if (mExitBoostTimer.IsRunning())
            {
				// Adds the negated current gravity, at full strength when the timer starts and
				// fading linearly to nothing at its limit. Halfway through it adds half.
				float gravity = -gravitySets.GetCurrentGravity();

				float exitBoostGravity = Mathf.Lerp(gravity, 0, mExitBoostTimer.GetNormalisedTimeElapsed());
				
				velocityCache.AddToVelocity(new Vector3(0, exitBoostGravity * Time.deltaTime, 0));
			}
		}

		UpdateDirectionMode();
		UpdateMovement();
	}

	private void UpdateMovement()
	{
		float inputZ = inputStore.MoveStick.InputVectorXZCameraAdjusted.z;

		// Positive stick Z scales by BoostUpAcceleration, and anything else by
		// BoostDownAcceleration.
		inputZ *= inputZ > 0 ? BoostUpAcceleration : BoostDownAcceleration;

		// Decay, add, then clamp on each fixed step, so both Max fields are magnitudes. Example: a
		// DecelerationRate of 0.9 with constant input a settles at 10a before clamping.
		mCurrentBoostVelocity *= DecelerationRate;
		mCurrentBoostVelocity += inputZ;
		mCurrentBoostVelocity = Mathf.Clamp(mCurrentBoostVelocity, -MaxVelocityBoostDown, MaxVelocityBoostUp);

		logic.MyRigidbodyMover.AddToVelocity(Vector3.up * mCurrentBoostVelocity);

		// The animator value trails the boost instead of jumping with it.
		mAnimatorFreefallBoost = Mathf.Lerp(mAnimatorFreefallBoost, 
			mCurrentBoostVelocity, 
			Time.deltaTime * AnimatorBoostStrength);

		PlayerAnimationHash.ParameterFreefallYBoost.SetFloat(mAnimator, mAnimatorFreefallBoost);
	}
	
	public override void StateExit(CharState intoState)
	{
		logic.MyObjectEventDispatcher.Dispatch(mPlayerExitFreefallEvent);

		SetDirectionMode(DirectionModes.Null);

		logic.MyPlayerTongue.ExternalPreventTongueOut(false);

		ground.StickToGround = true;
		motion.MotionY.SetMode(PlayerMotionY.Modes.WithGravity);

		states.Common.CommonFall.StateExitCheck();
		states.Common.Common2DMain.StateExitCheck(intoState, this);
	}
	
	private bool IsFreefallEnded()
    {
		// The state continues through the exit boost after the updraft is gone.
		return mExitBoostTimer.IsRunning() == false &&
			IsUpdraftActive() == false;
	}

	private bool IsUpdraftActive()
	{
		float updraftAcceleration = logic.MyForceVolumeTracker.GetTotalForce().y;
		// Strictly greater, so a force equal to MinYForceToEnter does not count.
		return updraftAcceleration > MinYForceToEnter;
	}

	private bool IsFreefallRequired()
    {
		return IsUpdraftActive();
    }

	public bool TryEnterState()
    {
		if (MyHealth.IsDead())
        {
			return false;
		}

		if (IsFreefallRequired() == false)
        {
			return false;
		}

		stateLogic.SetState(states.State2DFreefall);
		return true;
	}

	private void OnForceVolumeAddedToTracker(ForceVolumeAddedToTracker eventParams)
    {
		// Entering a new volume cancels any pending exit boost.
		mExitBoostTimer.StopTimer();
    }

	private void OnForceVolumeRemovedFromTracker(ForceVolumeRemovedFromTracker eventParams)
	{
		// The boost starts only when the last volume is left; leaving one of several does not
		// start it.
		if (logic.MyForceVolumeTracker.HasForceVolume() == false)
		{
			mExitBoostTimer.TimeLimit = ExitBoostTimeSeconds;
			mExitBoostTimer.ResetAndStartTimer();
		}
	}
}
