/*
 * Holds grapple-cannon logic shared by the 2D cannon states. MyStart stores the player logic and
 * subscribes to the enter and exit cannon events. Those events set and clear GrappleCannon, which
 * TryEnterState reads to hand the cannon to the stationary state. The states call the
 * Z-constraint, capsule-config and yaw/pitch aiming helpers from their enter, update and exit
 * methods. MyStart must run before any of these helpers, because they all read the stored player
 * logic.
 */
using UnityEngine;
using System;

[Serializable]
public class PlayerState2DGrappleCannonCommon
{
    public CapsuleControllerConfig CapsuleControllerConfig;

    public bool CanChangeRigidbodyZConstraint;

    /// <summary>
    /// Set by an enter event and cleared by an exit event or DoReset, so it is non-null only
    /// between an enter and the next exit or reset.
    /// </summary>
    public GrappleCannon GrappleCannon { get; private set; }

    private PlayerLogic mPlayerLogic;

    public void MyStart(PlayerLogic playerLogic)
    {
        mPlayerLogic = playerLogic;

        playerLogic.MyObjectEventDispatcher.Subscribe<EnterGrappleCannonEvent>(OnEnterGrappleCannonEvent);
        playerLogic.MyObjectEventDispatcher.Subscribe<ExitGrappleCannonEvent>(OnExitGrappleCannonEvent);
    }

    public void MyOnDestroy()
    {
        mPlayerLogic.MyObjectEventDispatcher.Unsubscribe<EnterGrappleCannonEvent>(OnEnterGrappleCannonEvent);
        mPlayerLogic.MyObjectEventDispatcher.Unsubscribe<ExitGrappleCannonEvent>(OnExitGrappleCannonEvent);
    }

    public void DoReset()
    {
        GrappleCannon = null;
    }

    /// <summary>
    /// Does nothing unless CanChangeRigidbodyZConstraint is set. True clears only the
    /// FreezePositionZ bit and false sets it, and all other constraint bits are kept.
    /// </summary>
    public void SetRigidbodyZConstraint(bool isGrappleCannon)
    {
        if (CanChangeRigidbodyZConstraint)
        {
            if (isGrappleCannon)
            {
                mPlayerLogic.MyRigidbody.constraints &= ~RigidbodyConstraints.FreezePositionZ;
            }
            else
            {
                mPlayerLogic.MyRigidbody.constraints |= RigidbodyConstraints.FreezePositionZ;
            }
        }
    }

    public void StateEnterCheck(CharState sourceCharState, CharState enteringCharState)
    {
        PlayerState enteringState = (PlayerState)enteringCharState;

        enteringState.MyCapsuleController.SetTargetConfig(CapsuleControllerConfig, 0.25f);
    }

    public void StateExitCheck(CharState destinationCharState, CharState exitingCharState)
    {
        PlayerState destinationState = (PlayerState)destinationCharState;
        PlayerState exitingState = (PlayerState)exitingCharState;

        // Casting null is allowed, so a null destination only skips the reset. Moving between
        // states flagged IsGrappleCannon keeps the cannon capsule, and any other destination
        // restores the default capsule.
        if (destinationCharState != null && destinationState.StateFlags.IsMaskFlagAllSet(StateFlagMask.Flags.IsGrappleCannon) == false)
        {
            exitingState.MyCapsuleController.SetTargetConfigDefault();
        }
    }

    public void SetRotateYawForDirection(Vector3 direction)
    {
        float yaw = 0f;

        // Straight up or down has no horizontal part to measure, so yaw falls back to a fixed 90
        // degrees.
        if (Vector3.Angle(direction, Vector3.up) == 0f || Vector3.Angle(direction, Vector3.down) == 0f)
        {
            yaw = 90f;
        }
        else
        {
            Vector3 horizontalDirection = direction;
            horizontalDirection.y = 0f;

            // Yaw is the signed angle about world up from +Z to the flattened direction. For
            // example, (1,1,0) flattens to (1,0,0) and gives 90, while (-1,0,0) gives -90.
            yaw = Vector3.SignedAngle(Vector3.forward, horizontalDirection, Vector3.up);
        }

        mPlayerLogic.Rotate.SetTargetYaw(yaw);
    }

    public void SetRotatePitchForDirection(Vector3 direction, bool snap)
    {
        float pitch = 0f;

        if (Vector3.Angle(direction, Vector3.up) == 0f || Vector3.Angle(direction, Vector3.down) == 0f)
        {
            // Sign of y is 1 or -1, so straight up gives -90 and straight down gives 90.
            pitch = -90f * Mathf.Sign(direction.y);
        }
        else
        {
            Vector3 horizontalDirection = direction;
            horizontalDirection.y = 0f;

            // The axis up × horizontal makes a direction above the horizon negative, matching the
            // vertical case. For example, (1,1,0) has axis (0,0,-1) and gives -45.
            pitch = Vector3.SignedAngle(horizontalDirection, direction, Vector3.Cross(Vector3.up, horizontalDirection));
        }

        if (snap)
        {
            // Snapping sets the current pitch as well as the target, so there is no blend.
            mPlayerLogic.Rotate.SetModelRootTargetAndCurrentPitchDeg(pitch);
        }
        else
        {
            mPlayerLogic.Rotate.SetModelRootTargetPitchDeg(pitch);
        }
    }

    /// <summary>
    /// Returns false when no enter event has registered a cannon. Otherwise the stationary state
    /// receives the cannon and this returns true.
    /// </summary>
    public bool TryEnterState()
    {
        if (GrappleCannon == null)
        {
            return false;
        }

        mPlayerLogic.States.State2DGrappleCannonStationary.EnterState(GrappleCannon);

        return true;
    }

    private void OnEnterGrappleCannonEvent(EnterGrappleCannonEvent eventParams)
    {
        GrappleCannon = eventParams.GrappleCannon;
    }

    private void OnExitGrappleCannonEvent(ExitGrappleCannonEvent eventParams)
    {
        GrappleCannon = null;
    }
}
