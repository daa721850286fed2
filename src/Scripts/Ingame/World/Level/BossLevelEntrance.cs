/*
 * Boss level entrance that picks where the player appears when coming back. After a completed
 * attempt it chooses between two configured spawn points by whether the win counts as a first
 * attempt; otherwise it uses the base lookup, falling back to the default player spawn. In 2D
 * scenes it also takes the world's level state and records a successful attempt on entry.
 */
using UnityEngine;

/// <summary>
/// Extension to LevelEntrance, spawning into a different spawn point once the boss level has been beaten.
/// </summary>
public class BossLevelEntrance : LevelEntrance
{
    #region Unity Methods
    void Start()
    {
        WorldInfo worldInfo = WorldInfo.instance;
        if (worldInfo.IsScene2D)
        {
            // Only 2D scenes copy the level state from WorldInfo.
            State = worldInfo.levelState;
        }
    }

    #endregion

    #region Public Methods
    public override void EnterLevelEntrance()
    {
        base.EnterLevelEntrance();

        WorldInfo worldInfo = WorldInfo.instance;

        // In 2D scenes each entry increments successful attempts for the current world and state,
        // then updates the fewest-bees-lost record.
        if (worldInfo.IsScene2D)
        {
            SavegameManager saveGameManager = MonoBehaviourSingleton<SavegameManager>.instance;
            saveGameManager.IncrementLevelSuccessfulAttempts(worldInfo.worldID, worldInfo.levelState);

            saveGameManager.UpdateFewestBeesLostForStage();
        }
    }

    #endregion

    #region Extend Methods
    public override SpawnPoint GetSpawnPoint(LevelState completedState, LevelSecretExit secretExit)
    {
        if (completedState != LevelState.None)
        {
            bool isFirstAttempt = false;
            // State1 asks the save whether every boss level was beaten first time; State2 always
            // counts as first attempt; any other completed state leaves it false and uses
            // BeatFinalBossLevelSpawnPoint.
            switch (completedState)
            {
                case LevelState.State1:
                    //Check if this is successful first attempt of boss
                    isFirstAttempt = MonoBehaviourSingleton<SavegameManager>.instance.DidCompleteAllBossLevelsOnFirstAttempt(completedState);
                    break;
                case LevelState.State2:
                    isFirstAttempt = true;
                    break;
            }

            if (isFirstAttempt)
            {
                return BeatFinalBossLevelFirstAttemptSpawnPoint;
            }
            else
            {
                return BeatFinalBossLevelSpawnPoint;
            }
        }
        else
        {
            SpawnPoint spawnPoint = base.GetSpawnPoint(completedState, secretExit);

            //If level entrance is missing, spawn from the player spawn point
            return (spawnPoint != null) ? spawnPoint : PlayerSpawnPoint.instance.SpawnPoint;
        }
    }

    #endregion

    #region Public Member Data
    [Space, Header("Beat Final Boss Level Data")]
    public WorldID FinalBossLevel;
    public SpawnPoint BeatFinalBossLevelSpawnPoint;
    public SpawnPoint BeatFinalBossLevelFirstAttemptSpawnPoint;
    #endregion
}
