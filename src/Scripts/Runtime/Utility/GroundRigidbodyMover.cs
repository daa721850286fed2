/*
 * Measures how far its object moved and turned during each physics step. While enabled, it reports
 * those amounts as the frame's displacement and rotation; when disabled, it falls back to the base
 * RigidbodyMover values. OnEnable resets the reference pose, so the first delta after enabling is
 * measured from the current pose.
 */
using UnityEngine;

public class GroundRigidbodyMover : RigidbodyMover
{
    private Vector3 mPreviousPosition;
    private Vector3 mPositionDelta;
    private Quaternion mPreviousRotation;
    private Quaternion mRotationDelta;


    // Properties ------------------------------------------------------------------------------------------------------

    public override Vector3 DisplacementThisFrame
    {
        get
        {
            if (enabled)
            {
                return mPositionDelta;
            }
            return base.DisplacementThisFrame;
        }
    }

    public override Quaternion RotationThisFrame
    {
        get
        {
            if (enabled)
            {
                return mRotationDelta;
            }
            return base.RotationThisFrame;
        }
    }


    // Unity Methods ---------------------------------------------------------------------------------------------------

    protected override void Awake()
    {
        base.Awake();

        // Only a non-kinematic rigidbody starts with this component enabled. A kinematic one keeps
        // reporting the base values.
        enabled = !Rigidbody.isKinematic;
    }

    private void OnEnable()
    {
        if (Singleton<PauseController>.instance.IsPaused)
        {
            return;
        }

        mPreviousPosition = transform.position;
        mPreviousRotation = transform.rotation;
    }

    private void FixedUpdate()
    {
        // position
        mPositionDelta = transform.position - mPreviousPosition;
        // Storing the current pose after each delta makes the next FixedUpdate measure only that
        // step's change.
        mPreviousPosition = transform.position;

        // rotation
        mRotationDelta = Quaternion.Inverse(mPreviousRotation) * transform.rotation;
        mPreviousRotation = transform.rotation;
    }
}
