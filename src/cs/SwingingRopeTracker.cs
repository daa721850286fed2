/*
 * Keeps the set of SwingingRopes whose trigger boxes overlap this object's tracker collider, so
 * climbing code can find the nearest joint among them. Enter and exit events add and remove a rope
 * through its SwingingRopeCollider. Each added rope's OnDisableNotifier is subscribed, so a
 * disabled rope drops out even without an exit event. FindClosestRope scans the tracked ropes and
 * passes the best squared distance so far into each rope's joint search.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SwingingRopeTracker : MonoBehaviour, ITriggerEventReceiver<SwingingRopeTrackerCollider, SwingingRopeTracker>, IResettable
{
    public DevBool IsDrawingClosestJointEnabled;
    public DevBool IsLoggingAddRemoveRope;

    // tracking all the SwingingRopes we are currently in trigger range to, so we can interact with them (climb / jump off)
    private List<SwingingRope> mRopeList = new List<SwingingRope>(5);

    /// <summary>
    /// Stored once in Awake so that every Subscribe and Unsubscribe call gets the same delegate
    /// instance.
    /// </summary>
    private Action<OnDisableNotifier> mOnSwingingRopeDisabled;

    /// <summary>
    /// Scratch search reused for every rope during a query.
    /// </summary>
    private SwingingRope.FindClosestJointSearch mClosestJointWIPResults = new SwingingRope.FindClosestJointSearch();

    [Serializable]
    public class AllRopesSearchResults
    {
        public SwingingRope ClosestRope;
        public SwingingRope.FindClosestJointSearch ClosestJointResults;
    }

    private void Awake()
    {
        mOnSwingingRopeDisabled = OnSwingingRopeDisabled;
    }

    public void OnTriggerEnterEvent(Collider collider, SwingingRopeTrackerCollider sender)
    {
        SwingingRopeCollider ropeCol = collider.GetComponent<SwingingRopeCollider>();

        // Colliders without a SwingingRopeCollider are ignored.
        if (!ropeCol)
        {
            return;
        }

        AddRope(ropeCol.SwingingRope);
    }

    public void OnTriggerExitEvent(Collider collider, SwingingRopeTrackerCollider sender)
    {
        SwingingRopeCollider ropeCol = collider.GetComponent<SwingingRopeCollider>();

        if (!ropeCol)
        {
            return;
        }

        RemoveRope(ropeCol.SwingingRope);
    }

    public void DoReset()
    {
        // Unsubscribes before clearing, so ropes dropped here no longer call back into this
        // tracker when they are disabled.
        for (var ropeIndex = 0; ropeIndex < mRopeList.Count; ++ropeIndex)
        {
            mRopeList[ropeIndex].OnDisableNotifier.Unsubscribe(mOnSwingingRopeDisabled);
        }

        mRopeList.Clear();

        if (IsLoggingAddRemoveRope)
        {
        }
    }

    // the coder searching will need to pass in an exclude rope instance for when rope jumping...
    //.. this is a bit icky - might be better making it just search ALL ropes and ranking/comparing them overall - including the current dude, the excluded dude (subtract)
    public bool FindClosestRope(Vector3 searchPosition, ref AllRopesSearchResults allRopesSearchResults, int excludedRopeInstanceID = 0)
    {
        // The caller must supply allRopesSearchResults with ClosestJointResults already allocated;
        // both are reset and filled in place.
        allRopesSearchResults.ClosestRope = null;
        allRopesSearchResults.ClosestJointResults.Reset();
        mClosestJointWIPResults.Reset();

        for (var i = 0; i < mRopeList.Count; ++i)
        {
            SwingingRope thisRope = mRopeList[i];
            // Lets a caller leave one rope, chosen by instance ID, out of the search.
            if (thisRope.GetInstanceID() == excludedRopeInstanceID)
            {
                continue;
            }

            // A rope reports a joint only if it is strictly closer than every earlier rope's best,
            // so the last rope to report one holds the overall closest joint. On equal distances
            // the earlier rope is kept.
            bool foundJoint = thisRope.FindClosestJoint(searchPosition, ref mClosestJointWIPResults, allRopesSearchResults.ClosestJointResults.SqrDistanceToClosestJointPosition);

            if (foundJoint)
            {
                allRopesSearchResults.ClosestRope = thisRope;
                allRopesSearchResults.ClosestJointResults.Copy(mClosestJointWIPResults);

                if (IsDrawingClosestJointEnabled)
                {
                }
            }
        }

        if (allRopesSearchResults.ClosestRope && IsDrawingClosestJointEnabled)
        {
        }

        return allRopesSearchResults.ClosestRope != null;
    }

    // these two methods have to play nicely with the add/remove events from the triggers, so they're not just private
    public void AddRope(SwingingRope rope)
    {
        // The Contains check keeps each rope, and its subscription, in the list at most once.
        if (!mRopeList.Contains(rope))
        {
            mRopeList.Add(rope);
            rope.OnDisableNotifier.Subscribe(mOnSwingingRopeDisabled);

            if (IsLoggingAddRemoveRope)
            {
            }
        }
    }

    public void RemoveRope(SwingingRope rope)
    {
        int index = mRopeList.IndexOf(rope);

        // Ropes that are not in the list are ignored, so repeated exit or disable events have no
        // effect.
        if (index != -1)
        {
            mRopeList.RemoveAt(index);
            rope.OnDisableNotifier.Unsubscribe(mOnSwingingRopeDisabled);

            if (IsLoggingAddRemoveRope)
            {
            }
        }
    }

    private void OnSwingingRopeDisabled(OnDisableNotifier ropeDisableNotifier)
    {
        // Matches by notifier. Stopping at the first match is enough because each rope appears at
        // most once, and RemoveRope has just shifted the list.
        for (var ropeIndex = 0; ropeIndex < mRopeList.Count; ++ropeIndex)
        {
            if (mRopeList[ropeIndex].OnDisableNotifier == ropeDisableNotifier)
            {
                RemoveRope(mRopeList[ropeIndex]);
                break;
            }
        }
    }
}

/// <summary>
/// Empty subclass that fixes the generic TriggerEventSender to this tracker; its instances are the
/// sender passed to the handlers above.
/// </summary>
public class SwingingRopeTrackerCollider : TriggerEventSender<SwingingRopeTrackerCollider, SwingingRopeTracker>
{
}
