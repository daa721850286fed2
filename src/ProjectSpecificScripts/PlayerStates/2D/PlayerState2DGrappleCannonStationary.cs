/*
 * Holds the player in a cannon until it fires. EnterState clears velocity and switches here.
 * Entering makes the rigidbody kinematic, disables the head attackable collider, velocity and
 * input motion, and subscribes to the exit event. Pitch snaps to the cannon's forward each frame,
 * yaw follows it each fixed step, and a manual cannon fires on jump press. The exit event sends
 * the player to the motion state with the cannon's position, exit direction, fire distance and
 * speed, and StateExit reverses the enter changes.
 */
using UnityEngine;
using System;

[Serializable]
public class PlayerState2DGrappleCannonStationary : PlayerState
{
    private GrappleCannon mGrappleCannon;
    /// <summary>
    /// Built once in StateStart so the same delegate instance reaches both Subscribe and
    /// Unsubscribe.
    /// </summary>
    private EventDispatcher<ExitGrappleCannonEvent>.EventCallback mExitGrappleCannonEventCallback;

    public override void StateStart()
    {
        mExitGrappleCannonEventCallback = new EventDispatcher<ExitGrappleCannonEvent>.EventCallback(OnExitGrappleCannonEvent);
    }

    public override void StateEnter(CharState fromState)
    {
        statesCommon.Common2DMain.StateEnterCheck(fromState, this);
        statesCommon.Common2DGrappleCannon.StateEnterCheck(fromState, this);

        StateEnterStartDefaultAnimation(fromState, this);

        MyPlayerAttackableColliders.SetEnable(PlayerAttackableColliders.ColliderType.YookaHead, false);

        MyRigidbody.isKinematic = true;
        statesCommon.Common2DGrappleCannon.SetRigidbodyZConstraint(true);
        velocityCache.ToggleVelocityEnabled(false);

        motion.SetInputCalculationMode(PlayerMotion.InputCalculationModes.ModeNoInputCalculation);
        motion.SetMotionMode(PlayerMotion.MotionModes.ModeNoMotion);

        rotate.SetMode(PlayerRotate.Modes.Mode2DPlayWithoutSettingTargetYaw);

        logic.MyObjectEventDispatcher.Subscribe(mExitGrappleCannonEventCallback);
    }

    public override void StateUpdate()
    {
        // Other fire types ignore jump input here.
        if (mGrappleCannon.FireType == GrappleCannon.FireTypeEnum.Manual && logic.InputStore.Jump.isPressedDown)
        {
            mGrappleCannon.FireUser();
        }

        Vector3 direction = mGrappleCannon.transform.forward;

        // Snapping keeps the model's pitch locked to the cannon's current rotation.
        statesCommon.Common2DGrappleCannon.SetRotatePitchForDirection(direction, true);
    }

    public override void StateFixedUpdate()
    {
        base.StateFixedUpdate();

        Vector3 direction = mGrappleCannon.transform.forward;

        statesCommon.Common2DGrappleCannon.SetRotateYawForDirection(direction);
    }

    public override void StateExit(CharState intoState)
    {
        statesCommon.Common2DGrappleCannon.SetRigidbodyZConstraint(false);
        velocityCache.ToggleVelocityEnabled(true);

        MyPlayerAttackableColliders.SetEnable(PlayerAttackableColliders.ColliderType.YookaHead, true);

        MyRigidbody.isKinematic = false;

        motion.SetInputCalculationMode(PlayerMotion.InputCalculationModes.Mode2DDefault);
        motion.SetMotionMode(PlayerMotion.MotionModes.ModeDefault);

        rotate.SetMode(PlayerRotate.Modes.Mode2DDefault);
        rotate.SetModelRootTargetPitchDeg(0f);

        // Once unsubscribed, a later exit event no longer sends the player to the motion state
        // from here.
        logic.MyObjectEventDispatcher.Unsubscribe(mExitGrappleCannonEventCallback);

        statesCommon.Common2DGrappleCannon.StateExitCheck(intoState, this);
        statesCommon.Common2DMain.StateExitCheck(intoState, this);
    }

    public override int GetHitReactAnimatorSubStateIndex()
    {
        return 0;
    }

    public void EnterState(GrappleCannon grappleCannon)
    {
        // Stored before SetState because the update methods read it from the first frame.
        mGrappleCannon = grappleCannon;

        velocityCache.ResetVelocity();

        stateLogic.SetState(this);
    }

    private void OnExitGrappleCannonEvent(ExitGrappleCannonEvent eventParams)
    {
        // Reads the cannon carried by the event rather than the stored one.
        Vector3 startPosition = eventParams.GrappleCannon.transform.position;
        Vector3 direction = eventParams.ExitDirection;
        float distance = eventParams.GrappleCannon.FireDistance;
        float speed = eventParams.GrappleCannon.FireSpeed;

        states.State2DGrappleCannonMotion.EnterState(startPosition, direction, distance, speed);
    }
}
