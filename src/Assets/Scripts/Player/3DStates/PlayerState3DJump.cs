/*
 * Player state for a 3D jump. StateEnter chooses L3DJump, or L3DJumpFromUnderwater when the
 * previous state has the water-surface flag, then pushes jump gravity and starts the jump. Each
 * update hands landing-on-objects and falling to the shared jump-on and fall helpers. It also ends
 * the jump boost when the player moves downward or releases jump while the boost is not forced.
 * StateExit restores the gravity, motion and rotation settings, and it stops the jump unless the
 * next state retains it.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerState3DJump : PlayerState
{
	[Tooltip("Cannot re-enter underwater state until this amount of time has passed in the jump state")]
	public float NoUnderwaterGraceDuration = 0.25f;

	public DevBool IsJumpBoostForceEnabled;

	public ObjectSurfaceMovementSettings JumpFromObjectSurfaceSettings;

	private float mNoUnderwaterGraceCountdown;
	private bool mIsJumpBoostForceEnabled;


	private PlayerStateFallCommon.UpdateFlags.Flags mFallUpdateFlags;
	private PlayerStateFallCommon.UpdateFlags.Flags mFallUpdateFlagsNoSwim;

	public override void StateStart()
	{
		mFallUpdateFlags = PlayerStateFallCommon.UpdateFlags.GetFlags(
			PlayerStateFallCommon.UpdateFlags.UpdateFlagsDefault3D,
			PlayerStateFallCommon.UpdateFlags.Flags.NONE);

		// This variant passes ENTER_SWIM to GetFlags. It replaces mFallUpdateFlags while
		// mNoUnderwaterGraceCountdown is nonzero, which is the window in which the tooltip says
		// underwater cannot be re-entered.
		mFallUpdateFlagsNoSwim = PlayerStateFallCommon.UpdateFlags.GetFlags(
			mFallUpdateFlags,
			PlayerStateFallCommon.UpdateFlags.Flags.ENTER_SWIM);
	}

	public override void StateEnter(CharState fromState)
	{
		logic.RotationFaceLastInput.SetMode(PlayerRotationFaceLastInput.Modes.ModeDefault, PlayerRotate.Modes.ModeYawRotateTowardsTargetFromXZStick);

		states.Common.Common3DJumpOn.StateEnterCheck(fromState, this, true);
		states.Common.CommonFall.StateEnterCheck(this);

		// Records the movement settings of the surface the player jumped from, captured at entry.
		JumpFromObjectSurfaceSettings = MyObjectSurfaceTracker.SurfaceMovementSettings;

		StateEnterStartDefaultAnimation(fromState, this);

		mNoUnderwaterGraceCountdown = 0f;

		// Copies the designer toggle into the per-jump flag; the water-surface branch below can
		// override it to true.
		mIsJumpBoostForceEnabled = IsJumpBoostForceEnabled ? true: false;

		gravitySets.Push(gravitySets.Gravity3DJump);

		motion.SetVelocityVectorAlignWithRotation(true);

		var jumpStats = jumpStatsSets.L3DJump;
		// fromState is cast without a null check, so this state must be entered from a non-null
		// PlayerState.
		var state = (PlayerState)fromState;
		// A jump out of water uses the underwater stats, starts the grace countdown and forces the
		// boost on, so releasing jump does not cut the boost short.
		if (state.StateFlags.IsMaskFlagAllSet(StateFlagMask.Flags.IsWaterSurface))
		{
			jumpStats = jumpStatsSets.L3DJumpFromUnderwater;
			mNoUnderwaterGraceCountdown = NoUnderwaterGraceDuration;
			mIsJumpBoostForceEnabled = true;
		}
		jump.SetStats(jumpStats);

		jump.StartJump(true);
	}

	public override void StateUpdate()
	{
		states.Common.Common3DJumpOn.StateUpdate(this);

		PlayerStateHelper.Flip180Check(this, false);

		MoveMath.CountdownToZero(ref mNoUnderwaterGraceCountdown);

		// Either check on its own ends the boost. Negative vertical velocity always ends it, and
		// an unheld jump button ends it only when the boost is not forced.
		if (velocityCache.GetVelocityY() < 0f)
		{
			jump.StopJumpBoost();
		}
		if (!mIsJumpBoostForceEnabled
				&& !inputStore.Jump.isHeld)
		{
			jump.StopJumpBoost();
		}

		states.Common.CommonFall.StateUpdate3D(mNoUnderwaterGraceCountdown != 0
													? mFallUpdateFlagsNoSwim
													: mFallUpdateFlags);
	}

	public override void StateExit(CharState intoState)
	{
		states.Common.CommonFall.StateExitCheck();

		states.Common.Common3DJumpOn.StateExitCheck(intoState, this);

		motion.SetInputCalculationMode(PlayerMotion.InputCalculationModes.Mode3DDefault);

		motion.SetVelocityVectorAlignWithRotation(false);

		gravitySets.Pop(gravitySets.Gravity3DJump);

		var state = intoState as PlayerState;

		// intoState must be a PlayerState, because the as result is used directly. Next states
		// flagged RetainJumpOnStateEnter keep the jump running.
		if (!state.StateFlags.IsMaskFlagAllSet(StateFlagMask.Flags.RetainJumpOnStateEnter))
		{
			jump.StopJump();
		}

		logic.RotationFaceLastInput.SetMode(PlayerRotationFaceLastInput.Modes.ModeDisabled, PlayerRotate.Modes.ModeYawRotateTowardsTargetFromXZStick);

	}
}
