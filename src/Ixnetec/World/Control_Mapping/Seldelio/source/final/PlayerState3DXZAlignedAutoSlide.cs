/*
 * Runs a sliding state in which the player moves along one world axis at a time, driven by a
 * private substate machine. Entry pushes the speed and lerp sets and switches rotation and motion
 * to a yaw target and an XZ input override; exit undoes both in reverse order. StateUpdate reads
 * stick and jump input for the current substate and moves on through SetSubState, which first
 * cleans up the substate being left and then sets up the one entered. StateLateUpdate only moves
 * the prepare substate into the looping motion. While grounded, a surface whose settings are
 * absent or do not enable auto slide sends the player back to the normal idle or motion state.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerState3DXZAlignedAutoSlide : PlayerState
{
	/// <summary>
	/// None is the substate outside this state: entry and exit pass through it, and leaving None
	/// decides whether the stick must be released before it can pick a direction.
	/// </summary>
	private enum SubStates
	{
		None,
		IdleFirstTimeOnIce,
		Idle,
		MotionLayleePullIntoBeforeMoving,
		MotionLayleePullLoopMoving,
		MotionLayleePullRecoverStoppedMoving,
		MotionLayleePullJump,
		IdleJump,
		MotionYookaWobbleShortDistance
	}

	public DevBool IsLoggingSubStateChangeEnabled;

	public SpeedSet LayleePullSpeedSet;

	public SpeedSet YookaWobbleSpeedSet;

	public PlayerLerpSet LerpSet;

	[Tooltip("If we came into a slide from a jump from ice we'll usually auto trigger a dive and new slide, unless we're going slower than this.")]
	public float ChooseDiveOrIdleSpeedThreshold = 4f;

	[Tooltip("The stick is moved enough to choose a direction if the magnitude is more than this.")]
	public float StickIsDirectionChosenThresholdMagnitude = 0.1f;

	[Tooltip("The stick is 'released' if the magnitude is this or less.")]
	public float StickIsReleasedThresholdMagnitude;

	[Header("'Choosing Motion - Laylee Pull' vs 'Yooka Wobble Short Distance'")]
	public float LookaheadCapsuleDistanceForDecidingMotionMethod = 2.1f;

	[Header("Motion - Laylee Pull")]
	[Tooltip("When entering the LayleePull animation, force the current rotation to have this value added; this means that when the standard rotation to target occurs on a 180 degree turn it always prefers clockwise. The reason for having this is because the idle animation is for aesthetic reasons at +45 degrees")]
	public float LayleePullPrepareOneOffRotationOffset = 2f;

	[Tooltip("Don't move for this initial duration as we prepare to dive.")]
	public float LayleePullPrepareDuration = 0.05f;

	[Tooltip("Wait for this duration before considering any directional input again.")]
	public float LayleePullRecoverDuration = 0.3f;

	[Tooltip("When transitioning from the Laylee Pull 'Into' to the 'Loop' there is a change in the offset in the animation so we need to match this in code.")]
	public float LayleePullIntoToLoopAnimationCompensationOffset = 2.1f;

	[Tooltip("Exit to the recover state when the speed is reduced to this or less.")]
	public float LayleePullExitSpeedThreshold = 8f;

	[Header("Motion - Yooka Wobble")]
	[Tooltip("Exit when the speed is reduced to this or less.")]
	public float YookaWobbleExitSpeedThreshold = 1.5f;

	[Header("Either motion substate")]
	[Tooltip("Wait in the state for this duration before checking for an exit condition.")]
	public float MotionWaitBeforeCheckingSpeedDuration = 0.2f;

	[Header("Jumping")]
	public float VelocityLayleePullJumpY = 22f;

	public float VelocityIdleJumpY = 16f;

	public float LayleePullNoInstantRejumpDuration = 0.25f;

	private SubStates mSubState;

	private Animator mAnimator;

	private Vector3 mMoveDirectionWanted;

	/// <summary>
	/// Makes Idle ignore a stick that was already held when the slide began; it must drop to the
	/// released threshold once before a direction counts.
	/// </summary>
	private bool mIsStickReleasedSinceFirstTime;

	private float mLayleePullPrepareCountdown;

	private float mLayleePullRecoverCountdown;

	/// <summary>
	/// Blocks a jump from the loop right after landing from a pull jump; it is set when
	/// MotionLayleePullJump is left and ticks down every update.
	/// </summary>
	private float mLayleePullNoInstantRejumpCountdown;

	/// <summary>
	/// Shared by both motion substates; HasPlayerStoppedMoving only compares speed once this has
	/// reached zero, so motion has time to build up.
	/// </summary>
	private float mMotionWaitBeforeCheckingSpeedCountdown;

	public override void StateEnter(CharState fromState)
	{
		mAnimator = MyPlayerXFModels.GetAnimatorCurrent();
		PlayerAnimationHash.Parameter3DIceLayleePullMotionTrigger.ResetTrigger(mAnimator);
		speedSets.Push(LayleePullSpeedSet);
		lerpSets.Push(LerpSet);
		rotate.SetMode(PlayerRotate.Modes.ModeYawRotateTowardsTarget);
		motion.SetInputCalculationMode(PlayerMotion.InputCalculationModes.ModeUseXZInputOverride);
		motion.SetIdleInputXZOverride(Vector3.zero);
		// Only true when coming from the 3D jump state and that jump's surface settings are
		// present and enable auto slide.
		bool isFromIceJump = false;
		if (fromState == states.State3DJump)
		{
			ObjectSurfaceMovementSettings jumpFromObjectSurfaceSettings = states.State3DJump.JumpFromObjectSurfaceSettings;
			isFromIceJump = (bool)jumpFromObjectSurfaceSettings && jumpFromObjectSurfaceSettings.EnterAutoSlide;
		}
		// Forcing None first makes SetSubState run its None branch, which clears
		// mIsStickReleasedSinceFirstTime for both idle targets below.
		mSubState = SubStates.None;
		if (isFromIceJump)
		{
			StateEnterStartDefaultAnimation(fromState, this, PlayerAnimationHash.AnimatorState3DIceIdleFromIceJump);
			SetSubState(SubStates.Idle);
		}
		else
		{
			StateEnterStartDefaultAnimation(fromState, this, PlayerAnimationHash.AnimatorState3DIceIdleFirstTimeOnIce);
			SetSubState(SubStates.IdleFirstTimeOnIce);
		}
	}

	public override void StateUpdate()
	{
		MoveMath.CountdownToZero(ref mLayleePullNoInstantRejumpCountdown);
		switch (mSubState)
		{
		case SubStates.IdleFirstTimeOnIce:
			// Stays here until the animator reports that the idle animation is active.
			if (PlayerAnimationHash.Parameter3DIceIdleIsActiveAnimatorFlag.GetBool(mAnimator))
			{
				SetSubState(SubStates.Idle);
			}
			break;
		case SubStates.Idle:
		{
			float magnitude = inputStore.MoveStick.StickHistory.GetLatestItem().Magnitude;
			if (magnitude <= StickIsReleasedThresholdMagnitude)
			{
				mIsStickReleasedSinceFirstTime = true;
			}
			// Example: with a released threshold of 0 and a chosen threshold of 0.1, the stick
			// must return to 0 once and then pass 0.1 before a direction is picked.
			if (mIsStickReleasedSinceFirstTime && magnitude > StickIsDirectionChosenThresholdMagnitude)
			{
				mMoveDirectionWanted = CalculateMoveDirectionWanted();
				// A pull later teleports the player forward, so it is only chosen when the capsule
				// fits at the lookahead distance; otherwise the short wobble is used.
				if (IsSufficientFreeSpaceAheadToAllowForTeleportPlayerPosition(mMoveDirectionWanted))
				{
					SetSubState(SubStates.MotionLayleePullIntoBeforeMoving);
				}
				else
				{
					SetSubState(SubStates.MotionYookaWobbleShortDistance);
				}
			}
			else if (jump.isJumpTriggered(false))
			{
				SetSubState(SubStates.IdleJump);
			}
			break;
		}
		case SubStates.MotionLayleePullIntoBeforeMoving:
			// The exit from this substate is handled in StateLateUpdate.
			break;
		case SubStates.MotionLayleePullLoopMoving:
			// A jump takes priority over the stop check; after a pull jump it stays blocked until
			// the rejump countdown reaches zero.
			if (mLayleePullNoInstantRejumpCountdown == 0f && jump.isJumpTriggered(false))
			{
				SetSubState(SubStates.MotionLayleePullJump);
			}
			else if (HasPlayerStoppedMoving(LayleePullExitSpeedThreshold))
			{
				// If the pull-jump animation is still active when the player stops, recovery is
				// skipped and the first-time idle is used instead.
				if (PlayerAnimationHash.Parameter3DIceLayleePullJumpIsActiveAnimatorFlag.GetBool(mAnimator))
				{
					SetSubState(SubStates.IdleFirstTimeOnIce);
				}
				else
				{
					SetSubState(SubStates.MotionLayleePullRecoverStoppedMoving);
				}
			}
			break;
		case SubStates.MotionLayleePullRecoverStoppedMoving:
			if (MoveMath.CountdownToZeroStatus(ref mLayleePullRecoverCountdown) <= 0)
			{
				SetSubState(SubStates.Idle);
			}
			break;
		case SubStates.MotionYookaWobbleShortDistance:
			if (HasPlayerStoppedMoving(YookaWobbleExitSpeedThreshold))
			{
				SetSubState(SubStates.Idle);
			}
			break;
		case SubStates.MotionLayleePullJump:
			if (HasPlayerStoppedMoving(LayleePullExitSpeedThreshold))
			{
				SetSubState(SubStates.IdleFirstTimeOnIce);
			}
			else if (ground.IsGrounded)
			{
				SetSubState(SubStates.MotionLayleePullLoopMoving);
			}
			else if (states.State3DGroundPound.IsMoveActivated())
			{
				stateLogic.SetState(states.State3DGroundPound);
			}
			break;
		case SubStates.IdleJump:
			if (ground.IsGrounded)
			{
				SetSubState(SubStates.IdleFirstTimeOnIce);
			}
			break;
		}
		// The surface check only runs while grounded, so a jump that leaves the surface does not
		// end the state in mid air.
		if (!ground.IsGrounded)
		{
			return;
		}
		if (!MyObjectSurfaceTracker.SurfaceMovementSettings || !MyObjectSurfaceTracker.SurfaceMovementSettings.EnterAutoSlide)
		{
			stateLogic.SetState(GetPlayerState3DIdleOrMotion());
		}
	}

	/// <summary>
	/// Each call advances the shared wait countdown, and the speed is only compared once the
	/// countdown is done. Example: with a 0.2 wait and a pull exit threshold of 8, speeds below 8
	/// are ignored for the first 0.2 seconds of motion.
	/// </summary>
	private bool HasPlayerStoppedMoving(float speedTolerance)
	{
		float currentFlattenedSpeedXZ = motion.GetCurrentFlattenedSpeedXZ();
		return MoveMath.CountdownToZeroStatus(ref mMotionWaitBeforeCheckingSpeedCountdown) <= 0 && currentFlattenedSpeedXZ < speedTolerance;
	}

	/// <summary>
	/// Prepare ends only when its countdown is zero and the animator's Into flag has cleared, so it
	/// lasts at least LayleePullPrepareDuration even if the animation has already finished.
	/// </summary>
	public override void StateLateUpdate()
	{
		if (mSubState != SubStates.MotionLayleePullIntoBeforeMoving)
		{
			return;
		}
		MoveMath.CountdownToZero(ref mLayleePullPrepareCountdown);
		if (mLayleePullPrepareCountdown == 0f && !PlayerAnimationHash.Parameter3DIceLayleePullIntoIsActiveAnimatorFlag.GetBool(mAnimator))
		{
			SetSubState(SubStates.MotionLayleePullLoopMoving);
		}
	}

	public override void StateExit(CharState intoState)
	{
		// Leaving the current substate runs its cleanup first; a wobble swaps its speed set back,
		// so the LayleePullSpeedSet pop below matches the push made on entry.
		SetSubState(SubStates.None);
		motion.SetInputCalculationMode(PlayerMotion.InputCalculationModes.Mode3DDefault);
		motion.SetMotionMode(PlayerMotion.MotionModes.ModeDefault);
		rotate.SetMode(PlayerRotate.Modes.ModeYawRotateTowardsTargetFromXZStick);
		lerpSets.Pop(LerpSet);
		speedSets.Pop(LayleePullSpeedSet);
	}

	/// <summary>
	/// Applies the same surface test that StateUpdate uses to decide whether to stay in this state.
	/// </summary>
	public bool IsMoveActivated()
	{
		ObjectSurfaceMovementSettings surfaceMovementSettings = MyObjectSurfaceTracker.SurfaceMovementSettings;
		return (bool)surfaceMovementSettings && surfaceMovementSettings.EnterAutoSlide;
	}

	/// <summary>
	/// Two passes: cleanup keyed on the old substate, then setup keyed on the new one. mSubState
	/// changes only at the end, so setup code can still read the previous substate.
	/// </summary>
	private void SetSubState(SubStates newSubState)
	{
		switch (mSubState)
		{
		case SubStates.None:
			// Leaving None into either idle substate requires a stick release first; any other
			// target counts as already released.
			mIsStickReleasedSinceFirstTime = newSubState != SubStates.IdleFirstTimeOnIce && newSubState != SubStates.Idle;
			break;
		case SubStates.IdleFirstTimeOnIce:
			PlayerAnimationHash.Parameter3DIceFirstTimeOnIceTrigger.ResetTrigger(mAnimator);
			break;
		case SubStates.MotionLayleePullRecoverStoppedMoving:
			PlayerAnimationHash.Parameter3DIceLayleePullRecoverIsActiveGameFlag.SetBool(mAnimator, true);
			break;
		case SubStates.MotionYookaWobbleShortDistance:
			// Restores the pull speed set on top of the stack, undoing the swap made when the
			// wobble began.
			speedSets.Pop(YookaWobbleSpeedSet);
			speedSets.Push(LayleePullSpeedSet);
			PlayerAnimationHash.Parameter3DIceYLIsMovingShortDistanceGameFlag.SetBool(mAnimator, false);
			break;
		case SubStates.MotionLayleePullJump:
			PlayerAnimationHash.Parameter3DIceLayleePullJumpTrigger.ResetTrigger(mAnimator);
			// The rejump lockout starts on every exit from the pull jump, including landing back
			// into the loop.
			mLayleePullNoInstantRejumpCountdown = LayleePullNoInstantRejumpDuration;
			break;
		}
		switch (newSubState)
		{
		case SubStates.None:
			PlayerAnimationHash.Parameter3DIceLayleePullIntoIsActiveAnimatorFlag.SetBool(mAnimator, false);
			mLayleePullNoInstantRejumpCountdown = 0f;
			break;
		case SubStates.IdleFirstTimeOnIce:
			PlayerAnimationHash.Parameter3DIceFirstTimeOnIceTrigger.SetTrigger(mAnimator);
			PlayerAnimationHash.Parameter3DIceLayleePullMotionTrigger.ResetTrigger(mAnimator);
			PlayerAnimationHash.Parameter3DIceLayleePullRecoverIsActiveGameFlag.SetBool(mAnimator, false);
			motion.SetIdleInputXZOverride(Vector3.zero);
			break;
		case SubStates.Idle:
			PlayerAnimationHash.Parameter3DIceLayleePullMotionTrigger.ResetTrigger(mAnimator);
			PlayerAnimationHash.Parameter3DIceLayleePullRecoverIsActiveGameFlag.SetBool(mAnimator, false);
			motion.SetIdleInputXZOverride(Vector3.zero);
			break;
		case SubStates.MotionLayleePullIntoBeforeMoving:
			// The offset is applied to both current and target yaw before the target is aimed at
			// the wanted direction, so only the starting point of the turn shifts.
			rotate.SetTargetAndCurrentYaw(rotate.GetCurrentYawDeg() + LayleePullPrepareOneOffRotationOffset);
			rotate.SetTargetYawFromXZDirection(mMoveDirectionWanted);
			mLayleePullPrepareCountdown = LayleePullPrepareDuration;
			PlayerAnimationHash.Parameter3DIceLayleePullMotionTrigger.SetTrigger(mAnimator);
			break;
		case SubStates.MotionLayleePullLoopMoving:
			// Feeding the wanted axis as the XZ input override is what pushes the player along it
			// while looping.
			motion.SetIdleInputXZOverride(mMoveDirectionWanted);
			// Coming from prepare, the speed check waits and the player is moved forward to match
			// the animation; coming from a landed jump, the stop check applies at once.
			if (mSubState == SubStates.MotionLayleePullIntoBeforeMoving)
			{
				mMotionWaitBeforeCheckingSpeedCountdown = MotionWaitBeforeCheckingSpeedDuration;
				TeleportPlayerPositionToCompensateForTranslationInAnimation(mMoveDirectionWanted);
			}
			else
			{
				mMotionWaitBeforeCheckingSpeedCountdown = 0f;
			}
			break;
		case SubStates.MotionLayleePullRecoverStoppedMoving:
			PlayerAnimationHash.Parameter3DIceLayleePullMotionTrigger.ResetTrigger(mAnimator);
			PlayerAnimationHash.Parameter3DIceLayleePullRecoverIsActiveGameFlag.SetBool(mAnimator, true);
			mLayleePullRecoverCountdown = LayleePullRecoverDuration;
			// A zero override stops input from driving the slide during recovery.
			motion.SetIdleInputXZOverride(Vector3.zero);
			break;
		case SubStates.MotionYookaWobbleShortDistance:
			rotate.SetTargetYawFromXZDirection(mMoveDirectionWanted);
			motion.SetIdleInputXZOverride(mMoveDirectionWanted);
			mMotionWaitBeforeCheckingSpeedCountdown = MotionWaitBeforeCheckingSpeedDuration;
			PlayerAnimationHash.Parameter3DIceYLIsMovingShortDistanceGameFlag.SetBool(mAnimator, true);
			// Swaps speed sets so the wobble uses its own speeds; the cleanup for the wobble
			// reverses this.
			speedSets.Pop(LayleePullSpeedSet);
			speedSets.Push(YookaWobbleSpeedSet);
			break;
		case SubStates.MotionLayleePullJump:
			PlayerAnimationHash.Parameter3DIceLayleePullJumpTrigger.SetTrigger(mAnimator);
			SetupJump(VelocityLayleePullJumpY);
			break;
		case SubStates.IdleJump:
			PlayerAnimationHash.Parameter3DIceLayleePullJumpTrigger.SetTrigger(mAnimator);
			SetupJump(VelocityIdleJumpY);
			// The idle jump goes straight up with no XZ input; the pull jump keeps its override,
			// so it carries on along the axis in the air.
			motion.SetIdleInputXZOverride(Vector3.zero);
			break;
		}
		mSubState = newSubState;
	}

	private void SetupJump(float velocityY)
	{
		ground.SetPlayerJumped();
		velocityCache.SetVelocityY(velocityY);
	}

	private void TeleportPlayerPositionToCompensateForTranslationInAnimation(Vector3 moveDirection)
	{
		// Example: direction (1,0,0) with an offset of 2.1 moves the player 2.1 units along +X.
		Vector3 offset = moveDirection * LayleePullIntoToLoopAnimationCompensationOffset;
		Vector3 position = MyTransform.position + offset;
		motion.ForceNewPositionAndResetInterpolation(position);
	}

	private bool IsSufficientFreeSpaceAheadToAllowForTeleportPlayerPosition(Vector3 lookaheadDirection)
	{
		Vector3 lookaheadOffset = lookaheadDirection * LookaheadCapsuleDistanceForDecidingMotionMethod;
		// Uses the ground's cast mask; with the default values the lookahead distance equals the
		// teleport offset, so a clear lookahead covers the jump in position.
		return !MyCapsuleController.IsCapsuleCollidingAhead(lookaheadOffset, ground.GetCastLayerMask());
	}

	private Vector3 CalculateMoveDirectionWanted()
	{
		StickHistoryItem latestItem = inputStore.MoveStick.StickHistory.GetLatestItem();
		Vector2 axis2D = latestItem.Axis2D;
		// Snaps the stick to its dominant axis, with stick X mapped to world X and stick Y to
		// world Z; ties go to Z. Example: (0.6,-0.8) gives (0,0,-1), and (0.5,0.5) gives (0,0,1).
		Vector3 result = ((!(Mathf.Abs(axis2D.x) > Mathf.Abs(axis2D.y))) ? new Vector3(0f, 0f, Mathf.Sign(axis2D.y)) : new Vector3(Mathf.Sign(axis2D.x), 0f, 0f));
		return result;
	}
}
