/*
 * On entry, if a wall lies within WallSeparationDistance straight ahead, the player is tweened
 * backward so they end up that far from it, with normal motion off until the tween finishes in
 * StateFixedUpdate. Once the tween is done, StateUpdate leaves the slide surface, jumps, or
 * switches to the moving slide state.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerState3DXZAlignedAutoSlideIdle : PlayerState
{
	public float AlignSpeed = 5f;

	public float WallSeparationDistance = 1.5f;

	private TweenVector3 mPositionTween = new TweenVector3(Vector3.zero, Vector3.zero, new TweenParams
	{
		Ease = ETweens.OutSine,
		Mode = TweenMode.Once
	});

	public override void StateEnter(CharState fromState)
	{
		StateEnterStartDefaultAnimation(fromState, this);
		Ray ray = new Ray(logic.transform.position, logic.transform.forward);
		RaycastHit hitInfo;
		if (Physics.Raycast(ray, out hitInfo, WallSeparationDistance, Layers.LayerDefault.Mask, QueryTriggerInteraction.Ignore))
		{
			Vector3 position = logic.transform.position;
			// Example: with a separation of 1.5 and a hit at 0.5, the player moves back 1.0 over
			// 1.0 / 5 = 0.2 seconds.
			Vector3 targetPosition = position - logic.transform.forward * (WallSeparationDistance - hitInfo.distance);
			float duration = Vector3.Distance(position, targetPosition) / AlignSpeed;
			mPositionTween.ChangeTweenParameters(position, targetPosition, duration);
			motion.SetMotionMode(PlayerMotion.MotionModes.ModeNoMotion);
		}
	}

	public override void StateUpdate()
	{
		if (mPositionTween.IsTweening())
		{
			return;
		}
		ObjectSurfaceMovementSettings surfaceMovementSettings = MyObjectSurfaceTracker.SurfaceMovementSettings;
		if (!(bool)surfaceMovementSettings || !surfaceMovementSettings.EnterAutoSlide)
		{
			stateLogic.SetState(GetPlayerState3DIdleOrMotion());
		}
		else if (jump.isJumpTriggered(false))
		{
			stateLogic.SetState(states.State3DJump);
		}
		else if (states.State3DIdle.IsMoveSpeedIndicatingMotion())
		{
			stateLogic.SetState(states.State3DXZAlignedAutoSlide);
		}
	}

	public override void StateFixedUpdate()
	{
		if (mPositionTween.IsTweening())
		{
			// Adds the difference between the tweened point and the current position, so the mover
			// lands exactly on the tween value each step.
			MyRigidbodyMover.AddToPosition(mPositionTween.TweenValue() - logic.transform.position);
			if (!mPositionTween.IsTweening())
			{
				motion.SetMotionMode(PlayerMotion.MotionModes.ModeDefault);
			}
		}
	}

	public override void StateExit(CharState intoState)
	{
		mPositionTween.Stop();
		motion.SetMotionMode(PlayerMotion.MotionModes.ModeDefault);
	}
}
