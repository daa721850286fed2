/*
 * Holds the player briefly after a 2D landing on a sticky surface. Entry is allowed only when the
 * tracked surface is sticky. While in the state, XZ input is disabled and the rotation mode stops
 * setting a target yaw. After DelayTime seconds the state hands over to 2D idle or motion. Exit
 * re-enables input and restores the default 2D rotation mode.
 */
using System;
using UnityEngine;


[Serializable]
public class PlayerState2DLandStuck : PlayerState
{
	public PlayerState2DLandStuck()
	{
	}
	
	public float DelayTime = 1f;
	private float mCurrentDelay = 0f;

	public override void StateStart()
	{
		base.StateStart();
	}

	public override void StateEnter(CharState fromState)
	{
		base.StateEnter(fromState);
		states.Common.Common2DMain.StateEnterCheck(fromState, this);

		// start the default animation first so it doesn't show a previous animation like idle going into clamber
		StateEnterStartDefaultAnimation(fromState, this, null);

		// Paired with the unregister call in StateExit.
		logic.RegisterDisableXZInputRequest();

		rotate.SetMode(PlayerRotate.Modes.Mode2DPlayWithoutSettingTargetYaw);

		mCurrentDelay = DelayTime;
	}

	public override void StateUpdate()
	{
		base.StateUpdate();

		// When the delay is already zero or less, the countdown call is skipped, so a DelayTime of
		// 0 leaves on the first update.
		if(mCurrentDelay <= 0f || MoveMath.CountdownToZero(ref mCurrentDelay))
		{
			logic.StateLogic.SetState(GetPlayerState2DIdleOrMotion());
		}
	}

	public override void StateFixedUpdate()
	{
		base.StateFixedUpdate();
		if (statesCommon.Common2DTransitions.EvaluateFixedUpdateTransitions())
		{
			return;
		}
	}

	public override void StateExit(CharState intoState)
	{
		base.StateExit(intoState);
		states.Common.Common2DMain.StateExitCheck(intoState, this);

		logic.UnregisterDisableXZInputRequest();
		rotate.SetMode(PlayerRotate.Modes.Mode2DDefault);
	}

	/// <summary>
	/// Returns false when no surface settings are tracked.
	/// </summary>
	public bool CanEnterState()
	{
		ObjectSurfaceMovementSettings surfaceMovementSettings = logic.ObjectSurfaceTracker.SurfaceMovementSettings;
		bool isStickyEntryOk = surfaceMovementSettings != null && 
		                       surfaceMovementSettings.SurfaceType == SurfaceType.Sticky;

		return isStickyEntryOk;
	}
}
