/*
 * Runs at each level start attempt. It fills AnalyticsEngine's level details from WorldInfo and
 * the save data, or uses overworld defaults when there is no 2D WorldInfo. It then restarts the
 * level clock and raises the LevelStart trigger.
 */
using UnityEngine;

public class AnalyticsHelper : MonoBehaviourSingleton<AnalyticsHelper>
{
    public DevBool IsLoggingEnabled;


    public void LevelStartAttempt()
    {
        if (IsLoggingEnabled)
        {
        }

        // Check if this is a regular 2D level or a stage
        if (DestroyableMonoBehaviourSingleton<WorldInfo>.exists &&
            DestroyableMonoBehaviourSingleton<WorldInfo>.instance.IsScene2D)
        {
            // Checking exists first sends scenes without a WorldInfo to the overworld branch
            // instead of touching a missing instance.
            WorldInfo worldInfo = DestroyableMonoBehaviourSingleton<WorldInfo>.instance;
            LevelState levelState = worldInfo.levelState;
            WorldID worldID = worldInfo.worldID;
            WorldData worldData = worldID.worldData;

            // The attempt count is read from the save for this world and level state.
            int numAttempts = MonoBehaviourSingleton<SavegameManager>.instance.GetLevelAttempts(worldID, levelState);

            // The scene value's string form becomes the level name.
            MonoBehaviourSingleton<AnalyticsEngine>.instance.SetLevelDetails(worldInfo.IsScene2D,
                                                                             worldData.scene.ToString(),
                                                                             levelState,
                                                                             numAttempts);
        }
        else
        {
            MonoBehaviourSingleton<AnalyticsEngine>.instance.SetLevelDetails(false);
        }

        // Details are set before the clock is reset and the trigger is raised, so the trigger sees
        // this attempt's data with a duration of zero.
        MonoBehaviourSingleton<AnalyticsEngine>.instance.ResetLevelStartTime();
        MonoBehaviourSingleton<AnalyticsEngine>.instance.Trigger(AnalyticsEngine.EventTrigger.LevelStart);
    }
}
