/*
 * Returns objects from the sibling ObjectSpawner to their pool once they are farther than
 * DistanceToPlayer from the tracked player. OnObjectSpawned records each spawned object and
 * subscribes to its return-to-pool event; OnObjectReturnedToPool drops it from the list, so
 * objects returned for any reason stop being tracked. Update, and with it the distance check, runs
 * only while the list is non-empty.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(PlayerTargetTracker))]
public class SpawnerObjectDestroyer : MonoBehaviour
{
    public float DistanceToPlayer = 30f;

    private float mSqrDistance;

    private List<PoolableGameObject> mSpawnedObjs = new List<PoolableGameObject>();

    private ObjectSpawner mObjSpawner;
    private System.Action<PoolableGameObject> mOnReturnedToPool;
    private PlayerTargetTracker mPlayerTracker;

    void Awake()
    {
        // Comparing squared distances avoids a square root per object; with the default 30 the
        // threshold is 900.
        mSqrDistance = DistanceToPlayer * DistanceToPlayer;
        mOnReturnedToPool = OnObjectReturnedToPool;

        mPlayerTracker = this.GetComponentWithAssert<PlayerTargetTracker>();
        mObjSpawner = this.GetComponentWithAssert<ObjectSpawner>();
        mObjSpawner.OnObjectSpawned += OnObjectSpawned;

        this.enabled = false;
    }

    void OnDestroy()
    {
        for (int i = 0; i < mSpawnedObjs.Count; i++)
        {
            // Detaches from every still-tracked object so none calls back into this destroyed
            // component.
            mSpawnedObjs[i].OnReturnedToPool -= mOnReturnedToPool;
        }

        mObjSpawner.OnObjectSpawned -= OnObjectSpawned;

        CancelInvoke();
    }

    void Update()
    {
        CheckDestruction();
    }

    private void CheckDestruction()
    {
        for (int i = 0; i < mSpawnedObjs.Count; i++)
        {
            if (Vector3Extensions.SquareDistance(mSpawnedObjs[i].transform.position, mPlayerTracker.GetAsTransform().position) > mSqrDistance)
                mSpawnedObjs[i].ReturnToPool();
        }
    }

    private void OnObjectSpawned(PoolableGameObject poolableObj)
    {
        mSpawnedObjs.Add(poolableObj);
        poolableObj.OnReturnedToPool += mOnReturnedToPool;

        this.enabled = true;
    }

    private void OnObjectReturnedToPool(PoolableGameObject poolableObj)
    {
        poolableObj.OnReturnedToPool -= mOnReturnedToPool;
        mSpawnedObjs.Remove(poolableObj);

        if (mSpawnedObjs.Count == 0)
            this.enabled = false;
    }
}
