/*
 * Extends the base look-at step: after the base FixedUpdate, it passes the transform's rotation
 * combined with the mover's RotationThisFrame to the player's rotation override.
 */
using UnityEngine;

[RequireComponent(typeof(PlayerLogic))]
public class PlayerPathFollowerAgentLookAt : PathFollowerAgentLookAt
{
    private PlayerLogic mPlayerLogic;

    protected override void Awake()
    {
        base.Awake();

        mPlayerLogic = this.GetComponentWithAssert<PlayerLogic>();
    }

    protected override void FixedUpdate()
    {
        base.FixedUpdate();

        mPlayerLogic.Rotate.SetOverrideTransformRotation(transform.rotation * mRigidbodyMover.RotationThisFrame);
    }
}
