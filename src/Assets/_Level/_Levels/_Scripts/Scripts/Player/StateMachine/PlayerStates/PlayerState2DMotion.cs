/*
 * Drives 2D ground movement by keeping a private sub-state (default motion, turning, sliding to
 * stop, turning after a skid turn) alongside the animator. StateEnter picks the first sub-state
 * based on the previous state. StateFixedUpdate re-checks turning and sliding and records whether
 * idle is wanted. StateUpdate advances turns, updates the motion blend and then checks an ordered
 * chain of exits to other states. SetSubState undoes the old sub-state's rotation and root-motion
 * settings and writes the animator parameters for the new one. The turn's start and end yaw fields
 * are shared between SetSubState and the normalized-time update.
 */
using System;
using UnityEngine;


[Serializable]
public class PlayerState2DMotion : PlayerState
{
	public DevBool IsNotMovingMuchLoggingEnabled;
	public DevBool IsLoggingInputToBlendCalculator;
	public DevBool IsTurnQualificationLoggingEnabled;
	public DevBool IsSetSubStateLoggingEnabled;
	public DevBool IsTurnSpeedAnimationLoggingEnabled;
	public DevBool IsTurnAnimationNormalizedTimeLoggingEnabled;

	/// <summary>
	/// On entry from the skid turn state, this chooses TurningAfterSlide instead of DefaultMotion
	/// as the first sub-state.
	/// </summary>
	[Header("Skid Turn Feature (to enable also unmute the AnyState > 2DMotionSkidTurn transition)")]
	public bool IsSkidTurnFeatureEnabled;

	
	[Header("Starting to move")]
	[Tooltip("Enables an animation to play when starting off moving from idle or from going very very slow.")]
	public DevBool IsIntoRunFastFromIdleEnabled;




	[Header("Motion --> Turn")]
	[Tooltip("To initiate the turn animation the player must be travelling faster than this...")]
	public float MinimumSpeedToQualifyForTurn;

	/// <summary>
	/// None is set on exit, so a later entry does not resume a turn or slide.
	/// </summary>
	private enum SubStates
	{
		None,
		DefaultMotion,
		Turning,
		SlidingToStop,
		TurningAfterSlide
	}

	/// <summary>
	/// Integer values that SetSubState writes to the animator's motion sub-state parameter.
	/// </summary>
	private class AnimationSubStates
	{
		public const int Default = 0;

		public const int EnterSlideToStop = 2;
		public const int EnterTurnWalk = 3;
		public const int EnterTurnRun = 4;
	}

	[Header("Walk/Run <--> Sprint")]
	[Tooltip("The speed at which the player blends to/from sprinting. This value represents the delta % per second.")]
	public float SprintBlendPercentSpeed = 6.0f;

	[Header("Idle --> Motion ('into motion' animations)")]
	[Tooltip("The velocity must be less than this on entry to cause the 'get into run from idle' animation to be played.")]
	public float ChooseMotionIntoFromIdleAnimationVelocityThreshold = 0.7f;

	[Header("Idle --> Motion (walk or normal run)")]
	[Tooltip("Cross fade duration for Idle -> Walk/Run animation.")]
	public float MotionIntoFromIdleCrossFadeDuration = 0.1f;
	[Header("Idle --> Motion (fast run)")]
	[Tooltip("Cross fade duration for Idle -> Fast Run (Sprint) animation.")]
	public float MotionIntoRunFastFromIdleCrossFadeDuration = 0.1f;

	[Header("Idle --> Motion (Turn animation)")]
	[Tooltip("The cross fade duration used when entering the walk turn from the idle.")]
	public float MotionTurnWalkCrossFadeDuration = 0.1f;
	[Tooltip("The cross fade duration used when entering the run turn from the idle.")]
	public float MotionTurnRunCrossFadeDuration = 0.1f;

	[Header("Roll attack --> Motion ('slide' animation)")]
	[Tooltip("The cross fade duration to use when going from roll attack into motion (which we'll force into a slide).")]
	public float MotionIntoSlideFromRollAttackCrossFadeDuration = 0.1f;

	[Header("Keep in motion minimum duration")]
	[Tooltip("Don't exit to the idle state until this duration in this state has elapsed (effectively means there's a min duration on the animation).")]
	public float NoExitToIdleDuration = 0.3f;

