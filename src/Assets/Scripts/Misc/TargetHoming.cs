/*
 * Steers a rigidbody toward the tracked target each physics step: it turns part way toward the
 * target, then adds forward speed through the RigidbodyMover that Awake requires.
 */
using UnityEngine;

public class TargetHoming : MonoBehaviour
{
    public TargetTracker Target;

    public float Speed;

    public float RotationSmoothness;

    private Rigidbody mRigidbody;
    private RigidbodyMover mRigidbodyMover;

    private void Awake()
    {
        mRigidbody = this.GetComponentWithAssert<Rigidbody>();
        mRigidbodyMover = this.GetComponentWithAssert<RigidbodyMover>();
    }

    private void FixedUpdate()
    {
        Vector3 directionToTarget = (Target.GetAsTransform().position - transform.position);

        // Fraction per step: 0 keeps the current rotation, 1 faces the target at once.
        Quaternion desiredRotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(directionToTarget), RotationSmoothness);

        mRigidbody.MoveRotation(desiredRotation);

        mRigidbodyMover.AddToVelocity(transform.forward * Speed);
    }
}
