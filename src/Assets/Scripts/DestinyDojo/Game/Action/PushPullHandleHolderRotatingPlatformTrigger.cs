using UnityEngine;

/// <summary>
/// Attaches one push pull handle holder to a rotating platform. It tweens the holder onto this
/// trigger's position and squares its yaw to 90 degrees after a turn.
/// </summary>
public class PushPullHandleHolderRotatingPlatformTrigger : MonoBehaviour
{
    public TweenParams SnapToPositionParams;

    private RigidbodyMover mRigidbodyMover;

    private SphereCollider mSphereCollider;

    private Pushable mPushable = new Pushable();

    private TweenParams mDynamicTweenParams;

    private TweenVector3 mSnapToPositionTween = new TweenVector3();

    void Awake()
    {
        mRigidbodyMover = this.GetComponentInParentWithAssert<RigidbodyMover>();
        mSphereCollider = this.GetComponentWithAssert<SphereCollider>();

        // Stays disabled until SnapToPosition starts a tween, so FixedUpdate runs only while a
        // snap is in progress.
        this.enabled = false;
    }

    private void FixedUpdate()
    {
        if (!mSnapToPositionTween.IsTweening())
        {
            this.enabled = false;
            return;
        }

        // The Rigidbody is moved in FixedUpdate through MovePosition, so the snap is carried out
        // by the physics step.
        mPushable.Rigidbody.MovePosition(mSnapToPositionTween.TweenValue());
    }

    public bool IsSnappingToPosition()
    {
        return mSnapToPositionTween.IsTweening();
    }

    public bool IsAttachedToRotatingPlatform(PushPullHandleHolder pushPullHandleHolder)
    {
        // The Unity null check comes first, so an unset or destroyed holder never counts as
        // attached.
        return mPushable.PushPullHandleHolder && pushPullHandleHolder == mPushable.PushPullHandleHolder;
    }

    public void AttachToRotatingPlatform(PushPullHandleHolder pushPullHandleHolder)
    {
        mPushable.PushPullHandleHolder = pushPullHandleHolder;
        mPushable.Rigidbody = pushPullHandleHolder.GetComponentWithAssert<Rigidbody>();
    }

    /// <summary>
    /// Returns false and keeps the holder attached while the mover has or just had a controller,
    /// while snapping, or when a different holder asks.
    /// </summary>
    public bool DetachFromRotatingPlatform(PushPullHandleHolder pushPullHandleHolder)
    {
        // Can't release the object if the rotating platform is turning or completing the dojo puzzle
        if (mRigidbodyMover.PreviousHasController || mRigidbodyMover.HasController ||
            IsSnappingToPosition())
            return false;

        if (mPushable.PushPullHandleHolder != pushPullHandleHolder)
            return false;

        mPushable.PushPullHandleHolder = null;
        return true;
    }

    public void SnapToPosition()
    {
        if (!mPushable.PushPullHandleHolder)
            return;

        // Handles stay off from the start of the snap until RotationComplete turns them back on.
        mPushable.PushPullHandleHolder.SetHandlesActive(false);

        Vector3 posDiff = transform.position - mPushable.PushPullHandleHolder.transform.position;
        float addedDistance = posDiff.magnitude;

        // Let's calculate how long we want to tween this push/pull handle holder
        // We use a linear multiplier, so that objects that need to travel further will take longer.
        // Floating point inaccuracy could cause the addedDistance to be equal larger then the sphere collider when directly under
        // the platform, so we must clamp the value between 0 and 1
        float durationMultiplier = Mathf.Clamp01(addedDistance / mSphereCollider.radius);

        // Example: radius 2, distance 1 and Duration 0.5 give a 0.25 second snap. A holder already
        // on the centre snaps instantly.
        mDynamicTweenParams = SnapToPositionParams;
        mDynamicTweenParams.Duration = SnapToPositionParams.Duration * durationMultiplier;
        mSnapToPositionTween.ChangeTweenParameters(mPushable.PushPullHandleHolder.transform.position, transform.position,
            mDynamicTweenParams);

        this.enabled = true;
    }

    public void RotationComplete()
    {
        if (!mPushable.PushPullHandleHolder)
            return;

        Vector3 eulers = mPushable.PushPullHandleHolder.transform.eulerAngles;
        eulers = MoveMath.DegClamp0To360(eulers);

        // Force the rotation to be on 90 degrees.
        // This is a save in case the rotating platform doesn't have an exact 90 degree rotation
        eulers.y = Mathf.Round(eulers.y / 90) * 90;
        mPushable.Rigidbody.MoveRotation(Quaternion.Euler(eulers));
        mPushable.PushPullHandleHolder.SetHandlesActive(true);
    }

    private struct Pushable
    {
        public PushPullHandleHolder PushPullHandleHolder;
        public Rigidbody Rigidbody;
    }
}
