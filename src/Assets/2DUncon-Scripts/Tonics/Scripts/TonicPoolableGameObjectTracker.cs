/*
 * Registers MaxInstances copies of Prefab with the GameObjectPooler in Awake and hands them out
 * through GetInstance. Once the cap is reached it recycles the oldest instance. Each instance is
 * tracked until its OnReturnedToPool event fires. On destroy it returns all instances and
 * unregisters them.
 */
using System.Collections.Generic;
using UnityEngine;

public class TonicPoolableGameObjectTracker : MonoBehaviour
{
    public PoolableGameObject Prefab;
    public int MaxInstances;

    private List<PoolableGameObject> mSpawnedInstances = new List<PoolableGameObject>();

    private void Awake()
    {
        DestroyableMonoBehaviourSingleton<GameObjectPooler>.instance.AddPoolableGameObjects(Prefab.gameObject, MaxInstances);
    }

    private void OnDestroy()
    {
        // Backwards, because each ReturnToPool raises OnReturnedToPool, which removes that entry
        // from the list.
        for(int i = mSpawnedInstances.Count - 1; i >= 0; i--)
        {
            PoolableGameObject poolableGameObject = mSpawnedInstances[i];
            poolableGameObject.ReturnToPool();
        }

        // The pooler may already be gone during teardown.
        if(DestroyableMonoBehaviourSingleton<GameObjectPooler>.exists)
        {
            DestroyableMonoBehaviourSingleton<GameObjectPooler>.instance.RemovePoolableGameObjects(Prefab.gameObject, MaxInstances);
        }
    }

    public PoolableGameObject GetInstance(bool activate)
    {
        // At the cap the oldest instance is returned, and its callback removes it from the list
        // before the new one is added.
        if(mSpawnedInstances.Count >= MaxInstances)
        {
            mSpawnedInstances[0].ReturnToPool();
        }

        PoolableGameObject poolableGameObject = DestroyableMonoBehaviourSingleton<GameObjectPooler>.instance.GetPooledGameObject(
            Prefab.gameObject, Vector3.zero, Quaternion.identity, null, null, true, activate);

        // Subscribed on each handout and unsubscribed in the callback, so a reused instance never
        // carries two handlers.
        poolableGameObject.OnReturnedToPool += OnReturnedToPool;

        mSpawnedInstances.Add(poolableGameObject);

        return poolableGameObject;
    }

    private void OnReturnedToPool(PoolableGameObject poolableGameObject)
    {
        mSpawnedInstances.Remove(poolableGameObject);
        poolableGameObject.OnReturnedToPool -= OnReturnedToPool;
    }
}
