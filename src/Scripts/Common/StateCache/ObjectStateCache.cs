/*
 * Keeps the start-state snapshot for an object and its child cache components, and restores it on
 * request. Awake gathers the AdditionalStateCache components, creates a record for each and takes
 * the first snapshot. A reset applies every record, then asks the ObjectReset on the same object
 * to reset its resettable components.
 */
using UnityEngine;

[DisallowMultipleComponent]
[RequireComponent(typeof(ObjectReset))]
public abstract class ObjectStateCache : MonoBehaviour
{
    private ObjectReset mObjectReset;
    protected AdditionalStateCache[] mAdditionalStateCache;
    private ObjectDataCache mStartStateCache = new ObjectDataCache();

    protected virtual void Awake()
    {
        mObjectReset = this.GetComponentWithAssert<ObjectReset>();
        // Gathers the cache components from this object's children, passing ObjectStateCache as
        // the stop type.
        mAdditionalStateCache = this.GetComponentsInChildrenStopAtThisComponentType<AdditionalStateCache, ObjectStateCache>(true);

        mStartStateCache.Init(mAdditionalStateCache);
        // The start state is whatever the objects look like when this Awake runs.
        UpdateStartState();
    }

    /// <summary>
    /// Records are applied before the reset is requested, so the resettable components see the
    /// restored state.
    /// </summary>
    protected void ResetToState(ObjectDataCache objectDataCache)
    {
        // Apply the record
        objectDataCache.Apply();


        // Request a reset using the ResettableObjectComponent framework
        mObjectReset.ResetGameObject();
    }

    public void ResetToStartState()
    {
        ResetToState(mStartStateCache);
    }

    public virtual void UpdateStartState()
    {
        mStartStateCache.Update();
    }

    /// <summary>
    /// Refreshes one component's records and leaves the rest of the start state as it was.
    /// </summary>
    public virtual void UpdateStartStateForComponent(AdditionalStateCache component)
    {
        mStartStateCache.UpdateForComponent(component);
    }
}
