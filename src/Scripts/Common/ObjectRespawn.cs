/*
 * Brings a pooled object back after a delay, at the pose, scale and parent it had when it started.
 * Start records that pose once, and OnReturnedToPool starts a countdown that stops while the game
 * is paused. When the countdown ends, RespawnMe reactivates the object and restores the recorded
 * pose. The countdown runs on the shared CoroutineHelper rather than on this component, so it
 * keeps running while this GameObject is inactive.
 */
using System.Collections;
using UnityEngine;

[DisallowMultipleComponent]
[RequireComponent(typeof(PoolableGameObject))]
public class ObjectRespawn : MonoBehaviour, IPoolableResponder
{
    // Public.

    public float RespawnTime = 10.0f;

    // Private.

    private class SpawnInfo
    {
        /// <summary>
        /// Seconds to wait before respawning, copied from RespawnTime in Start, so changing
        /// RespawnTime afterwards has no effect.
        /// </summary>
        public float TimeDelay;

        public PoolableGameObject Object;
        public Vector3 TargetPosition;
        public Quaternion TargetRotation;
        public Vector3? TargetScale;
        public Transform TargetParent;
        /// <summary>
        /// Remaining countdown in seconds, reset to TimeDelay at the start of each respawn.
        /// </summary>
        public float Timer;
    }

    /// <summary>
    /// One record per component, reused for every respawn.
    /// </summary>
    private SpawnInfo mRespawnInfo = new SpawnInfo();



    // Private.

    private void Start()
    {
        // Captures the first-frame placement as the respawn target, so moving the object later
        // does not change where it comes back.
        mRespawnInfo.Object = GetComponent<PoolableGameObject>();
        mRespawnInfo.TargetPosition = transform.position;
        mRespawnInfo.TargetRotation = transform.rotation;
        mRespawnInfo.TargetScale = transform.localScale;
        mRespawnInfo.TargetParent = transform.parent;
        mRespawnInfo.TimeDelay = RespawnTime;
    }

    public void OnReturnedToPool()
    {
        // Clears the pooled flag right away, before the delay starts.
        mRespawnInfo.Object.IsCurrentlyPooled = false;
        MonoBehaviourSingleton<CoroutineHelper>.instance.StartCoroutine(RespawnPooledGameObjectAfterDelay(mRespawnInfo));
    }

    private IEnumerator RespawnPooledGameObjectAfterDelay(SpawnInfo spawnInfo)
    {
        // With a TimeDelay of 10 and a steady 60 fps, this loop takes about 600 unpaused frames
        // before RespawnMe runs.
        spawnInfo.Timer = spawnInfo.TimeDelay;
        while (spawnInfo.Timer > 0.0f)
        {
            // Paused frames still yield but do not lower the timer, so pauses stretch the wait.
            if (!(Singleton<PauseController>.instance.IsPaused))
            {
                spawnInfo.Timer -= Time.deltaTime;
            }
            yield return null;
        }
        
        RespawnMe(spawnInfo);
    }

    private void RespawnMe(SpawnInfo spawnInfo)
    {
        GameObject spawnedObjectGameObject = spawnInfo.Object.gameObject;
        // The object is activated before its transform is restored.
        spawnedObjectGameObject.SetActive(true);
        spawnedObjectGameObject.transform.position = spawnInfo.TargetPosition;
        spawnedObjectGameObject.transform.rotation = spawnInfo.TargetRotation;
        if (spawnInfo.TargetScale.HasValue)
        {
            spawnedObjectGameObject.transform.localScale = spawnInfo.TargetScale.Value;
        }
        // The parent is assigned last, through transform.parent, which keeps the world pose that
        // was just set.
        spawnedObjectGameObject.transform.parent = spawnInfo.TargetParent;
    }
}
