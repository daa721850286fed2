/*
 * Base for components that add a kind of saved state to the ObjectStateCache found above them in
 * the hierarchy. Each one creates its own record, and it can ask that cache to re-record only this
 * component's state.
 */
using UnityEngine;

public abstract class AdditionalStateCache : MonoBehaviour
{
    public abstract ObjectDataCacheRecord CreateRecord();

    // Private.

    private ObjectStateCache mObjectStateCache;

    private void Awake()
    {
        // Finds the owning cache in this object or its parents.
        mObjectStateCache = this.GetComponentInParentWithAssert<ObjectStateCache>();
    }

    public void UpdateStartState()
    {
        // Re-records only this component's record as the new start state, leaving other records
        // unchanged.
        mObjectStateCache.UpdateStartStateForComponent(this);
    }
}
