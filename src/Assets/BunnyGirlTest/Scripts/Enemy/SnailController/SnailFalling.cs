/*
 * Falling behaviour for the snail: on entry it turns on body colliders and dynamic physics with
 * zeroed velocities and starts the falling animation, adding the no-shell trigger when the shell
 * is gone. For a short delay it waits without changing gravity; after that, each physics step
 * turns gravity on, checks for a floor and turns the body toward its facing.
 */
using UnityEngine;

public class SnailFalling : SnailBehaviour
{
    private static readonly float sRotationDelay = 0.25f;
    private static readonly int sFallingHash = Animator.StringToHash("Falling");
    private static readonly int sFallingnoShellHash = Animator.StringToHash("FallingNoShell");

    [Tooltip("This determines  how fast the snail rotates to be upside up")]
    public float FallRotationSpeed = 5f;

    private float mCurrentRotationDelay;

    public override void EnterState()
    {
        base.EnterState();

        Snail.SetBodyColliderEnabled(true);

        Snail.Animator.SetBool(sFallingHash, true);
        if(Snail.ShellPopped || !Snail.HasShell)
        {
            Snail.Animator.SetTrigger(sFallingnoShellHash);
        }

        Snail.RigidBody.isKinematic = false;
        Snail.RigidBody.velocity = Vector3.zero;
        Snail.RigidBody.angularVelocity = Vector3.zero;
        Snail.Tracker.enabled = true;

        // Gives 0.25 s before gravity and the floor check start.
        mCurrentRotationDelay = sRotationDelay;
    }

    public void FixedUpdate()
    {
        if(mCurrentRotationDelay > 0)
        {
            mCurrentRotationDelay -= Time.deltaTime;
            return;
        }
        else if(!Snail.RigidBody.useGravity)
        {
            Snail.RigidBody.useGravity = true;
        }

        // From here on, each step checks for a floor, then slerps toward the facing rotation by
        // FallRotationSpeed times the step. For example, 5 × 0.02 = 0.1 of the remaining angle;
        // only the delta is handed to the mover.
        Snail.Tracker.CheckFloorSurface();

        //Apply rotation
        Quaternion newRotation = Quaternion.Slerp(transform.rotation, Snail.GetDirectionRotation(), FallRotationSpeed * Time.deltaTime);
        Quaternion rotationDiff = newRotation * Quaternion.Inverse(transform.rotation);
        Snail.RigidbodyMover.AddToRotation(rotationDiff);
    }

    public override void ExitState()
    {
        base.ExitState();
        Snail.SetBodyColliderEnabled(false);
        // Animator parameters are only set while the animator is active and enabled.
        if(Snail.Animator.isActiveAndEnabled)
        {
            Snail.Animator.SetBool(sFallingHash, false);
        }
    }
}
