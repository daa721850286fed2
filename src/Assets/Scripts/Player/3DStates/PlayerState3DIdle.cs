/*
 * Player state for standing still in 3D. On entry it clears a frozen Z position, turns on
 * face-last-input rotation, pushes its lerp set and sets the idle animator parameter. StateExit
 * undoes the rotation mode, lerp set and parameter. Each update requests at most one transition in
 * priority order: jump, swim surface, auto-slide, push/pull or attack, then fall or motion. Carry
 * handling runs on every update either way.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerState3DIdle : PlayerState
{
	public PlayerLerpSet LerpSet;

	/// <summary>
	/// The two thresholds form a hysteresis band. With the defaults, leaving idle needs velocity
	/// over 35, while counting as idle needs it not over 0.6; both values go through
	/// IsState3DVelocityOverSqrThreshold.
	/// </summary>
	[Tooltip("Current velocity must be more than this to move out of Idle")]
	public float SwitchFromIdleCurrentVelocityThreshold = 35f;
	[Tooltip("Current velocity must be less than this to move into Idle")]
	public float SwitchIntoIdleCurrentVelocityThreshold = 0.6f;


	public override void StateEnter(CharState fromState)
	{
		// The Z freeze bit is cleared only when there is a previous state and Z is currently
		// frozen; all other constraint bits are left as they are.
		if (fromState != null
		    && (MyRigidbody.constraints & RigidbodyConstraints.FreezePositionZ) !=0
		   )
		{
			MyRigidbody.constraints &= ~RigidbodyConstraints.FreezePositionZ;
		}

		logic.RotationFaceLastInput.SetMode(PlayerRotationFaceLastInput.Modes.ModeDefault, PlayerRotate.Modes.ModeYawRotateTowardsTargetFromXZStick);

		// Pushed here and popped with the same set in StateExit, so the two calls must stay
		// paired.
		lerpSets.Push(LerpSet);

		StateEnterStartDefaultAnimation(fromState, this);
		StateEnterSetAnimatorParameter(PlayerAnimationHash.Parameter3DInStateIdle);
	}

	public override void StateExit(CharState intoState)
	{
		logic.RotationFaceLastInput.SetMode(PlayerRotationFaceLastInput.Modes.ModeDisabled, PlayerRotate.Modes.ModeYawRotateTowardsTargetFromXZStick);

		lerpSets.Pop(LerpSet);

		StateExitClearAnimatorParameter(PlayerAnimationHash.Parameter3DInStateIdle);
	}

	public override void StateUpdate()
	{
		if (jump.isJumpTriggered(false))
		{
			stateLogic.SetState(states.State3DJump);
		}
		else if (statesCommon.Common3DSwimSurface.IsUnderwaterDepthIndicatingSwimEnter())
		{
			stateLogic.SetState(GetPlayerState3DSwimSurfaceIdle());
		}
		else if (states.State3DXZAlignedAutoSlide.IsMoveActivated())
		{
			stateLogic.SetState(states.State3DXZAlignedAutoSlideIdle);
		}
		else if (!states.Common.Common3DPushPull.TryEnterState()
		         && !states.State3DBasicAttack.TryEnterStandOrRollAttackState())
		{
			if (states.State3DFall.IsFallRequired())
			{
				stateLogic.SetState(states.State3DFall);
			}
			else if (IsMoveSpeedIndicatingMotion())
			{
				stateLogic.SetState(states.State3DMotion);
			}
		}

		// This sits outside the if chain, so carry still updates on a frame where a transition was
		// just requested.
		statesCommon.CommonCarry.StateUpdate(this, CarryBehaviourFlag.CanPick | CarryBehaviourFlag.CanThrow);
	}

	public bool IsMoveSpeedIndicatingMotion()
	{
		return IsState3DVelocityOverSqrThreshold(SwitchFromIdleCurrentVelocityThreshold);
	}

	public bool IsMoveSpeedIndicatingIdle()
	{
		return !IsState3DVelocityOverSqrThreshold(SwitchIntoIdleCurrentVelocityThreshold);
	}

}
