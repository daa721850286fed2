/*
 * Makes this object's RigidbodyMover ride along with a GroundRigidbodyMover whose rigidbody
 * touches the ActivateTrigger collider. Trigger enter and exit events arrive through the parent
 * ObjectEventDispatcher. Each new ground mover replaces the current one and resets a collider
 * count to one; further colliders of the current mover raise the count, and exits lower it. While
 * a mover is set, the component is enabled and FixedUpdate copies that mover's motion, keeping the
 * last deltas. When the count reaches zero, half of that last motion becomes exit velocity, state
 * is cleared and an exit event is dispatched.
 */
using UnityEngine;

/// <summary>
/// MovableByGroundRigidbodyMover enables this object to be moved by a GroundRigidbodyMover. The movement is achieved
///  by adding the GroundRigidbodyMover's movement and rotation deltas to this object's RigidbodyMover.
/// It is expected that the parent game object also has a ColliderObserver which will tell this object when it should start and
///  stop following movement.
/// </summary>
public class MovableByGroundRigidbodyMover : MonoBehaviour, IResettable
{
    public ColliderObserver ActivateTrigger;

    /// <summary>
    /// This is the fraction of the last per-step delta kept as velocity on release. For example, a
    /// 0.2 unit step with a 0.02 s fixed step gives 0.2 × 0.5 / 0.02 = 5 units per second.
    /// </summary>
    public const float ExitVelocityScalar = 0.5f;

    private RigidbodyMover mRigidbodyMover;

    private GroundRigidbodyMover mGroundMover;
    /// <summary>
    /// This counts the current ground mover's colliders inside the trigger. The mover is released
    /// only when the count drops back to zero.
    /// </summary>
    private int mNumConnectedColliders;

    private ObjectEventDispatcher mObjectEventDispatcher;

    private Vector3 mPreviousDeltaPosition;
    private Vector3 mPreviousDeltaRotation;

    private GroundRigidbodyMoverEnter mGroundRigidbodyMoverEnter = new GroundRigidbodyMoverEnter();
    private GroundRigidbodyMoverExit mGroundRigidbodyMoverExit = new GroundRigidbodyMoverExit();


    // Properties ------------------------------------------------------------------------------------------------------

    public bool HasGroundMover
    {
        get { return mGroundMover != null; }
    }


    // Unity Methods ---------------------------------------------------------------------------------------------------

    protected virtual void Awake()
    {
        mRigidbodyMover = this.GetComponentWithAssert<RigidbodyMover>();
        mObjectEventDispatcher = this.GetComponentInParentWithAssert<ObjectEventDispatcher>();
        mObjectEventDispatcher.Subscribe<ColliderTriggerEnterEvent>(OnColliderTriggerEnterEvent);
        mObjectEventDispatcher.Subscribe<ColliderTriggerExitEvent>(OnColliderTriggerExitEvent);
        // The component starts disabled, so FixedUpdate does not run until a ground mover is
        // found.
        SetEnabled(false);
    }

    protected virtual void OnDestroy()
    {
        mObjectEventDispatcher.Unsubscribe<ColliderTriggerEnterEvent>(OnColliderTriggerEnterEvent);
        mObjectEventDispatcher.Unsubscribe<ColliderTriggerExitEvent>(OnColliderTriggerExitEvent);
    }

    protected virtual void FixedUpdate()
    {
        // make this mover follow the ground mover
        Vector3 deltaPosition;
        Vector3 deltaRotation;
        RigidbodyHelpers.RigidbodyMoverFollowOtherRigidbodyMover(mRigidbodyMover, mGroundMover, out deltaPosition, out deltaRotation);

        // save deltas for further use in grounded exit event
        mPreviousDeltaPosition = deltaPosition;
        mPreviousDeltaRotation = deltaRotation;
    }


    // Trigger Methods -------------------------------------------------------------------------------------------------

    private void OnColliderTriggerEnterEvent(ColliderTriggerEnterEvent eventParams)
    {
        // Events from any other sender sharing this dispatcher are ignored.
        if (eventParams.Sender != ActivateTrigger.gameObject) { return; }

        Rigidbody otherRigidbody = eventParams.Collider.attachedRigidbody;
        // Skips colliders that have no attached rigidbody, as well as colliders belonging to this
        // object's own rigidbody.
        if (otherRigidbody && otherRigidbody != mRigidbodyMover.Rigidbody)
        {
            GroundRigidbodyMover potentialGroundMover = otherRigidbody.GetComponent<GroundRigidbodyMover>();
            if (potentialGroundMover)
            {
                if (potentialGroundMover == mGroundMover)
                {
                    ++mNumConnectedColliders;
                }
                else
                {
                    // A different ground mover takes over at once. It replaces any current one and
                    // resets the count to one, with no exit event and no exit velocity for the old
                    // mover.
                    GroundRigidbodyMoverEnter(potentialGroundMover);
                }
            }
        }
    }

    private void OnColliderTriggerExitEvent(ColliderTriggerExitEvent eventParams)
    {
        if (eventParams.Sender != ActivateTrigger.gameObject) { return; }

        if (mGroundMover)
        {
            Rigidbody otherRigidbody = eventParams.Collider.attachedRigidbody;
            // Only colliders whose rigidbody sits on the current ground mover's game object lower
            // the count.
            if (otherRigidbody && otherRigidbody != mRigidbodyMover.Rigidbody
            && mGroundMover.gameObject == otherRigidbody.gameObject)
            {
                --mNumConnectedColliders;
                if (mNumConnectedColliders == 0)
                {
                    GroundRigidbodyMoverExit();
                }
            }
        }
    }


    // Other Methods ---------------------------------------------------------------------------------------------------

    private void GroundRigidbodyMoverEnter(GroundRigidbodyMover groundMover)
    {
        mGroundMover = groundMover;
        mNumConnectedColliders = 1;
        SetEnabled(true);
        mObjectEventDispatcher.Dispatch(mGroundRigidbodyMoverEnter);
    }

    private void GroundRigidbodyMoverExit()
    {
        // add last velocity to exit velocity
        mRigidbodyMover.AddToExitVelocity((mPreviousDeltaPosition * ExitVelocityScalar) / Time.fixedDeltaTime);
        mRigidbodyMover.AddToExitAngularVelocity((mPreviousDeltaRotation * ExitVelocityScalar) / Time.fixedDeltaTime);

        // don't give any extra velocity to future objects
        ClearGroundMover();
        // The exit event is dispatched after clearing, so listeners already see HasGroundMover as
        // false.
        mObjectEventDispatcher.Dispatch(mGroundRigidbodyMoverExit);
    }

    public virtual void DoReset()
    {
        ClearGroundMover();
    }

    protected void ClearGroundMover()
    {
        mPreviousDeltaPosition = Vector3.zero;
        mPreviousDeltaRotation = Vector3.zero;
        mGroundMover = null;
        mNumConnectedColliders = 0;
        SetEnabled(false);
    }

    /// <summary>
    /// Every change of enabled state in this class goes through this virtual method, so subclasses
    /// can extend what enabling means.
    /// </summary>
    protected virtual void SetEnabled(bool enable)
    {
        enabled = enable;
    }
}
