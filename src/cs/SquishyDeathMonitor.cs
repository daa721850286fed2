using System.Collections.Generic;
using UnityEngine;

// Because of the event sent, this component relies on an ObjectEventDispatcher being somewhere on the parent
// The idea being that logic components will respond to the event in different ways
public class SquishyDeathSquishedEvent : EventParams
{
}

/// <summary>
/// Watches non-trigger colliders entering this sphere trigger. If one is still inside after a
/// physics step has passed, SquishyDeathSquishedEvent is dispatched to the ObjectEventDispatcher
/// found in the parent.
/// </summary>
[RequireComponent(typeof(SphereCollider))]
public class SquishyDeathMonitor : MonoBehaviour
{
    public DevBool IsScreenPrintingEnabled;
    public DevBool IsDebugLoggingEnabled;
    public DevBool IsDrawingEnabled;

    bool mIsDueToRunPostPhysicsChecks;

    SphereCollider mSphereCollider;
    ObjectEventDispatcher mObjectEventDispatcher;

    const int CandidateItemsInitialCapacity = 20;

    struct CandidateItem
    {
        /// <summary>
        /// The value of mPhysicsUpdateCount when the collider entered. PostPhysicsUpdate compares
        /// it with the current count.
        /// </summary>
        public int PhysicsUpdateCount;
        public Collider Collider;
    }

    int mPhysicsUpdateCount;

    List<CandidateItem> mCandidateItems = new List<CandidateItem>(CandidateItemsInitialCapacity);

    // could handle outside of event params, but why!
    // Could also have a copy of the sent event hold a record of which game object has caused a death, etc
    SquishyDeathSquishedEvent mSquishyDeathSquishedEvent = new SquishyDeathSquishedEvent();

    public void UpdateCenter(Vector3 center)
    {
        mSphereCollider.center = center;
    }

    void Awake() 
    {
        mObjectEventDispatcher = this.GetComponentInParentWithAssert<ObjectEventDispatcher>();
        mSphereCollider = this.GetComponentWithAssert<SphereCollider>();
    }

    private bool IsColliderACandidate(Collider collider)
    {
        if (collider.isTrigger || collider.CompareTag(Tags.TagColliderDontSquish))
        {
            return false;
        }

        return true;
    }

    void AddCandidate(Collider collider, int physicsUpdateCount)
    {
        CandidateItem candidateItem;
        if (IsDebugLoggingEnabled)
        {
        }
        candidateItem.PhysicsUpdateCount = physicsUpdateCount;
        candidateItem.Collider = collider;
        mCandidateItems.Add(candidateItem);
    }

    void RemoveCandidate(Collider collider)
    {
        // Removes every entry for this collider, since AddCandidate does not guard against the
        // same collider being added twice.
        for (var candidateIndex = mCandidateItems.Count - 1; candidateIndex >= 0; --candidateIndex)
        {
            var item = mCandidateItems[candidateIndex];
            if (item.Collider == collider)
            {
                if (IsDebugLoggingEnabled)
                {
                }
                mCandidateItems.Remove(item);
            }
        }
    }

    // Apparently physics collision checks are done in the Update() loop, and get committed back to monobehaviours at FixedUpdate()
    //   .. It is safe to do the PostPhysicsUpdate() outside the fixed update loop - ie. don't want to check the bools in both Update() and FixedUpdate() because then
    //   .. the post physics call is in it's own frame rather than attempting a kind of interpolate after the physics update loop (update loop)
    void FixedUpdate()
    {
        if (mIsDueToRunPostPhysicsChecks)
        {
            PostPhysicsUpdate();
        }
        // Set after the check, so the next Update or FixedUpdate after this physics step runs the
        // check. PostPhysicsUpdate clears the flag, so the check runs once.
        mIsDueToRunPostPhysicsChecks = true;
    }

    void Update()
    {
        if (mIsDueToRunPostPhysicsChecks)
        {
            PostPhysicsUpdate();
        }
    }

    // If enter and exit happen on the same frame we could get a false positive, so have to wait for a post physics callback
    void PostPhysicsUpdate()
    {
        // Cleared first so that Update and FixedUpdate cannot both run the check for the same
        // step.
        mIsDueToRunPostPhysicsChecks = false;

        // Because this is a loop and we are removing items (in the event the candidate is invalid) we need to iterate backwards
        for (var candidateIndex = mCandidateItems.Count - 1; candidateIndex >= 0; --candidateIndex)
        {
            CandidateItem candidateItem = mCandidateItems[candidateIndex];

            // A destroyed, disabled or inactive collider may never send OnTriggerExit, so it is
            // dropped here without dispatching.
            if (!candidateItem.Collider || !candidateItem.Collider.enabled || !candidateItem.Collider.gameObject.activeInHierarchy)
            {
                if (IsDebugLoggingEnabled)
                {
                }

                mCandidateItems.RemoveAt(candidateIndex);
                continue;
            }

            // OnTriggerEnter is called prior to physics update, so only true if it is still there after physics thinks about it
            if (candidateItem.PhysicsUpdateCount != mPhysicsUpdateCount)
            {
                // The same event instance is reused, and it is sent once per surviving candidate
                // in a pass.
                mObjectEventDispatcher.Dispatch<SquishyDeathSquishedEvent>(mSquishyDeathSquishedEvent);

                if (IsDebugLoggingEnabled)
                {
                }

                mCandidateItems.RemoveAt(candidateIndex);
            }
        }

        // Incremented after the loop, so colliders entering before the next check carry the new
        // value and survive one more pass.
        mPhysicsUpdateCount++;
    }

    void OnTriggerEnter(Collider otherCollider)
    {
        if (IsColliderACandidate(otherCollider))
        {
            AddCandidate(otherCollider, mPhysicsUpdateCount);
        }
    }

    void OnTriggerExit(Collider otherCollider)
    {
        RemoveCandidate(otherCollider);
    }
}
