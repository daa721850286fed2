/*
 * Shows the child objects a BezierDistributor placed along a spline one by one as a
 * PathFollowerAgent's progress passes them; with DisableObjects set, it hides them instead. Start
 * reads the count and distribution range, wraps the first Number children, subscribes to the
 * follower's movement events and resets. OnMovementStart enables the component. FixedUpdate then
 * maps progress to an item index and toggles items from the last index up to it, and
 * OnMovementFinish toggles any still left. Backward travel mirrors progress and indexes so items
 * toggle from the far end.
 */
using System;

using UnityEngine;

[RequireComponent(typeof(BezierDistributor))]
public class BezierDistributedItemEnabler : MonoBehaviour, IResettable
{
    public class DistributedItem
    {
        public GameObject GameObject;
        /// <summary>
        /// Set once an item has been toggled since the last reset, so each item is handled only
        /// once.
        /// </summary>
        public bool Activated;
    }

    public bool FinishedEnabling { get; protected set; }

    public PathFollowerAgent PathFollowerAgent;

    [Tooltip("An optional partical effect to be played when an item is enabled/disabled")]
    public GameObject ItemEnabledEffect;
    [Tooltip("Disable objects as the PathFollowerAgent moves along the spline instead of enabling them")]
    public bool DisableObjects;

    public Action<Transform, int> OnDistributedItemActiveToggled;

    /// <summary>
    /// Copied from the distributor in Start; these defaults apply only before then.
    /// </summary>
    protected int mItemNumber;
    protected float mItemDistributionStart;
    protected float mItemDistributionEnd = 1.0f;
    protected float mItemDistributionRange = 1.0f;

    protected BezierDistributor mBezierDistributor;
    protected DistributedItem[] mItems;

    /// <summary>
    /// Cached in Start, so handlers added to OnDistributedItemActiveToggled after Start are never
    /// invoked.
    /// </summary>
    private bool mActiveToggledHasSubscribers;
    private bool mItemEnableHasEffect;

    /// <summary>
    /// -1 going forwards, or mItemNumber going backwards, means no item has been reached yet.
    /// </summary>
    private int mPreviousIndex = -1;

    protected virtual void Awake()
    {
        mBezierDistributor = this.GetComponentWithAssert<BezierDistributor>();
    }

    protected virtual void Start()
    {
        mItemNumber = mBezierDistributor.Number;
        mItemDistributionStart = mBezierDistributor.DistributionStart;
        mItemDistributionEnd = mBezierDistributor.DistributionEnd;
        mItemDistributionRange = mItemDistributionEnd - mItemDistributionStart;

        // With zero items, mItems stays null and nothing is subscribed; FixedUpdate then disables
        // the component.
        if (mItemNumber == 0) return;

        mItems = new DistributedItem[mItemNumber];

        for (int i = 0; i < mItemNumber; ++i)
        {
            mItems[i] = new DistributedItem();
            // The first mItemNumber children are taken as the items, in order along the spline.
            mItems[i].GameObject = transform.GetChild(i).gameObject;
        }

        mActiveToggledHasSubscribers = (OnDistributedItemActiveToggled != null);
        mItemEnableHasEffect = (ItemEnabledEffect != null);

        SubscribeToMovementEvents();

        // PreInitialReset runs before the first DoReset so a subclass can build the state its
        // DoReset uses.
        PreInitialReset();
        DoReset();
    }

    private void OnDestroy()
    {
        UnsubscribeFromMovementEvents();
    }

    protected virtual void FixedUpdate()
    {
        if (mItemNumber == 0)
        {
            enabled = false;
            return;
        }

        // The component is disabled here, but the rest of this update still runs.
        if (!PathFollowerAgent.PathFollower.IsRunning)
        {
            enabled = false;
        }

        bool isForwards = PathFollowerAgent.Params.Direction == PathFollower.DirectionType.Forward;

        float currentProgress = PathFollowerAgent.PathFollower.CurrentProgress;

        float distributionStart, distributionEnd;

        if (isForwards)
        {
            distributionStart = mItemDistributionStart;
            distributionEnd = mItemDistributionEnd;
        }
        else
        {
            // Mirrors for backward travel. For example, progress 0.3 becomes 0.7, and a range of
            // 0.2–0.6 becomes 0.4–0.8, which keeps the same length.
            currentProgress = 1.0f - currentProgress;
            distributionStart = 1.0f - mItemDistributionEnd;
            distributionEnd = 1.0f - mItemDistributionStart;
        }

        // Nothing is toggled before progress reaches the first item.
        if (currentProgress < distributionStart) return;

        float percentage;

        // A zero range means every item sits at one point, so all count as reached and no division
        // by zero occurs.
        if (mItemDistributionRange == 0.0f)
        {
            percentage = 1.0f;
        }
        else
        {
            // For example, with start 0.2, end 0.6 and progress 0.5, this gives (0.5 - 0.2) / 0.4
            // = 0.75.
            percentage = Mathf.Clamp(currentProgress, distributionStart, distributionEnd);
            percentage -= distributionStart;
            percentage /= mItemDistributionRange;
        }
        
        FinishedEnabling = percentage == 1.0f;

        if (mItemNumber == 1)
        {
            // A single item is toggled halfway through the range.
            if (percentage >= 0.5f) EnableItem(0);
        }
        else
        {
            // For example, 5 items at 0.75 give floor(4 × 0.75) = 3.
            int floorIndex = Mathf.FloorToInt((mItemNumber - 1) * percentage);

            if (isForwards)
            {
                if (mPreviousIndex != floorIndex)
                {
                    // The clamp turns the starting -1 into 0. Revisiting the previous index does
                    // nothing because EnableItem skips items already activated.
                    mPreviousIndex = Mathf.Clamp(mPreviousIndex, 0, (mItemNumber - 1));
                    for (int i = mPreviousIndex; i <= floorIndex; ++i)
                    {
                        EnableItem(i);
                    }
                }
            }
            else
            {
                // Backward indexes count from the last item. With 5 items and floor 1 this gives
                // 3, and the loop runs from the previous index (5 clamped to 4) down to 3.
                floorIndex = (mItemNumber - 1) - floorIndex;
                if (mPreviousIndex != floorIndex)
                {
                    mPreviousIndex = Mathf.Clamp(mPreviousIndex, 0, (mItemNumber - 1));
                    for (int i = mPreviousIndex; i >= floorIndex; --i)
                    {
                        EnableItem(i);
                    }
                }
            }

            mPreviousIndex = floorIndex;
        }
    }

