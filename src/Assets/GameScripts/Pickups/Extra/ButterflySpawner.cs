/*
 * A pooled spawner that runs once on each unpaused enable and always returns itself to the pool.
 * TrySpawnButterflies first rolls against a curve driven by a counter shared by all spawners: a
 * failed roll raises the counter, and a success resets it to 1. On success, each entry rolls its
 * own chance to spawn at a random navmesh point near the spawner. SpawnButterfliesFromValue
 * instead spends a value budget and reports how much it used. Each entry's Value is read in Awake
 * from its prefab's ButterflyPickup.
 */
using System;
using UnityEngine;
using UnityEngine.AI;
using NodeCanvas.Framework;

[RequireComponent(typeof(PoolableGameObject))]
public class ButterflySpawner : MonoBehaviour
{
    [Serializable]
    public class Butterfly
    {
        public GameObject ButterflyPrefab;
        [Range(0f, 1f)] public float SpawnChance;
        /// <summary>
        /// Awake overwrites this with the prefab's PickupData.Value.
        /// </summary>
        public int Value;
    }

    [Tooltip("Prefabs of all the butterflies that can be spawned")] public Butterfly[] Butterflies = new Butterfly[0];
    public float SpawnRadius = 4;
    public float BaseSpawnDistance = 2;
    public bool NonMoving;
    public bool SpawnOnEnable = true;

    [Header("Spawn Chance")]
    [Tooltip("The chance to spawn butterflies, should increase after each failed attempt [Values between 0.0 - 1.0 only!]")]
    public AnimationCurve SpawnChanceOverTime = new AnimationCurve();

    [Tooltip("The number of attempts required to reach the maximum possible spawn chance on the animation curve")]
    public int SpawnChanceMaxAttemtps = 10;
    /// <summary>
    /// The counter is static, so failed attempts accumulate across every spawner instance.
    /// </summary>
    private static int mSpawnChanceCounter = 1;

    UnityEngine.AI.NavMeshHit mHit = new UnityEngine.AI.NavMeshHit();
    UnityEngine.AI.NavMeshHit mSpawnPosHit;
    Vector3 mSpawnPos = Vector3.zero;
    PoolableGameObject mPoolableGameObject;
    int mSmallestButterflyValue;

    void Awake()
    {
        mPoolableGameObject = GetComponent<PoolableGameObject>();
        // The clamp keeps SpawnRadius at least BaseSpawnDistance.
        SpawnRadius = Mathf.Max(SpawnRadius, BaseSpawnDistance);

        // With no entries this stays int.MaxValue, so SpawnButterfliesFromValue spawns nothing and
        // returns 0.
        mSmallestButterflyValue = int.MaxValue;
        for (int i = 0; i < Butterflies.Length; i++)
        {
            // Every entry here needs a prefab with a ButterflyPickup in its children.
            Butterflies[i].Value = Butterflies[i].ButterflyPrefab.GetComponentInChildren<ButterflyPickup>().PickupData.Value;
            mSmallestButterflyValue = Mathf.Min(mSmallestButterflyValue, Butterflies[i].Value);
        }
    }

    void OnEnable()
    {
        if (Singleton<PauseController>.instance.IsPaused)
        {
            mPoolableGameObject.ReturnToPool();
            return;
        }

        if (SpawnOnEnable)
        {
            TrySpawnButterflies();
        }
        else
        {
            mPoolableGameObject.ReturnToPool();
        }
    }

    void TrySpawnButterflies()
    {
        // Example: counter 1 with max 10 samples the curve at 0.1. If the curve gives 0.2 and the
        // roll is 0.5, the attempt fails and the counter becomes 2. The counter is capped at the
        // max, so the curve is sampled at 1.0 at most.
        if (SpawnChanceOverTime.Evaluate((float)mSpawnChanceCounter / SpawnChanceMaxAttemtps) < UnityEngine.Random.Range(0f, 1f))
        {
            mSpawnChanceCounter = Mathf.Min(mSpawnChanceCounter + 1, SpawnChanceMaxAttemtps);
            mPoolableGameObject.ReturnToPool();
            return;
        }

        // reset the chance counter on a successful spawn
        mSpawnChanceCounter = 1;
        
        // The base position is computed once per attempt and shared by every butterfly spawned in
        // it.
        CalculateBaseSpawnPosition();
        
        for (int i = 0; i < Butterflies.Length; i++)
        {
            if (Butterflies[i] != null && Butterflies[i].ButterflyPrefab != null)
            {
                // Each entry rolls independently, so one attempt can spawn several butterflies or
                // none.
                if (Butterflies[i].SpawnChance < UnityEngine.Random.Range(0f, 1f))
                {
                    continue;
                }

                SpawnButterfly(Butterflies[i].ButterflyPrefab, mSpawnPosHit.position);
            }
        }

        mPoolableGameObject.ReturnToPool();
    }

