/*
 * Binds the shared jump-on helper to 3D jump gravity, the 3D bounce-off state and two 3D yaw
 * modes, then adds throw-only carry handling after the base update.
 */
using System;

[Serializable]
public class PlayerState3DJumpOnCommon : PlayerStateJumpOnCommon
{
	protected override PlayerGravitySet StateJumpGravitySet
	{
		get { return mState.gravitySets.Gravity3DJump; }
	}

	protected override PlayerStateJumpBounceOffCommon StateBounceOff
	{
		get { return mState.states.State3DJumpBounceOff; }
	}

	protected override PlayerRotate.Modes IsRotatableMode
	{
		get { return PlayerRotate.Modes.ModeYawRotateTowardsTargetFromXZStick; }
	}

	protected override PlayerRotate.Modes IsNotRotatableMode
	{
		get { return PlayerRotate.Modes.ModeYawRotateTowardsTarget; }
	}

	public override void StateUpdate(CharState currentState)
	{
		base.StateUpdate(currentState);

		// currentState must be a PlayerState, since the as result is used without a null check.
		var state = currentState as PlayerState;
		state.statesCommon.CommonCarry.StateUpdate(state, CarryBehaviourFlag.CanThrow);
	}

}