	[Header("Motion - Minimum animation speed (more or less :-))")]
	[Tooltip("Use this value to make tiny taps of the stick or d-pad not play the animation too slowly. (It isn't the actual animation speed, but a velocity that relates to it).")]
	public float MinimumSpeedForChoosingAnimationBlendSpeed = 0.95f;

	[Header("Turn animation speed")]
	public float TurnAnimationChoiceVelocityThreshold = 3;

	[Header("Turn animation speed - WALK")]
	public float TurnSpeedWalkMapperMinXZSpeed = 1f;
	public float TurnSpeedWalkMapperMaxXZSpeed = 8f;
	public float TurnSpeedWalkMapperAnimSpeedForMinXZSpeed = 1.7f;
	public float TurnSpeedWalkMapperAnimSpeedForMaxXZSpeed = 1.0f;
	[Header("Turn animation speed - RUN")]
	public float TurnSpeedRunMapperMinXZSpeed = 1f;
	public float TurnSpeedRunMapperMaxXZSpeed = 8f;
	public float TurnSpeedRunMapperAnimSpeedForMinXZSpeed = 1.7f;
	public float TurnSpeedRunMapperAnimSpeedForMaxXZSpeed = 1.0f;

	/// <summary>
	/// Compared with the short name hash of an exiting animator state to detect the end of the
	/// slide-to-stop animation.
	/// </summary>
	private static readonly int sSlideToStopStateHash = Animator.StringToHash("2DSlideToStop");

	private SubStates mSubState = SubStates.None;

	private const string mAnimationEventQualifier2DMotionSlideToStopEnd = "2DMotionSlideToStopEnd";
	private float mNoExitToIdleCountdown = 0;

	/// <summary>
	/// Cached on StateEnter from the current model.
	/// </summary>
	private Animator mAnimator = null;

	/// <summary>
	/// Written on each fixed step by UpdateSubState and read by StateUpdate to decide on the idle
	/// exit.
	/// </summary>
	private bool mIdleIsWanted = false;

