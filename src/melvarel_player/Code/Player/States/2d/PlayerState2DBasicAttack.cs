/*
 * The 2D variant of the basic attack state. It supplies 2D animation event names, rotate modes and
 * sibling states to the shared PlayerStateBasicAttackCommon logic, and overrides its hooks for
 * falling, swimming, aiming, movement and entry checks. Attack direction comes from horizontal
 * stick input or else from the current facing. Entry needs a basic attack press within the last
 * 0.2 seconds and no horizontal camera-adjusted input, while left or right input or a crouch start
 * turns the attack into a roll attack.
 */
using UnityEngine;

[System.Serializable]
public class PlayerState2DBasicAttack : PlayerStateBasicAttackCommon
{
	protected override string		AnimationEventQualifierBasicAttackEnd							{ get { return "2DBasicAttackEnd"; } }
	protected override string		AnimationEventQualifierBasicAttackEarlyExit						{ get { return "2DBasicAttackEarlyExit"; } }
	protected override string		AnimationEventQualifierBasicAttackStartAttack					{ get { return "2DBasicAttackStartAttack"; } }
	protected override string		AnimationEventQualifierBasicAttackStopAttack					{ get { return "2DBasicAttackStopAttack"; } }
	protected override PlayerRotate.Modes
									StateRotateMode													{ get { return PlayerRotate.Modes.Mode2DPlayWithoutSettingTargetYaw; } }
	protected override PlayerRotate.Modes
									StateExitRotateMode												{ get { return PlayerRotate.Modes.Mode2DDefault; } }
	protected override PlayerState	StateJump														{ get { return states.State2DJump; } }
	protected override PlayerState	StateBasicAttack												{ get { return states.State2DBasicAttack; } }
	protected override PlayerStateRollAttack
									StateRollAttack													{ get { return states.State2DRollAttack; } }



	protected override PlayerState GetPlayerStateFallIdleOrMotion()
	{
		return GetPlayerState2DFallIdleOrMotion();
	}
	public override void StateFixedUpdate()
	{
		base.StateFixedUpdate();
		// A true result means the grapple cannon state was entered during this fixed update.
		if (statesCommon.Common2DTransitions.EvaluateFixedUpdateTransitions())
		{
			return;
		}
	}
	protected override bool TryEnterSwimState()
	{
		// Switches straight to the underwater idle state when the water depth calls for swimming;
		// returning true tells the caller that the state has already changed.
		if (statesCommon.Common2DSwimUnderwater.IsUnderwaterDepthIndicatingSwimEnter())
		{
			stateLogic.SetState(GetPlayerState2DSwimUnderwaterIdle());
			return true;
		}

		return false;
	}

	protected override void CommonMainStateEnterCheck( CharState fromState )
	{
		states.Common.Common2DMain.StateEnterCheck( fromState, this );
	}
	protected override void CommonMainStateExitCheck( CharState intoState )
	{
		states.Common.Common2DMain.StateExitCheck( intoState, this );
	}

	protected override void CalculateAttackDirection()
	{
		// The 2D direction becomes the target yaw, so the attack faces the held stick side or
		// keeps the current facing.
		float yawDirection2D = PlayerStateHelper.Calculate2DDirectionFromStickElseFromRotation( this );
		rotate.SetTargetYawFromDirection2D( yawDirection2D );
	}
	protected override bool IsTryingToMove()
	{
		return inputStore.MoveStick.DPad.Left.IsHeld || inputStore.MoveStick.DPad.Right.IsHeld || inputStore.MoveStick.IsLeftOrRightPressed();
	}

	public override bool AreStateEnterConditionsValid()
	{
		Vector3 cameraAdjustedInputVectorXZ = inputStore.MoveStick.InputVectorXZCameraAdjusted;
		// Any horizontal input rules out the standing attack: x = 0.3 fails, while x = 0 with
		// attack pressed 0.1 seconds ago passes.
		return cameraAdjustedInputVectorXZ.x == 0 && IsInputPressedDownRecently( inputStore.BasicAttack, 0.2f );
	}

	protected override bool IsRollAttackRequired()
	{
		// A roll attack is chosen when left or right is pressed, or when the attack starts while
		// the current state is crouch.
		return inputStore.MoveStick.IsLeftOrRightPressed() || stateLogic.GetState() == states.State2DCrouch;
	}
}
