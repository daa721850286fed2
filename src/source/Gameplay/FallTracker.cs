/*
 * Tracks falls of a Rigidbody by watching the sign of its vertical velocity each physics step: it
 * records the height where downward motion began and flags a landing when downward motion stops.
 * After landing, the start height is kept for a short countdown so GetFallDistance still reports
 * the full drop.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class FallTracker : MonoBehaviour
{
    private Rigidbody   mRigidBody;
    private Vector3     mPreviousVelocity;

    /// <summary>
    /// Counted in FixedUpdate steps.
    /// </summary>
    private static readonly int LandedDelayFrames = 5;
    private int mLandedDelayCounter = 0;

    public float StartedFallingYPosition { get; private set; }
    /// <summary>
    /// Zero vertical velocity counts as not falling.
    /// </summary>
    public bool  IsFalling  { get { return mRigidBody.velocity.y < 0.0f; } }

    public bool  HasLandedRecently { get; private set; }

    void Awake()
    {
        mRigidBody = GetComponent<Rigidbody>();
        mPreviousVelocity = mRigidBody.velocity;
        HasLandedRecently = false;
    }

    void OnEnable()
    {
        // While paused, previous velocity and the landing flag are kept, so a pause does not look
        // like a new fall or landing.
        if (Singleton<PauseController>.instance.IsPaused)
            return;

        mPreviousVelocity = mRigidBody.velocity;
        HasLandedRecently = false;
    }

    void FixedUpdate()
    {
        if (HasLandedRecently)
        {
            mLandedDelayCounter--;
            // The counter is set to 5 on landing and counts down once per step, so the landing
            // flag is cleared on the fifth step after it.
            if (mLandedDelayCounter == 0)
                HasLandedRecently = false;
        }

        if (IsFalling)
        {
            // Only the step where velocity turns downward records the start height, e.g. y
            // velocity +1 then −2 at height 10 stores 10.
            if (mPreviousVelocity.y >= 0.0f)
            {
                StartedFallingYPosition = mRigidBody.position.y;
                HasLandedRecently = false;
            }
        }
        else
        {
            // Downward-to-not-downward marks a landing; landing at height 4 after starting at 10
            // keeps GetFallDistance at 6 during the countdown.
            if (mPreviousVelocity.y < 0.0f)
            {
                HasLandedRecently = true;
                mLandedDelayCounter = LandedDelayFrames;
            }

            // Once the countdown ends, the start height follows the body so a later fall measures
            // from its real start.
            if (!HasLandedRecently)
                StartedFallingYPosition = mRigidBody.position.y;
        }

        mPreviousVelocity = mRigidBody.velocity;
    }

    public float GetFallDistance()
    {
        // Positive while below the start height, and zero while resting with no recent landing.
        return StartedFallingYPosition - mRigidBody.position.y;
    }
}
