/*
 * Runs the SimpleRotateBase spin in FixedUpdate and passes each step's rotation to the
 * RigidbodyMover on the same object instead of setting the transform.
 */
using UnityEngine;

[RequireComponent(typeof(RigidbodyMover))]
public class SimpleRotateFixedUpdate : SimpleRotateBase
{
    private RigidbodyMover mRigidbodyMover;

    protected override void Awake()
    {
        base.Awake();
        
        mRigidbodyMover = this.GetComponentWithAssert<RigidbodyMover>();
        // Without a mover, this component turns itself off so that FixedUpdate never runs.
        if (!mRigidbodyMover)
        {
            enabled = false;
            return;
        }
    }

    private void FixedUpdate()
    {
        // In FixedUpdate, Time.deltaTime returns the fixed timestep. With useUnscaledTime, the
        // unscaled frame delta is used instead.
        Quaternion rotation = UpdatePosition();
        mRigidbodyMover.AddToRotation(rotation);
    }
}
