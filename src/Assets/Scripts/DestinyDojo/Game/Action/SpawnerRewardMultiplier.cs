/*
 * Gives each spawned object that has a RewardMultiplier a smaller multiplier than the one before,
 * counting down from 1 by MultiplierModifier and never below 0; DoReset starts the count again at
 * 1.
 */
using UnityEngine;

[RequireComponent(typeof(ObjectSpawner))]
public class SpawnerRewardMultiplier : MonoBehaviour, IResettable
{
    [Range(0f,1f)]
    public float MultiplierModifier = 0.25f;

    private float mCurrentMultiplierModifier;
    private ObjectEventDispatcher mDispatcher;

    void Awake()
    {
        mDispatcher = this.GetComponentInParentWithAssert<ObjectEventDispatcher>();
        mDispatcher.Subscribe<ObjectSpawnedEvent>(OnObjectSpawned);
    }

    private void OnDestroy()
    {
        mDispatcher.Unsubscribe<ObjectSpawnedEvent>(OnObjectSpawned);
    }

    private void Start()
    {
        DoReset();
    }

    public void DoReset()
    {
        mCurrentMultiplierModifier = 1.0f;
    }

    private void OnObjectSpawned(ObjectSpawnedEvent obj)
    {
        RewardMultiplier multiplier = obj.SpawnedObject.GetComponent<RewardMultiplier>();
        if (multiplier)
        {
            // With the default 0.25 the spawns get 1, 0.75, 0.5, 0.25, then 0 for every later
            // spawn.
            multiplier.Multiplier = Mathf.Max(mCurrentMultiplierModifier, 0);
            mCurrentMultiplierModifier -= MultiplierModifier;
        }
    }
}