	/// <summary>
	/// The first switch undoes whatever the old sub-state set up, and the second sets up the new
	/// one. mSubState is assigned last so that the first switch still sees the old value. Leaving
	/// Turning turns off root-motion yaw and snaps the yaw to the stored end yaw, so a turn that is
	/// interrupted still finishes facing the new side.
	/// </summary>
	private void SetSubState(SubStates newState)
	{
		switch (mSubState)
		{
			case SubStates.None:
				PlayerAnimationHash.ParameterAnimationSubStateMotion.SetInt(mAnimator, AnimationSubStates.Default);
				break;

			case SubStates.Turning:
				MyPlayerOnAnimatorMoveReceiver.SetMode(PlayerOnAnimatorMoveReceiver.Modes.Disabled);
				if (newState == SubStates.None)
				{
					mTurningEndRotationOriginalYawDeg = mTurningEndRotationLatestYawDeg;
				}
				rotate.SetTargetAndCurrentYaw(mTurningEndRotationOriginalYawDeg);
				rotate.SetMode(PlayerRotate.Modes.Mode2DDefault);
				break;

			case SubStates.SlidingToStop:
				rotate.SetMode(PlayerRotate.Modes.Mode2DDefault);
				break;

			case SubStates.TurningAfterSlide:
				rotate.SetMode(PlayerRotate.Modes.Mode2DDefault);
				break;
		}

		switch (newState)
		{
			case SubStates.None:
				PlayerAnimationHash.ParameterAnimationSubStateMotion.SetInt(mAnimator, AnimationSubStates.Default);
				break;

			case SubStates.DefaultMotion:
				PlayerAnimationHash.ParameterAnimationSubStateMotion.SetInt(mAnimator, AnimationSubStates.Default);
				break;

			case SubStates.Turning:
				// Copies the current mirror blend into the turn's mirror blend so the turn
				// animation starts mirrored the same way as the motion it replaces.
				float mirrorDirectionBlend = mAnimator.GetFloat(PlayerAnimationHash.Parameter2DMirrorDirectionBTBlend.Hash);
				mAnimator.SetFloat(PlayerAnimationHash.Parameter2DMirrorDirectionTurnBTBlend.Hash, mirrorDirectionBlend);

				float totalVelocity = velocityCache.GetVelocityXZ().magnitude;
				float animationSpeed;
				if (totalVelocity < TurnAnimationChoiceVelocityThreshold)
				{
					// turn into walk
					PlayerAnimationHash.ParameterAnimationSubStateMotion.SetInt(mAnimator, AnimationSubStates.EnterTurnWalk);
					animationSpeed = MoveMath.MapClamped(totalVelocity, TurnSpeedWalkMapperMinXZSpeed, TurnSpeedWalkMapperMaxXZSpeed, TurnSpeedWalkMapperAnimSpeedForMinXZSpeed, TurnSpeedWalkMapperAnimSpeedForMaxXZSpeed);
					PlayerAnimationHash.Parameter2DTurnSpeedMultiplier.SetFloat(mAnimator, animationSpeed);
				}
				else
				{
					// turn into run
					PlayerAnimationHash.ParameterAnimationSubStateMotion.SetInt(mAnimator, AnimationSubStates.EnterTurnRun);
					animationSpeed = MoveMath.MapClamped(totalVelocity, TurnSpeedRunMapperMinXZSpeed, TurnSpeedRunMapperMaxXZSpeed, TurnSpeedRunMapperAnimSpeedForMinXZSpeed, TurnSpeedRunMapperAnimSpeedForMaxXZSpeed);
					PlayerAnimationHash.Parameter2DTurnSpeedMultiplier.SetFloat(mAnimator, animationSpeed);
				}

				// Root motion overwrites yaw during the turn, and the rotation mode no longer sets
				// the target yaw from input, so the target set below stays in place.
				MyPlayerOnAnimatorMoveReceiver.SetMode(PlayerOnAnimatorMoveReceiver.Modes.OverwriteYaw);
				rotate.SetMode(PlayerRotate.Modes.Mode2DPlayWithoutSettingTargetYaw);

				// store rotation
				{
					// The start yaw is the side currently faced and the end yaw is the opposite
					// side. For example, a faced sign of 1 gives an end yaw for direction -1.
					float signOfFacedDirection2DInX = rotate.GetSignOfFacedDirection2DInX();

					mTurningStartRotationOriginalYawDeg = rotate.GetYawFromDirection2D(signOfFacedDirection2DInX);
					mTurningEndRotationOriginalYawDeg = rotate.GetYawFromDirection2D(signOfFacedDirection2DInX * -1);
					mTurningEndRotationLatestYawDeg = mTurningEndRotationOriginalYawDeg;
					
					rotate.SetTargetYaw(mTurningEndRotationOriginalYawDeg);
					SetTurnNormalizedTimeBasedUponRotation();
				}
				break;

			case SubStates.SlidingToStop:
				PlayerAnimationHash.ParameterAnimationSubStateMotion.SetInt(mAnimator, AnimationSubStates.EnterSlideToStop);
				rotate.SetMode(PlayerRotate.Modes.Mode2DPlayWithoutSettingTargetYaw);
				break;

			case SubStates.TurningAfterSlide:
				rotate.SetMode(PlayerRotate.Modes.Mode2DPlayWithoutSettingTargetYaw);
				break;
		}

		mSubState = newState;
	}

	/// <summary>
	/// Only ends the slide when the slide-to-stop animator state exits while still sliding. If a
	/// turn has already taken over, the event is ignored.
	/// </summary>
	private void OnAnimatorStateExitEvent(AnimatorStateExitEvent eventParams)
	{
		if (eventParams.StateInfo.shortNameHash == sSlideToStopStateHash && mSubState == SubStates.SlidingToStop)
		{
			SetSubState(SubStates.DefaultMotion);
		}
	}

	/// <summary>
	/// Subscribed for the life of the state object rather than per entry, and removed in
	/// StateOnDestroy.
	/// </summary>
	public override void StateStart()
	{
		logic.MyObjectEventDispatcher.Subscribe<AnimatorStateExitEvent>(OnAnimatorStateExitEvent);
	}

	public override void StateOnDestroy()
	{
		logic.MyObjectEventDispatcher.Unsubscribe<AnimatorStateExitEvent>(OnAnimatorStateExitEvent);
	}

