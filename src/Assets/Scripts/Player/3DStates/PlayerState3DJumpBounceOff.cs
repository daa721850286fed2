/*
 * Supplies the 3D pieces of the shared bounce-off state: default bounce stats, the 3D jump-on
 * helper, and the unboosted jump animation with a 0.1 second cross-fade. It also supplies the
 * rotation modes used while spinning, with no input and on exit, plus the fall, idle or motion
 * state that follows. Its fall check combines the 3D default flags with ENTER_GROUND_POUND, built
 * once in StateStart after the base setup.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerState3DJumpBounceOff : PlayerStateJumpBounceOffCommon
{
	private PlayerStateFallCommon.UpdateFlags.Flags mFallUpdateFlags;

	protected override PlayerState GetPlayerStateFallIdleOrMotion()
	{
		return GetPlayerState3DFallIdleOrMotion();
	}

	protected override PlayerJumpBounceOffStats DefaultJumpBounceOffStats
	{
		get { return jumpStatsSets.L3DDefaultBounceOff; }
	}

	protected override PlayerStateJumpOnCommon StateJumpOnCommon
	{
		get { return states.Common.Common3DJumpOn; }
	}

	protected override PlayerAnimationHashItem AnimatorStateJumpBounceOffUnboosted
	{
		get { return PlayerAnimationHash.AnimatorState3DJump; }
	}

	protected override float AnimatorStateJumpBounceOffUnboostedCrossFadeFixedTimeDuration
	{
		get { return 0.1f; }
	}

	protected override PlayerRotate.Modes SpinningBounceOffRotateMode
	{
		get { return PlayerRotate.Modes.ModeYawRotateTowardsTargetFromXZStick; }
	}

	protected override PlayerRotate.Modes NoInputRotateMode
	{
		get { return PlayerRotate.Modes.ModeYawRotateTowardsTarget; }
	}

	protected override PlayerRotate.Modes StateExitRotateMode
	{
		get { return PlayerRotate.Modes.ModeYawRotateTowardsTargetFromXZStick; }
	}

	public override void StateStart()
	{
		base.StateStart();

		mFallUpdateFlags = PlayerStateFallCommon.UpdateFlags.GetFlags(
			PlayerStateFallCommon.UpdateFlags.UpdateFlagsDefault3D,
			PlayerStateFallCommon.UpdateFlags.Flags.ENTER_GROUND_POUND);
	}

	protected override bool UpdateStateCommonFall()
	{
		return states.Common.CommonFall.StateUpdate3D(mFallUpdateFlags);
	}
}
