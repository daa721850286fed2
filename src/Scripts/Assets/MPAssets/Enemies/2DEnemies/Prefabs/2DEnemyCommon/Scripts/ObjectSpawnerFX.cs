/*
 * Plays optional one-shot visual effects on this object and on the spawned object whenever the
 * parent ObjectEventDispatcher dispatches an ObjectSpawnedEvent.
 */
using UnityEngine;

[RequireComponent(typeof(ObjectSpawner))]
public class ObjectSpawnerFX : MonoBehaviour 
{
    public string SpawnEffectIdentifier;
    public string SpawnedObjectEffectIdentifier;

    protected ObjectSpawner mSpawner;
    protected VisualEffects mVisualEffects;
    protected ObjectEventDispatcher mObjEventDispatcher;

    EventDispatcher<ObjectSpawnedEvent>.EventCallback mOnObjectSpawnedEvent;

    protected virtual void Awake()
    {
        mSpawner = this.GetComponentWithAssert<ObjectSpawner>();
        mVisualEffects = this.GetComponentWithAssert<VisualEffects>();
        mObjEventDispatcher = this.GetComponentInParentWithAssert<ObjectEventDispatcher>();

        // Kept in a field so that OnDestroy unsubscribes the same delegate that was subscribed
        // here.
        mOnObjectSpawnedEvent = OnObjectSpawnedEvent;
        mObjEventDispatcher.Subscribe(mOnObjectSpawnedEvent);
    }

    void OnDestroy()
    {
        mObjEventDispatcher.Unsubscribe(mOnObjectSpawnedEvent);
    }

    void OnObjectSpawnedEvent(ObjectSpawnedEvent ev)
    {
        // A null or empty identifier skips that effect.
        if (!string.IsNullOrEmpty(SpawnEffectIdentifier))
        {
            mVisualEffects.PlayOneShotEffect(SpawnEffectIdentifier);
        }

        if (!string.IsNullOrEmpty(SpawnedObjectEffectIdentifier))
        {
            // The spawned object must have a VisualEffects in its children, which the assert
            // helper checks.
            VisualEffects effects = ev.SpawnedObject.GetComponentInChildrenWithAssert<VisualEffects>(false);
            effects.PlayOneShotEffect(SpawnedObjectEffectIdentifier);
        }
    }
}
