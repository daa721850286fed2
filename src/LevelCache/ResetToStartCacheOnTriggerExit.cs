/*
 * Restores its object's start state whenever its own dispatcher reports a trigger-area exit.
 */
using UnityEngine;

public class ResetToStartCacheOnTriggerExit : MonoBehaviour
{
    private ObjectEventDispatcher mObjectEventDispatcher;
    private ObjectStateCache mObjectCache;

    private void Awake()
    {
        mObjectCache = this.GetComponentWithAssert<ObjectStateCache>();
        mObjectEventDispatcher = this.GetComponentWithAssert<ObjectEventDispatcher>();
        // Subscribed on this object's dispatcher, so only exits reported for this object reset it;
        // OnDestroy removes the handler.
        mObjectEventDispatcher.Subscribe<TriggerAreaExitEvent>( OnTriggerAreaExit );
    }

    private void OnDestroy()
    {
        mObjectEventDispatcher.Unsubscribe<TriggerAreaExitEvent>( OnTriggerAreaExit );
    }

    private void OnTriggerAreaExit( TriggerAreaExitEvent exitEvent )
    {
        mObjectCache.ResetToStartState();
    }
}
