/*
 * Player state for being carried along by a wind tunnel group in 3D. StateStart subscribes to
 * enter and exit wind tunnel events on the object event dispatcher. An enter event stores the
 * group in a pending field and switches to this state, and StateEnter then moves that group into
 * the active field. While a group is active, each fixed update turns the player toward the group's
 * movement direction. After an exit event clears it, updates count down StateExitDelay and then
 * switch to fall, idle or motion.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerState3DInWindTunnel : PlayerState
{
	public float StateExitDelay = 0.5f;

	public PlayerLerpSet LerpSet;

	private XZAlignedWindTunnelGroup mEnterParamWindTunnelGroup;
	private XZAlignedWindTunnelGroup mWindTunnelGroup;
	private float mCurrentDelay;

	public override void StateStart()
	{
		logic.MyObjectEventDispatcher.Subscribe<EnterWindTunnelEvent>(OnEnterWindTunnelEvent);
		logic.MyObjectEventDispatcher.Subscribe<ExitWindTunnelEvent>(OnExitWindTunnelEvent);
	}

	public override void StateEnter(CharState fromState)
	{
		StateEnterStartDefaultAnimation(fromState, this);

		lerpSets.Push(LerpSet);

		motion.SetInputCalculationMode(PlayerMotion.InputCalculationModes.ModeNoInputCalculation);

		rotate.SetMode(PlayerRotate.Modes.ModeYawRotateTowardsTarget);

		gravitySets.Push(gravitySets.Gravity3DJump);

		// The pending group is consumed and cleared, so a later entry that skips EnterState starts
		// with a null group.
		mWindTunnelGroup = mEnterParamWindTunnelGroup;
		mEnterParamWindTunnelGroup = null;

		mCurrentDelay = 0f;
	}

	public override void StateUpdate()
	{
		if (mWindTunnelGroup == null)
		{
			// mCurrentDelay is zero on entry. The first update with no group therefore only arms
			// the countdown, and the switch happens on a later update once CountdownToZero reports
			// completion.
			if (mCurrentDelay <= 0f)
			{
				mCurrentDelay = StateExitDelay;
			}
			else if (MoveMath.CountdownToZero(ref mCurrentDelay))
			{
				stateLogic.SetState(GetPlayerState3DFallIdleOrMotion());
			}

			return;
		}

		if (states.Common.Common3DPushPull.TryEnterState())
		{
			return;
		}
	}

	public override void StateFixedUpdate()
	{
		if (mWindTunnelGroup == null)
			return;

		// The result is the signed angle about world up from world forward to the group's
		// direction. For example, a direction along +X gives 90 degrees.
		var yaw = Vector3.SignedAngle(
			Vector3.forward,
			mWindTunnelGroup.GetMovementDirectionForUser(logic.MyRigidbodyMover)
			, Vector3.up);

		rotate.SetTargetYaw(yaw);
	}

	public override void StateExit(CharState intoState)
	{
		motion.SetInputCalculationMode(PlayerMotion.InputCalculationModes.Mode3DDefault);

		rotate.SetMode(PlayerRotate.Modes.ModeYawRotateTowardsTargetFromXZStick);

		lerpSets.Pop(LerpSet);

		gravitySets.Pop(gravitySets.Gravity3DJump);

		mWindTunnelGroup = null;
	}

	public override void StateOnDestroy()
	{
		logic.MyObjectEventDispatcher.Unsubscribe<EnterWindTunnelEvent>(OnEnterWindTunnelEvent);
		logic.MyObjectEventDispatcher.Unsubscribe<ExitWindTunnelEvent>(OnExitWindTunnelEvent);
	}

	public void EnterState(XZAlignedWindTunnelGroup windTunnelGroup)
	{
		mEnterParamWindTunnelGroup = windTunnelGroup;

		stateLogic.SetState(this);
	}

	private bool CanChangeState()
	{
		var charState = stateLogic.GetState();
		var state = (PlayerState)charState;

		// A dead current state is the only thing that blocks entering the tunnel. The cast
		// requires the current state to be a PlayerState.
		if (state.IsMaskFlagAllSet(StateFlagMask.Flags.IsDead))
			return false;

		return true;
	}

	private void OnEnterWindTunnelEvent(EnterWindTunnelEvent eventParams)
	{
		if (!CanChangeState())
			return;
		
		EnterState(eventParams.WindTunnelGroup);
	}

	private void OnExitWindTunnelEvent(ExitWindTunnelEvent eventParams)
	{
		// Clearing both fields makes an exit event also cancel a pending entry. The state itself
		// is left later, through the delay countdown in StateUpdate.
		mWindTunnelGroup = null;
		mEnterParamWindTunnelGroup = null;
	}
}
