#if UNITY_EDITOR
    using UnityEditor;
#endif

using System;
using System.Collections.Generic;
using ParadoxNotion.Design;
using UnityEngine;

public interface IObjectSpawner
{
    GameObject GetPrefab();
    void GetInstances(List<GameObject> results);
}

public class TimedObjectSpawnerTimerResetEvent : EventParams
{
    public static TimedObjectSpawnerTimerResetEvent Default = new TimedObjectSpawnerTimerResetEvent();
}

public class ObjectSpawnedEvent : EventParams
{
    public GameObject SpawnedObject;
}

[Name("Check Object Spawned")]
[Category("Scriptos/Events/Check")]
public class CheckObjectSpawnedEvent : CheckEventDispatcherEvent<ObjectSpawnedEvent> { }

[Name("Wait for Object Spawned")]
[Category("Scriptos/Events/Wait")]
public class WaitForObjectSpawnedEvent : WaitForEventDispatcherEvent<ObjectSpawnedEvent> { }

public class ObjectSpawner : MonoBehaviour, IObjectSpawner
{
    public GameObject ObjectPrefab;
    public Transform SpawnedParent;

    public Action<PoolableGameObject> OnObjectSpawned;

    private Action<PoolableGameObject> mOnReturnedToPoolCallback;

    protected ObjectEventDispatcher mObjEventDispatcher;

    private CustomizableComponentParameters[] mCustomizableComponentParameters;

    protected virtual void Awake()
    {
        mOnReturnedToPoolCallback = OnReturnedToPool;
        mObjEventDispatcher = GetComponentInParent<ObjectEventDispatcher>();
        mCustomizableComponentParameters = GetComponents<CustomizableComponentParameters>();
    }

    public GameObject GetPrefab()
    {
        return ObjectPrefab;
    }

    public void GetInstances(List<GameObject> results)
    {
        results.Clear();
        for (int i = 0; i < mSpawnedObjects.Count; ++i)
        {
            results.Add(mSpawnedObjects[i].gameObject);
        }
    }

    protected List<PoolableGameObject> mSpawnedObjects = new List<PoolableGameObject>();
    private ObjectSpawnedEvent mSpawnedEvent = new ObjectSpawnedEvent();

    public virtual PoolableGameObject SpawnObject()
    {
        PoolableGameObject spawnedObject = null;

        if (SpawnedParent)
        {
            spawnedObject = DestroyableMonoBehaviourSingleton<GameObjectPooler>.instance.GetPooledGameObject(
                ObjectPrefab,
                SpawnedParent);
        }
        else
        {
            spawnedObject = DestroyableMonoBehaviourSingleton<GameObjectPooler>.instance.GetPooledGameObject(
                ObjectPrefab,
                transform.position,
                transform.rotation);
        }

        CustomizableComponentParametersHelper.ApplyParametersToGameObject(
            spawnedObject.gameObject,
            mCustomizableComponentParameters);

        spawnedObject.OnReturnedToPool += mOnReturnedToPoolCallback;
        mSpawnedObjects.Add(spawnedObject);

        if (OnObjectSpawned != null)
        {
            OnObjectSpawned(spawnedObject);
        }

        if (mObjEventDispatcher)
        {
            mSpawnedEvent.SpawnedObject = spawnedObject.gameObject;
            mObjEventDispatcher.Dispatch(mSpawnedEvent);
        }

        return spawnedObject;
    }

    protected virtual void OnReturnedToPool(PoolableGameObject poolableGameObject)
    {
        poolableGameObject.OnReturnedToPool -= mOnReturnedToPoolCallback;
        mSpawnedObjects.Remove(poolableGameObject);
    }

    protected virtual void OnDestroy()
    {
        for (int i = 0; i < mSpawnedObjects.Count; ++i)
        {
            mSpawnedObjects[i].OnReturnedToPool -= mOnReturnedToPoolCallback;
        }
    }
}
