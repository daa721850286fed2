/*
 * Player state for a 3D knockback, run as a small sub-state machine: airborne, landed without
 * early exit, then landed with early exit allowed. SetSubState runs teardown for the old sub-state
 * and startup for the new one. StateEnter routes through None, so the None teardown faces the
 * player against their XZ velocity, marks a jump and sets default input calculation; the airborne
 * startup then turns input off. If the player is not rising and is at swim depth, any update
 * switches to swimming. Otherwise the player leaves to idle or motion once stick speed passes the
 * threshold or the landing-end animation event fires.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerState3DKnockback : PlayerState
{
	[Tooltip("After landing the player remains on ground for this duration before they can 'early exit'")]
	public float PostLandedCannotEarlyExitDuration = 0.2f;

	[Tooltip("The target speed (in effect the amount you want to move based on stick input) determines whether you can break out of this early or not")]
	public float EarlyExitMinimumTargetSpeedThreshold = 1f;

	public DevBool IsLoggingSubStateChange;

	private enum SubState
	{
		None,
		IntoAndLoopInAir,
		LandingOnGroundNoEarlyOut,
		LandingOnGroundCanEarlyOut
	}

	private PlayerState3DKnockback.SubState mSubState;
	private PlayerAnimationEventHandler mPlayerAnimationEventHandler;

	private const float UseVelocityOverDirectionSpeedThreshold = 1f;

	private float mPostLandedEarlyOutCountdown;
	private bool mIsLandingEndAnimationReached;

	private string mAnimationEventQualifierLandingEnd = "3DKnockbackLandingEnd";

	public override void StateEnter(CharState fromState)
	{
		// The handler is fetched on each entry, from the currently active model.
		mPlayerAnimationEventHandler = MyPlayerXFModels.GetPlayerAnimationEventHandlerCurrent();

		StateEnterStartDefaultAnimation(fromState, this);

		logic.MyPlayerTongue.InterruptTongue();

		// Forcing None first makes sure the None teardown branch always runs on entry.
		mSubState = SubState.None;
		SetSubState(SubState.IntoAndLoopInAir);
	}

	public override void StateUpdate()
	{
		// The flag latches: once the landing-end event is seen it stays true until the next
		// airborne startup resets it.
		if (mPlayerAnimationEventHandler.IsEndFlagSet(mAnimationEventQualifierLandingEnd))
		{
			mIsLandingEndAnimationReached = true;
		}

		// Swimming is only entered when vertical velocity is zero or negative, so rising through
		// water does not trigger it.
		var underwater = velocityCache.GetVelocityY() <= 0 && statesCommon.Common3DSwimSurface.IsUnderwaterDepthIndicatingSwimEnter();
		if (underwater)
		{
			stateLogic.SetState(GetPlayerState3DSwimSurfaceIdle());
			return;
		}

		switch (mSubState)
		{
			case SubState.IntoAndLoopInAir:
				if (ground.IsGrounded)
				{
					SetSubState(SubState.LandingOnGroundNoEarlyOut);
				}

				break;
			case SubState.LandingOnGroundNoEarlyOut:
				MoveMath.CountdownToZero(ref mPostLandedEarlyOutCountdown);
				// The countdown is set in the airborne startup and only decremented here, after
				// landing. With the default 0.2, early exit unlocks once it reaches zero.
				if (mPostLandedEarlyOutCountdown == 0)
				{
					SetSubState(SubState.LandingOnGroundCanEarlyOut);
				}

				break;
			case SubState.LandingOnGroundCanEarlyOut:
				// Early exit compares the stick-driven target XZ speed against
				// EarlyExitMinimumTargetSpeedThreshold, which defaults to 1.
				var exitEarly = motion.GetTargetFlattenedSpeedXZ() > EarlyExitMinimumTargetSpeedThreshold;
				if (exitEarly
				    || mIsLandingEndAnimationReached)
				{
					stateLogic.SetState(GetPlayerState3DIdleOrMotion());
				}

				break;
		}
	}

	public override void StateExit(CharState intoState)
	{
		SetSubState(SubState.None);
	}

	private void SetSubState(SubState newSubState)
	{
		//teardown
		switch (mSubState)
		{
			case SubState.None:
				rotate.SetMode(PlayerRotate.Modes.ModeYawRotateTowardsTarget);

				// Negating the velocity turns the player back toward where the hit came from; for
				// example, being pushed toward +X makes the player face -X.
				var xzToTargetDirection = -velocityCache.GetVelocityXZ();
				rotate.SetTargetYawFromXZDirection(xzToTargetDirection);
				motion.SetInputCalculationMode(PlayerMotion.InputCalculationModes.Mode3DDefault);
				ground.SetPlayerJumped();
				break;
			case SubState.IntoAndLoopInAir:
				break;
			default:
				break;
		}

		//startup
		switch (newSubState)
		{
			case SubState.None:
				// Leaving the knockback restores stick-driven yaw and default input.
				rotate.SetMode(PlayerRotate.Modes.ModeYawRotateTowardsTargetFromXZStick);
				motion.SetInputCalculationMode(PlayerMotion.InputCalculationModes.Mode3DDefault);
				break;
			case SubState.IntoAndLoopInAir:
				mPostLandedEarlyOutCountdown = PostLandedCannotEarlyExitDuration;
				mIsLandingEndAnimationReached = false;

				// Input stays off through the no-early-out landing as well, until the
				// can-early-out startup turns it back on.
				motion.SetInputCalculationMode(PlayerMotion.InputCalculationModes.ModeNoInputCalculation);
				break;
			case SubState.LandingOnGroundNoEarlyOut:
				break;
			case SubState.LandingOnGroundCanEarlyOut:
				motion.SetInputCalculationMode(PlayerMotion.InputCalculationModes.Mode3DDefault);
				break;
		}

		mSubState = newSubState;
	}
}
