/*
 * Spawns up to MaxToSpawn pooled objects, one each time a timer of SpawnDelaySeconds runs out. The
 * component stays enabled only while it has spawning to do. FixedUpdate waits on the timer,
 * spawns, loops the timer, and switches the component off once the cap is reached or the spawner
 * is paused. Unpausing, or a spawned object returning to the pool, switches it back on. Every
 * timer reset or loop dispatches a reset event on the object's dispatcher, which spawn effects use
 * for anticipation.
 */
using UnityEngine;

public class TimedObjectSpawner : ObjectSpawner, IResettable {
    public int MaxToSpawn = 1;
    public float SpawnDelaySeconds;
    public bool StartPaused;
    public bool FirstSpawnImmediate;

    private Timer mSpawnTimer;
    private bool mIsPaused;

    public bool IsPaused {
        get {
            return mIsPaused;
        }

        set {
            mIsPaused = value;
            if (!mIsPaused && mSpawnedObjects.Count < MaxToSpawn) {
                // Needed to play spawn anticipation FX and start the spawning
                enabled = true;
            }
        }
    }

    protected override void Awake() {
        base.Awake();
        mSpawnedObjects.Capacity = MaxToSpawn;
        mSpawnTimer = new Timer{ TimeLimit = SpawnDelaySeconds };
    }

    private void Start() {
        DoReset();
    }

    public void DoReset() {
        mSpawnTimer.ResetAndStartTimer();
        enabled = true;
        IsPaused = StartPaused;

        // Stopping the timer makes FixedUpdate skip the wait, so the first object spawns on the
        // next physics step.
        if (FirstSpawnImmediate) {
            mSpawnTimer.StopTimer();
        }
    }

    public void ResetTimer() {
        mSpawnTimer.ResetAndStartTimer();

        if (mObjEventDispatcher) {
            mObjEventDispatcher.Dispatch<TimedObjectSpawnerTimerResetEvent>(TimedObjectSpawnerTimerResetEvent.Default);
        }
    }

    public void LoopTimer() {
        mSpawnTimer.LoopTimer();

        if (mObjEventDispatcher) {
            mObjEventDispatcher.Dispatch<TimedObjectSpawnerTimerResetEvent>(TimedObjectSpawnerTimerResetEvent.Default);
        }
    }

    private void FixedUpdate() {
        // The step returns early only while the timer is running and Update gives false; a stopped
        // timer falls straight through to spawning.
        if (mSpawnTimer.IsRunning() && !mSpawnTimer.Update()) {
            return;
        }

        if (CanSpawn() && !IsPaused) {
            SpawnObject();
            LoopTimer();
        } else {
            // Stays idle until IsPaused is cleared or a spawned object returns to the pool.
            enabled = false;
        }
    }

    public override PoolableGameObject SpawnObject() {
        if (!CanSpawn()) {
            return null;
        }

        return base.SpawnObject();
    }

    private bool HasSpawnedMaxNumberOfObjects() {
        return mSpawnedObjects.Count >= MaxToSpawn;
    }

    /// <summary>
    /// Defines whether an object is able to be spawned at a given time.
    /// This should be used over HasSpawnedMaxNumberOfObjects when creating specialised rules for spawners
    /// </summary>
    /// <returns>True if an object is able to be spawned, false otherwise.</returns>
    public virtual bool CanSpawn() {
        return !HasSpawnedMaxNumberOfObjects();
    }

    protected override void OnReturnedToPool(PoolableGameObject poolableGameObject) {
        base.OnReturnedToPool(poolableGameObject);
        // Only restarts a spawner that has gone idle; a spawner that is still running keeps its
        // current timer.
        if (gameObject.activeInHierarchy && !enabled && !IsPaused) {
            ResetTimer();
            enabled = true;
        }
    }
}
