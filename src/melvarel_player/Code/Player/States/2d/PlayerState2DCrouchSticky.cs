/// <summary>
/// Crouch on a sticky surface. It reuses the base crouch entry and exit and adds the sticky 2D
/// gravity set around them. The replaced update leaves to sticky motion once the minimum time has
/// passed and the base crouch no longer holds, or to a sticky basic attack when attack was pressed
/// in the last 0.2 seconds.
/// </summary>
[System.Serializable]
public class PlayerState2DCrouchSticky : PlayerState2DCrouch
{
	public override void StateEnter(CharState fromState)
	{
		base.StateEnter(fromState);

		gravitySets.Push( gravitySets.Gravity2DSticky );
	}

	public override void StateUpdate()
	{
		MoveMath.CountdownToZero (ref mMinimumCrouchCountdown);

		if (mMinimumCrouchCountdown == 0 && logic.States.State2DCrouch.IsMoveActivated() == false)
			stateLogic.SetState (logic.States.State2DMotionSticky);
		else if (IsInputPressedDownRecently (inputStore.BasicAttack, 0.2f))
			logic.StateLogic.SetState (states.State2DBasicAttackSticky);

		statesCommon.CommonCarry.StateUpdate( this, CarryBehaviourFlag.CanPick | CarryBehaviourFlag.CanDrop );
		statesCommon.CommonLayleeThrow.StateUpdate( this );
	}

	public override void StateExit(CharState intoState)
	{
		base.StateExit(intoState);

		gravitySets.Pop( gravitySets.Gravity2DSticky );
	}
}
