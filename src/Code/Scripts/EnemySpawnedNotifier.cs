/*
 * Relays spawns from the ObjectEventDispatcher on this object or a parent into the global
 * EnemySpawnedEvent. The relay happens only when the spawned object has an EnemyController on
 * itself or a child.
 */
using UnityEngine;

[RequireComponent(typeof(ObjectSpawner))]
public class EnemySpawnedNotifier : MonoBehaviour
{
    private ObjectEventDispatcher mObjEventDispatcher;

    private EventDispatcher<ObjectSpawnedEvent>.EventCallback mOnObjectSpawnedEvent;

    /// <summary>
    /// A single event instance is reused for every dispatch, and its Enemy field is overwritten
    /// each time. A listener that keeps the object will see later enemies.
    /// </summary>
    private EnemySpawnedEvent mEnemySpawnedEvent = new EnemySpawnedEvent();

    private void Awake()
    {
        mObjEventDispatcher = this.GetComponentInParentWithAssert<ObjectEventDispatcher>();
        mOnObjectSpawnedEvent = OnObjectSpawnedEvent;
    }

    private void OnEnable()
    {
        // Enabling or disabling while paused leaves the subscription unchanged. OnDisable uses the
        // same guard so the subscribe and unsubscribe calls stay paired.
        if (!Singleton<PauseController>.instance.IsPaused)
        {
            mObjEventDispatcher.Subscribe(mOnObjectSpawnedEvent);
        }
    }

    private void OnDisable()
    {
        if (!Singleton<PauseController>.instance.IsPaused)
        {
            mObjEventDispatcher.Unsubscribe(mOnObjectSpawnedEvent);
        }
    }

    private void OnObjectSpawnedEvent(ObjectSpawnedEvent ev)
    {
        EnemyController componentInChildren = ev.SpawnedObject.GetComponentInChildren<EnemyController>();
        if ((bool)componentInChildren)
        {
            mEnemySpawnedEvent.Enemy = componentInChildren;
            EventDispatcher<EnemySpawnedEvent>.Dispatch(mEnemySpawnedEvent);
        }
    }
}
