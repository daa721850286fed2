/*
 * Moves the player along a straight launch path out of a cannon. EnterState stores start,
 * direction, distance and speed, then switches here so StateEnter can pass them to the mover. The
 * mover drives the rigidbody each fixed step while the velocity cache and input motion are off.
 * After the mover finishes, the next fixed step switches to the cannon fall state. A collision
 * instead switches to the 2D fall idle-or-motion state after adding the normal part of the impact
 * velocity.
 */
using UnityEngine;
using System;

[Serializable]
public class PlayerState2DGrappleCannonMotion : PlayerState
{
    private Vector3 mStartPosition;
    private Vector3 mDirection;
    private float mDistance;
    private float mSpeed;

    /// <summary>
    /// One mover is reused for every launch; Start and Stop bracket each use.
    /// </summary>
    private GrappleCannonUserMover mGrappleCannonUserMover = new GrappleCannonUserMover();

    public override void StateEnter(CharState fromState)
    {
        statesCommon.Common2DMain.StateEnterCheck(fromState, this);
        statesCommon.Common2DGrappleCannon.StateEnterCheck(fromState, this);

        StateEnterStartDefaultAnimation(fromState, this);

        statesCommon.Common2DGrappleCannon.SetRigidbodyZConstraint(true);

        velocityCache.ToggleVelocityEnabled(false);

        motion.SetInputCalculationMode(PlayerMotion.InputCalculationModes.ModeNoInputCalculation);
        motion.SetMotionMode(PlayerMotion.MotionModes.ModeNoMotion);

        rotate.SetMode(PlayerRotate.Modes.Mode2DPlayWithoutSettingTargetYaw);
        rotate.SetTargetYawFromXZDirection(mDirection);
        statesCommon.Common2DGrappleCannon.SetRotateYawForDirection(mDirection);
        statesCommon.Common2DGrappleCannon.SetRotatePitchForDirection(mDirection, false);

        mGrappleCannonUserMover.Start(MyRigidbodyMover, mStartPosition, mDirection, mDistance, mSpeed);
    }

    public override void StateFixedUpdate()
    {
        base.StateFixedUpdate();

        if (statesCommon.Common2DTransitions.EvaluateFixedUpdateTransitions())
        {
            return;
        }

        // Checked before FixedUpdate, so the switch to fall happens one step after the mover
        // finishes. On that finishing step, velocity has already been re-enabled below.
        if (!mGrappleCannonUserMover.IsRunning())
        {
            stateLogic.SetState(states.State2DGrappleCannonFall);
            return;
        }

        mGrappleCannonUserMover.FixedUpdate();

        if (!mGrappleCannonUserMover.IsRunning())
        {
            velocityCache.ToggleVelocityEnabled(true);
        }
    }

    public override void StateExit(CharState intoState)
    {
        // Stop only runs when leaving mid-flight, such as after a collision or a shared
        // transition.
        if (mGrappleCannonUserMover.IsRunning())
        {
            mGrappleCannonUserMover.Stop();
        }

        statesCommon.Common2DGrappleCannon.SetRigidbodyZConstraint(false);

        velocityCache.ToggleVelocityEnabled(true);

        motion.SetInputCalculationMode(PlayerMotion.InputCalculationModes.Mode2DDefault);
        motion.SetMotionMode(PlayerMotion.MotionModes.ModeDefault);

        rotate.SetMode(PlayerRotate.Modes.Mode2DDefault);
        rotate.SetModelRootTargetPitchDeg(0f);

        statesCommon.Common2DGrappleCannon.StateExitCheck(intoState, this);
        statesCommon.Common2DMain.StateExitCheck(intoState, this);
    }

    /// <summary>
    /// Fields must be set before SetState because StateEnter reads them when starting the mover.
    /// </summary>
    public void EnterState(Vector3 startPosition, Vector3 direction, float distance, float speed)
    {
        mStartPosition = startPosition;
        mDirection = direction;
        mDistance = distance;
        mSpeed = speed;

        stateLogic.SetState(this);
    }

    public override void OnCollisionEnter(Collision collision)
    {
        // Only the first contact's normal is used. For example, normal (0,1,0) and relative
        // velocity (2,-5,0) give a dot of -5 and add (0,-5,0).
        Vector3 normal = collision.contacts[0].normal;
        float velocityAlongNormal = Vector3.Dot(normal, collision.relativeVelocity);
        velocityCache.AddToExternalVelocity(normal * velocityAlongNormal);
        stateLogic.SetState(GetPlayerState2DFallIdleOrMotion());
    }
}
