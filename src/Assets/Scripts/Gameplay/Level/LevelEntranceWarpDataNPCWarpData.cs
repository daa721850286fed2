/*
 * Warp data bound to the LevelEntrance on the same GameObject. The entrance is fetched lazily, so
 * WorldID and LevelState also work if they are read before this component's Awake has run.
 */
using UnityEngine;

public class LevelEntranceWarpData : OverworldWarpData
{
    private LevelEntrance mLevelEntrance = null;

    public WorldID WorldID
    {
        get
        {
            UpdateLevelEntrance();

            return mLevelEntrance.WorldID;
        }
    }

    public LevelState LevelState
    {
        get
        {
            UpdateLevelEntrance();

            return mLevelEntrance.State;
        }
    }

    void Awake()
    {
        UpdateLevelEntrance();
    }

    void UpdateLevelEntrance()
    {
        // Unity's bool conversion also treats a destroyed component as missing, so the lookup runs
        // again in that case.
        if (!mLevelEntrance)
        {
            mLevelEntrance = gameObject.GetComponentWithAssert<LevelEntrance>();
        }
    }
}