	/// <summary>
	/// fromPlayerState must be non-null. The override is added only when every
	/// Is2DAirStatePreMotion flag is set on it.
	/// </summary>
	public void FallIntoLandLerpSetOverrideCheck(PlayerState fromPlayerState)
	{
		if (fromPlayerState.IsMaskFlagAllSet(StateFlagMask.Flags.Is2DAirStatePreMotion))
		{
			logic.LerpSetsOverrideController.AddOverride();
		}
	}

	public override void StateEnter(CharState fromState)
	{
		states.Common.Common2DMain.StateEnterCheck(fromState, this);
		statesCommon.Common2DNetting.TrySetGroundedFromNetting(false);

		mAnimator = MyPlayerXFModels.GetAnimatorCurrent();
        // Resetting to None makes SetSubState's first switch run the None case instead of undoing
        // a stale sub-state.
        mSubState = SubStates.None;

		SubStates initialSubState = SubStates.DefaultMotion;
		mIdleIsWanted = false;

		// The slide after a roll attack only happens when the lerp target velocity is exactly zero
		// in XZ.
		bool isAllowedIntoSlideAfterRollAttack = (fromState == states.State2DRollAttack && MoveMath.SqrMagnitudeXZ(motion.ModeLerping.VelocityTarget) == 0);

		FallIntoLandLerpSetOverrideCheck(fromState as PlayerState);

		bool startIntoMotionUsingCommonTrigger = false;
		// Coming from a skid turn, the yaw snaps to the side opposite the one faced, and the
		// animator cross-fades straight into the skid turn animation on layer 0. The shared motion
		// trigger is skipped for this path.
		if (fromState == states.State2DMotionSkidTurn)
		{
			float signOfFacedDirection2DInX = mAnimator.GetFloat(PlayerAnimationHash.Parameter2DMirrorDirectionBTBlend.Hash);
			mAnimator.SetFloat(PlayerAnimationHash.Parameter2DMirrorDirectionTurnBTBlend.Hash, signOfFacedDirection2DInX);

			rotate.SetTargetAndCurrentYawFromDirection2D(-rotate.GetSignOfFacedDirection2DInX());
			animationTransition.CrossFadeInFixedTime(PlayerAnimationHash.AnimatorState2DMotionSkidTurn, 0.0f, 0);
			startIntoMotionUsingCommonTrigger = true;
			initialSubState = IsSkidTurnFeatureEnabled ? SubStates.TurningAfterSlide : SubStates.DefaultMotion;
		}
		else if (isAllowedIntoSlideAfterRollAttack) 
		{ 
			initialSubState = SubStates.SlidingToStop;
		}
		else if (IsTurningWanted())
		{
			initialSubState = SubStates.Turning;
		}

		if(!startIntoMotionUsingCommonTrigger)
		{
			PlayerAnimationHash.ParameterState2DMotionTrigger.SetTrigger(mAnimator);
		}

		SetSubState(initialSubState);

		// Reset state timer
		mNoExitToIdleCountdown = NoExitToIdleDuration; // Minimum duration for animation to run
	}

