/*
 * Singleton that resolves level entrances and their warp data for the current scene. The
 * LevelEntranceList and LevelEntranceWarpDataList arrays are hidden from the inspector and are
 * filled elsewhere. On the first StartLevelEvent it builds a lookup from WorldData to warp data
 * and then stops listening. GetLevelEntranceWarpData reads that lookup, so it must only be called
 * after that event; before it, the table is null. GetBossLevelEntrance works without the event
 * because it scans the entrance array directly.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelEntranceTracker : DestroyableMonoBehaviourSingleton<LevelEntranceTracker>
{
    private Dictionary<WorldData, LevelEntranceWarpData> mWorldDataToWarpDataTable = null;

    [HideInInspector]
    public LevelEntrance[] LevelEntranceList = new LevelEntrance[] { };
    [HideInInspector]
    public LevelEntranceWarpData[] LevelEntranceWarpDataList = new LevelEntranceWarpData[] { };

    protected override void Awake()
    {
        base.Awake();

        EventDispatcher<StartLevelEvent>.Subscribe(OnStartLevelEvent);
    }

    protected override void OnDestroy()
    {
        EventDispatcher<StartLevelEvent>.Unsubscribe(OnStartLevelEvent);

        base.OnDestroy();
    }

    void OnStartLevelEvent(StartLevelEvent ev)
    {
        // Unsubscribes first, so the table is built once even if the event fires again.
        EventDispatcher<StartLevelEvent>.Unsubscribe(OnStartLevelEvent);

        // If two warp data entries share a WorldData, the later one in the array overwrites the
        // earlier one.
        mWorldDataToWarpDataTable = new Dictionary<WorldData, LevelEntranceWarpData>(LevelEntranceWarpDataList.Length);
        for (int i = 0; i < LevelEntranceWarpDataList.Length; ++i)
        {
            LevelEntranceWarpData wpdata = LevelEntranceWarpDataList[i];

            mWorldDataToWarpDataTable[wpdata.WorldID.worldData] = wpdata;
        }
    }

    public LevelEntranceWarpData GetLevelEntranceWarpData(WorldID worldID)
    {
        LevelEntranceWarpData result = null;

        // TryGetValue leaves result null when the world has no entry, so callers get null rather
        // than an exception.
        mWorldDataToWarpDataTable.TryGetValue(worldID.worldData, out result);

        return result;
    }

    public LevelEntrance GetBossLevelEntrance()
    {
        for (int i = 0; i < LevelEntranceList.Length; ++i)
        {
            LevelEntrance le = LevelEntranceList[i];

            // Returns the first entrance whose world is a FinalBoss challenge in array order, or
            // null when there is none.
            if (le.WorldID.worldData.challengeType == WorldData.ChallengeType.FinalBoss)
            {
                return le;
            }
        }

        return null;
    }
}