    private void EnableItem(int index)
    {
        if (!mItems[index].Activated)
        {
            // DoReset left each item in the opposite state, so this shows items normally or hides
            // them in DisableObjects mode.
            mItems[index].GameObject.SetActive(!DisableObjects);
            mItems[index].Activated = true;

            if (mActiveToggledHasSubscribers) OnDistributedItemActiveToggled(mItems[index].GameObject.transform, index);
            if (mItemEnableHasEffect) CreateFX(index);
        }
    }

    protected virtual void PreInitialReset() { }
    /// <summary>
    /// Returns every item to its starting state (hidden, or shown with DisableObjects), clears the
    /// flags and disables the component until the next OnMovementStart.
    /// </summary>
    public virtual void DoReset()
    {
        for (int i = 0; i < mItemNumber; ++i)
        {
            mItems[i].GameObject.SetActive(DisableObjects);
            mItems[i].Activated = false;
        }

        mPreviousIndex = (PathFollowerAgent.Params.Direction == PathFollower.DirectionType.Forward) ? -1 : mItemNumber;
        FinishedEnabling = false;
        enabled = false;
    }

    protected virtual void SubscribeToMovementEvents()
    {
        PathFollowerAgent.PathFollower.OnMovementStart += OnMovementStart;
        PathFollowerAgent.PathFollower.OnMovementFinish += OnMovementFinish;
    }

    protected virtual void UnsubscribeFromMovementEvents()
    {
        if (PathFollowerAgent && PathFollowerAgent.PathFollower != null)
        {
            PathFollowerAgent.PathFollower.OnMovementStart -= OnMovementStart;
            PathFollowerAgent.PathFollower.OnMovementFinish -= OnMovementFinish;
        }
    }

    protected void OnMovementStart()
    {
        enabled = true;
    }

    protected void OnMovementFinish()
    {
        // Toggles every item that FixedUpdate has not reached, counting on from the last index in
        // the travel direction.
        FinishedEnabling = true;
        if (PathFollowerAgent.Params.Direction == PathFollower.DirectionType.Forward)
        {
            for (int i = Mathf.Max(mPreviousIndex, 0); i < mItems.Length; ++i) EnableItem(i);
        }
        else
        {
            for (int i = Mathf.Min(mPreviousIndex, mItems.Length - 1); i >= 0; --i) EnableItem(i);
        }

        enabled = false;
    }

    private void CreateFX(int index)
    {
        // Takes the effect from the shared pool and places it at the item's position and rotation.
        var item = DestroyableMonoBehaviourSingleton<GameObjectPooler>.instance.GetPooledGameObject(ItemEnabledEffect, mItems[index].GameObject.transform.position, mItems[index].GameObject.transform.rotation);
    }

    /// <summary>
    /// Sets the items directly, ignoring DisableObjects. Passing false also stops the per-frame
    /// updates.
    /// </summary>
    public void SetActiveAll(bool enabled)
    {
        for (int i = 0; i < mItemNumber; ++i)
        {
            mItems[i].GameObject.SetActive(enabled);
            mItems[i].Activated = enabled;
        }

        if (!enabled) this.enabled = false;

        FinishedEnabling = enabled;
    }

    /// <summary>
    /// The index counts in travel order, so going backwards index 0 means the last child.
    /// </summary>
    public void SetActiveIndex(int index, bool enabled)
    {
        if (PathFollowerAgent.Params.Direction == PathFollower.DirectionType.Backward)
        {
            index = (mItemNumber - 1) - index;
        }

        mItems[index].GameObject.SetActive(enabled);
        mItems[index].Activated = enabled;
    }

    /// <summary>
    /// An empty hook that subclasses override to stop an item being driven along the path.
    /// </summary>
    public virtual void DetachItemFromPath(int index)
    {

    }
}