	public override void StateUpdate()
	{
		base.StateUpdate();

		// The countdown is advanced before the check, so the idle suppression ends on the frame it
		// reaches zero.
		MoveMath.CountdownToZero(ref mNoExitToIdleCountdown);
		if (mNoExitToIdleCountdown > 0)
		{
			mIdleIsWanted = false;
		}

		switch (mSubState)
		{
			case SubStates.DefaultMotion:
			case SubStates.SlidingToStop:
				if (IsTurningWanted())
				{
					SetSubState(SubStates.Turning);
				}
				break;

			case SubStates.Turning:
				SetTurnNormalizedTimeBasedUponRotation();
				// The turn ends when the rotation component stops rotating.
				bool turnDone = !rotate.IsRotating();
				if (turnDone)
				{
					SetSubState(SubStates.DefaultMotion);
				}
				break;

			case SubStates.TurningAfterSlide:
				// TurningAfterSlide lasts as long as the animator's skid-turn-active flag stays
				// set.
				bool wasStartingTurn = PlayerAnimationHash.Parameter2DMotionSkidTurnIsActiveAnimatorFlag.GetBool(mAnimator);
				if (!wasStartingTurn)
				{
					SetSubState(SubStates.DefaultMotion);
				}
				break;
		}

		UpdateAnimatorMotion();
		states.Common.Common2DMain.StateUpdate();

		// Checks run in priority order and the first match wins. The TryEnter and TryEnterSkidTurn
		// calls switch state themselves, so their empty bodies only stop the chain. Idle is
		// checked last, so any other exit takes precedence over it.
		if (jump.isJumpTriggered(false))
		{
			stateLogic.SetState(GetPlayerState2DJump());
		}
		else if (statesCommon.Common2DSwimUnderwater.IsUnderwaterDepthIndicatingSwimEnter())
		{
			stateLogic.SetState(GetPlayerState2DSwimUnderwaterIdle());
		}
		else if (states.State2DBasicAttack.TryEnterStandOrRollAttackState())
		{
		}
		else if (statesCommon.Common2DNetting.IsMoveActivated(false))
		{
			stateLogic.SetState(states.State2DNettingMotion);
		}
		else if (states.State2DFall.IsFallRequired())
		{
			stateLogic.SetState(states.State2DFall);
		}
		else if (states.State2DSlipSlope.IsMoveActivated(false))
		{
			stateLogic.SetState(states.State2DSlipSlope);
		}
		else if(states.State2DSwimShallowWater.IsInShallowWater())
		{
			stateLogic.SetState(states.State2DSwimShallowWater);
		}
		else if (states.State2DCrouch.IsMoveActivated())
		{
			stateLogic.SetState(states.State2DCrouch);
		}
		else if (states.State2DFreefall.TryEnterState())
		{
		}
		else if (states.State2DWallLean.TryEnterState())
		{
		}
		else if (states.State2DMotionSkidTurn.TryEnterSkidTurnOnDirectionChange())
		{
		}
		else if (states.State2DSuperSonar.TryEnterState())
		{
		}
		else if(statesCommon.Common2DScrewThis.TryEnterState())
		{
		}
		else if (mIdleIsWanted)
		{
			stateLogic.SetState(states.State2DIdle);
		}

		// Carry and throw updates run every frame, even when a state change was requested above.
		states.Common.CommonCarry.StateUpdate(this, CarryBehaviourFlag.CanPick | CarryBehaviourFlag.CanThrow);
		states.Common.CommonLayleeThrow.StateUpdate(this);
	}

	public override void StateExit(CharState intoState)
	{
		// Clear sub state, we may be coming back into idle later and we don't want to think we're in sliding to stop of turning state again!
		SetSubState(SubStates.None);

		// The trigger is reset only while the animator is active and enabled.
		if (((Behaviour)mAnimator).isActiveAndEnabled)
		{
			PlayerAnimationHash.ParameterState2DMotionTrigger.ResetTrigger(mAnimator);
		}
   
		states.Common.Common2DMain.StateExitCheck(intoState, this);
	}

