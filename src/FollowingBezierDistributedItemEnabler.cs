/*
 * Extends the item enabler so revealed items then trail along the spline behind the agent.
 * PreInitialReset records each item's RigidbodyMover, start position and path progress. Once the
 * agent's progress passes mFollowStart, FixedUpdate moves each following item forward by the
 * progress the agent has gained since then. DetachItemFromPath stops one item following, and
 * DoReset restores start positions and reattaches every item.
 */
using UnityEngine;

[RequireComponent(typeof(BezierSpline))]
public class FollowingBezierDistributedItemEnabler : BezierDistributedItemEnabler
{
    public class FollowingDistributedItem
    {
        public RigidbodyMover RigidbodyMover;
        public float InitialPathProgress;
        public Vector3 StartPosition = Vector3.zero;
        public bool IsFollowingPath;
    }

    public float FollowBehindDistanceMultiplier = 1.5f;

    private float mFollowStart;
    private FollowingDistributedItem[] mFollowingItems;

    private BezierSpline mBezierSpline;

    protected override void Awake()
    {
        base.Awake();
        mBezierSpline = this.GetComponentWithAssert<BezierSpline>();
    }

    protected override void Start()
    {
        base.Start();

        float distanceBetween = mItemDistributionRange / mItemNumber;
        // Follow start is the distribution end plus a multiple of the item spacing. For example,
        // with start 0.2, end 0.6, 4 items and multiplier 1.5, the spacing is 0.1 and the follow
        // start is 0.75.
        mFollowStart = mItemDistributionEnd + FollowBehindDistanceMultiplier * distanceBetween;
    }

    protected override void FixedUpdate()
    {
        // The base update may disable the component and return, so the checks are repeated here
        // before moving items.
        base.FixedUpdate();

        if (mItemNumber == 0 || !PathFollowerAgent.PathFollower.IsRunning)
        {
            enabled = false;
            return;
        }

        float currentProgress = PathFollowerAgent.PathFollower.CurrentProgress;

        if (currentProgress < mFollowStart) return;

        for (int i = 0; i < mItemNumber; ++i)
        {
            if (!mFollowingItems[i].IsFollowingPath) continue;

            // Each item advances by the agent's progress past mFollowStart. For example, with
            // initial 0.3, agent 0.85 and follow start 0.75, the item goes to 0.4.
            float itemProgress = mFollowingItems[i].InitialPathProgress + (currentProgress - mFollowStart);
            // The progress is converted to the spline's time parameter, and the rigidbody is moved
            // by the difference between that spline point and its current position.
            mFollowingItems[i].RigidbodyMover.AddToPosition(mBezierSpline.GetPoint(mBezierSpline.GetLinearTForProgress(itemProgress)) - mFollowingItems[i].RigidbodyMover.Rigidbody.position);
        }
    }

    protected override void PreInitialReset()
    {
        base.PreInitialReset();

        mFollowingItems = new FollowingDistributedItem[mItemNumber];

        for (int i = 0; i < mItemNumber; ++i)
        {
            mFollowingItems[i] = new FollowingDistributedItem();
            // Searches inactive children too, since items start out disabled.
            mFollowingItems[i].RigidbodyMover = mItems[i].GameObject.GetComponentInChildrenWithAssert<RigidbodyMover>(true);
            mFollowingItems[i].StartPosition = mItems[i].GameObject.transform.position;
            mFollowingItems[i].InitialPathProgress = mBezierDistributor.GetItemPathProgress(i);
            mFollowingItems[i].IsFollowingPath = true;
        }
    }

    public override void DoReset()
    {
        base.DoReset();

        for (int i = 0; i < mItemNumber; ++i)
        {
            // Restores the transform directly rather than through the RigidbodyMover.
            mItems[i].GameObject.transform.position = mFollowingItems[i].StartPosition;
            mFollowingItems[i].IsFollowingPath = true;
        }
    }

    /// <summary>
    /// Only movement start is subscribed, so the base OnMovementFinish never runs; it would
    /// otherwise enable the remaining items and disable this component.
    /// </summary>
    protected override void SubscribeToMovementEvents()
    {
        PathFollowerAgent.PathFollower.OnMovementStart += OnMovementStart;
    }
    protected override void UnsubscribeFromMovementEvents()
    {
        if (PathFollowerAgent != null && PathFollowerAgent.PathFollower != null)
        {
            PathFollowerAgent.PathFollower.OnMovementStart -= OnMovementStart;
        }
    }

    public override void DetachItemFromPath(int index)
    {
        base.DetachItemFromPath(index);
        // The base does nothing here; clearing this flag makes FixedUpdate skip the item from now
        // on.
        mFollowingItems[index].IsFollowingPath = false;
    }
}
