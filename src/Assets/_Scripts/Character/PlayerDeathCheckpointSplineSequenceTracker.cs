/*
 * Records where the player died along the checkpoint spline sequence, and at level start shows a
 * pooled marker at the furthest saved point. On a death event the player is projected onto the
 * active spline. That point, its curve time, the path index and the sequence's path count are
 * stored through the savegame singleton. On a start-level event the data is read back for the
 * current world and level state. Both handlers are subscribed in Awake and removed in OnDestroy.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(PlayerTargetTracker))]
public class PlayerDeathCheckpointSplineSequenceTracker : BezierCheckpointSplineSequenceTracker
{
    public GameObject FurthestPointMarkerPrefab;

    /// <summary>
    /// Found in Awake; the RequireComponent attribute makes sure a PlayerTargetTracker is on the
    /// same object.
    /// </summary>
    private PlayerTargetTracker mPlayerTracker;
    private Savegame.FurthestPointSaveData mFurthestPointSaveData;
    /// <summary>
    /// Holds the marker taken from the pool, if there is one. It is returned before a new one is
    /// requested, so each tracker shows at most one marker.
    /// </summary>
    private PoolableGameObject mFurthestPointPoolableGameObject;

    public DevBool DebugDrawPlayerPosition = false;
    public DevBool DebugDrawPlayerDeath = false;
    
    protected override void Awake()
    {
        base.Awake();

        mPlayerTracker = this.GetComponentWithAssert<PlayerTargetTracker>();
        EventDispatcher<PlayerKilledEvent>.Subscribe(OnPlayerKilledEvent);
        EventDispatcher<StartLevelEvent>.Subscribe(OnStartLevelEvent);
    }

    /// <summary>
    /// Mirrors the subscriptions made in Awake, so the handlers are not left registered after this
    /// component is destroyed.
    /// </summary>
    protected override void OnDestroy()
    {
        EventDispatcher<PlayerKilledEvent>.Unsubscribe(OnPlayerKilledEvent);
        EventDispatcher<StartLevelEvent>.Unsubscribe(OnStartLevelEvent);

        base.OnDestroy();
    }

    private void OnPlayerKilledEvent(PlayerKilledEvent ev)
    {
        // With no active spline tracker nothing is saved, so a death away from any tracked spline
        // leaves the stored data unchanged.
        if (mActiveSplineTracker)
        {
            int splinePathIndex = -1;
            GetSplinePathFromSplineTracker(out splinePathIndex);

            mActiveSplineTracker.UpdateClosestPointParams();
            // The stored position is the point on the spline closest to the player, not the
            // player's own position. It is paired with the curve time at that point.
            float closestTimeOnBezier = mActiveSplineTracker.ClosestTimeOnBezier(mPlayerTracker.GetAsTransform().position);
            Vector3 position = mActiveSplineTracker.GetPoint(closestTimeOnBezier);

            MonoBehaviourSingleton<SavegameManager>.instance.SetFurthestPointData(
                DestroyableMonoBehaviourSingleton<WorldInfo>.instance.worldID,
                DestroyableMonoBehaviourSingleton<WorldInfo>.instance.levelState,
                position, splinePathIndex, closestTimeOnBezier, 
                mCheckpointSequence.SplinePaths.Count
            );
        }
    }

    private void OnStartLevelEvent(StartLevelEvent ev)
    {
        LoadFurthestPoint();
    }

    private void LoadFurthestPoint()
    {
        // Returning any previous marker first keeps a restart from leaving two markers in the
        // scene.
        if (mFurthestPointPoolableGameObject)
        {
            mFurthestPointPoolableGameObject.ReturnToPool();
        }

        // Both singletons are checked for existence before any instance is accessed.
        if (MonoBehaviourSingleton<SavegameManager>.exists && 
            DestroyableMonoBehaviourSingleton<WorldInfo>.exists)
        {   
            if (DestroyableMonoBehaviourSingleton<WorldInfo>.instance.IsScene2D)

            if (MonoBehaviourSingleton<SavegameManager>.instance.GetLevelAttempts(
                    DestroyableMonoBehaviourSingleton<WorldInfo>.instance.worldID, 
                    DestroyableMonoBehaviourSingleton<WorldInfo>.instance.levelState
                ) > 1 &&
                MonoBehaviourSingleton<SavegameManager>.instance.GetLevelSuccessfulAttempts(
                    DestroyableMonoBehaviourSingleton<WorldInfo>.instance.worldID, 
                    DestroyableMonoBehaviourSingleton<WorldInfo>.instance.levelState
                ) == 0)
            {
                mFurthestPointSaveData = MonoBehaviourSingleton<SavegameManager>.instance.GetFurthestPointData(
                    DestroyableMonoBehaviourSingleton<WorldInfo>.instance.worldID,
                    DestroyableMonoBehaviourSingleton<WorldInfo>.instance.levelState
                );

                // A marker appears only when the save shows progress beyond the start: a sequence
                // index above zero, or index 0 with a time above zero. Index 0 with time 0 places
                // nothing.
                if (mFurthestPointSaveData.SequenceIndex > 0 || 
                    (mFurthestPointSaveData.SequenceIndex == 0 && mFurthestPointSaveData.TimeValue > 0f))
                {
                    mFurthestPointPoolableGameObject = 
                        DestroyableMonoBehaviourSingleton<GameObjectPooler>.instance.GetPooledGameObject(
                            FurthestPointMarkerPrefab,
                            mFurthestPointSaveData.FurthestPoint,
                            Quaternion.identity
                        );
                }
            }
        }
    }
}