    public int SpawnButterfliesFromValue(int butterfliesToSpawn)
    {
        int remainingButterflies = butterfliesToSpawn;

        CalculateBaseSpawnPosition();

        // Passes repeat while the budget covers the cheapest butterfly. For example, values 1 and
        // 5 with a budget of 7: the first pass may spend 5 and then 1, leaving 1, and the next
        // pass may spend that 1, leaving 0. The method then returns 7.
        while (remainingButterflies >= mSmallestButterflyValue)
        {
            bool canSpawn = false;
            for (int i = 0; i < Butterflies.Length; i++)
            {
                if (Butterflies[i] != null && Butterflies[i].ButterflyPrefab != null)
                {
                    if (Butterflies[i].Value > remainingButterflies)
                    {
                        continue;
                    }

                    // canSpawn records whether any affordable entry could ever succeed. Without
                    // it, a budget that only unusable entries fit would loop forever.
                    canSpawn |= Butterflies[i].SpawnChance > 0f && Butterflies[i].Value > 0;

                    if (Butterflies[i].SpawnChance < UnityEngine.Random.Range(0f, 1f))
                    {
                        continue;
                    }

                    SpawnButterfly(Butterflies[i].ButterflyPrefab, mSpawnPosHit.position);
                    remainingButterflies -= Butterflies[i].Value;
                }
            }

            if (!canSpawn)
            {
                break;
            }
        }

        mPoolableGameObject.ReturnToPool();

        // The return value is the amount spent: the requested budget minus what is left.
        return butterfliesToSpawn - remainingButterflies;
    }

    void CalculateBaseSpawnPosition()
    {
        // The spawner's x and z are kept and only the height comes from the navmesh point within
        // 100 units. Without a hit, the spawner's own position is used.
        if (UnityEngine.AI.NavMesh.SamplePosition(transform.position, out mSpawnPosHit, 100.0f, UnityEngine.AI.NavMesh.AllAreas))
        {
            mSpawnPos.Set(transform.position.x, mSpawnPosHit.position.y, transform.position.z);
            mSpawnPosHit.position = mSpawnPos;
        }
        else
        {
            mSpawnPosHit.position = transform.position;
        }
    }

    void SpawnButterfly(GameObject butterflyPrefab, Vector3 baseSpawnPosition)
    {
        Vector2 circlePos = UnityEngine.Random.insideUnitCircle;
        // This sums to circlePos * SpawnRadius, a point up to SpawnRadius away. The next line
        // moves the circle's y onto the z axis.
        Vector3 spawnPos = (Vector3)(circlePos * (SpawnRadius - BaseSpawnDistance) + circlePos * BaseSpawnDistance);
        spawnPos.Set(spawnPos.x, 0, spawnPos.y);

        // A butterfly is created only if a navmesh point is found near the offset position.
        if (UnityEngine.AI.NavMesh.SamplePosition(transform.position + spawnPos, out mHit, 100.0f, UnityEngine.AI.NavMesh.AllAreas))
        {
            // The butterfly spawns at the spawner. The sampled point is handed over as the
            // stunPosition blackboard value.
            var pooledButterfly = DestroyableMonoBehaviourSingleton<GameObjectPooler>.instance.GetPooledGameObject(butterflyPrefab, transform.position, Quaternion.identity);

            // The values are written while the object is inactive, so they are in place before its
            // enable callbacks run on the SetActive(true) below.
            pooledButterfly.gameObject.SetActive(false);

            var blackboard = pooledButterfly.GetComponentInChildren<Blackboard>();
            blackboard.SetValue("stunPosition", mHit.position);
            blackboard.SetValue("spawnPosition", baseSpawnPosition);
            blackboard.SetValue("nonMoving", NonMoving);

            pooledButterfly.gameObject.SetActive(true);
        }
    }
}