	/// <summary>
	/// Returns false while a skid turn is active, when the stick has no X input, on a sticky
	/// surface, or during a tongue tween. Otherwise a turn is wanted only when the willed direction
	/// differs from the faced sign, the yaw is fully left or right (not mid-turn), and the absolute
	/// X velocity exceeds MinimumSpeedToQualifyForTurn.
	/// </summary>
	private bool IsTurningWanted()
	{
		if (PlayerAnimationHash.Parameter2DMotionSkidTurnIsActiveAnimatorFlag.GetBool(mAnimator) ||
			inputStore.MoveStick.InputVectorXZCameraAdjusted.x == 0||
			logic.ObjectSurfaceTracker.IsOnStickySurface() ||
			logic.MyPlayerTongue.IsTongueTweenActive())
		{
			return false;
		}

		float directionInputWilled = PlayerStateHelper.Calculate2DDirectionFromStickElseFromVelocityElseFromRotation(this);
		float signOfFacedDirection2DInX = rotate.GetSignOfFacedDirection2DInX();
		if (directionInputWilled != signOfFacedDirection2DInX)
		{
			float yaw = rotate.GetCurrentYawDeg();
			if(rotate.IsYawAngleDegFullyLeftOrRight2D(yaw))
			{
				float velocityMagnitudeX = Mathf.Abs(velocityCache.GetVelocityX());
				if (velocityMagnitudeX > MinimumSpeedToQualifyForTurn)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Only DefaultMotion and SlidingToStop do any work here. In the other sub-states idleIsWanted
	/// stays false.
	/// </summary>
	private void UpdateSubState(out bool idleIsWanted)
	{
		idleIsWanted = false;
		switch (mSubState)
		{
			case SubStates.DefaultMotion:
			case SubStates.SlidingToStop:
				{
					// During a tongue tween, the target yaw is frozen on the faced side, and only
					// once, when the mode is still the default. Afterwards the default mode is
					// restored.
					if (logic.MyPlayerTongue.IsTongueTweenActive())
					{
						if (rotate.GetMode() == PlayerRotate.Modes.Mode2DDefault)
						{
							rotate.SetMode(PlayerRotate.Modes.Mode2DPlayWithoutSettingTargetYaw);
							rotate.SetTargetYawFromDirection2D(rotate.GetSignOfFacedDirection2DInX());
						}
					}
					else if (rotate.GetMode() != PlayerRotate.Modes.Mode2DDefault)
					{
						rotate.SetMode(PlayerRotate.Modes.Mode2DDefault);
					}

					// A wanted turn takes precedence over both idle zones. A sliding idle enters
					// SlidingToStop only once rather than restarting it.
					if (IsTurningWanted())
					{
						SetSubState(SubStates.Turning);
					}
					else
					{
						PlayerState2DIdle.MotionZones idleMotionZones = states.State2DIdle.CalculateWantedMotionZone();
						if (idleMotionZones == PlayerState2DIdle.MotionZones.WantToStopSoEnterStaticIdle)
						{
							idleIsWanted = true;
						}
						else if ((idleMotionZones == PlayerState2DIdle.MotionZones.WantToStopSoEnterSlidingIdle) && mSubState != SubStates.SlidingToStop)
						{
							SetSubState(SubStates.SlidingToStop);
						}
					}
				}
				break;

			case SubStates.Turning:
				break;
		}
	}
	public override void StateFixedUpdate()
	{
		base.StateFixedUpdate();
		if (statesCommon.Common2DTransitions.EvaluateFixedUpdateTransitions())
		{
			return;
		}

		// Overwrites mIdleIsWanted on every fixed step that is not cut short by a common
		// transition.
		UpdateSubState(out mIdleIsWanted);

		// A sticky surface sends the player to sticky motion even after the sub-state update
		// above.
		if (logic.ObjectSurfaceTracker.IsOnStickySurface())
		{
			stateLogic.SetState(states.State2DMotionSticky);
		}
	}

	/// <summary>
	/// Fetches the current animator on each call instead of using the cached one.
	/// </summary>
	public void UpdateAnimatorMotion()
	{
		Animator myAnimator = MyPlayerXFModels.GetAnimatorCurrent();
		PlayerAnimationHash.Parameter2DMotionBTBlend.SetFloat(myAnimator, motion.CalculateSpeedMixForAnimatorMotion());
	}

	/// <summary>
	/// Maps the current yaw between the stored start and end yaws to a value from 0 to 1. For
	/// example, with a start of 90, an end of -90 and a current yaw of 0, the result is 0.5.
	/// </summary>
	private void SetTurnNormalizedTimeBasedUponRotation()
	{
		float yawCurrentDeg = rotate.GetCurrentYawDeg();
		float normalizedTimeBasedUponRotation = MoveMath.MapClamped(yawCurrentDeg, mTurningStartRotationOriginalYawDeg, mTurningEndRotationOriginalYawDeg, 0f, 1f);
		PlayerAnimationHash.Parameter2DTurnNormalizedTime.SetFloat(mAnimator, normalizedTimeBasedUponRotation);
	}

	/// <summary>
	/// Set when a turn begins. The original end yaw is also the value the yaw snaps to when a turn
	/// ends.
	/// </summary>
	private float mTurningStartRotationOriginalYawDeg = 0f;
	private float mTurningEndRotationOriginalYawDeg = 0f;
	private float mTurningEndRotationLatestYawDeg = 0f;
}
