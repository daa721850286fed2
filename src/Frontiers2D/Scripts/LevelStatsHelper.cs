using UnityEngine;

/// <summary>
/// Use with LevelEntrance to get various level stats in the Overworld. Use without to get
/// level stats for a specific level in 2D mode. All fsm actions should work for both types.
/// </summary>
public class LevelStatsHelper : MonoBehaviour
{
    [Tooltip("The Level Entrance to get stats for in Overworld FSMs. " +
             "2D Level FSMs will ignore this and get data for the current level.")]
    public LevelEntrance LevelEntrance;

    [Tooltip("The Level State to get stats for. " +
             "Use 'None' to get stats for the level entrance/2d level's current state.")]
    public LevelState LevelState;

    /// <summary>
    /// In a 2D scene the current world always wins and LevelEntrance is ignored. Elsewhere
    /// LevelEntrance must be set. WorldInfo must exist in both cases.
    /// </summary>
    private WorldID mWorldID
    {
        get { 
            WorldInfo wi = DestroyableMonoBehaviourSingleton<WorldInfo>.instance;
            return wi.IsScene2D ? wi.worldID : LevelEntrance.WorldID; 
        }
    }

    /// <summary>
    /// An explicit LevelState takes priority. Only None falls back to the current state of the
    /// scene or the entrance.
    /// </summary>
    private LevelState mLevelState
    {
        get
        {
            if (LevelState != LevelState.None)
                return LevelState;
            
            WorldInfo wi = DestroyableMonoBehaviourSingleton<WorldInfo>.instance;
            return wi.IsScene2D ? wi.levelState : LevelEntrance.State;
        }
    }
    /// <summary>
    /// Gets the stored value of the number of attempts the player has made
    /// at this level.
    /// </summary>>
    public int LevelAttempts
    {
        get 
        {
            // Uses Unity's object bool test, so a destroyed LevelEntrance also counts as missing
            // and yields 0.
            if (!DestroyableMonoBehaviourSingleton<WorldInfo>.instance.IsScene2D && 
                !LevelEntrance)
                return 0;
            
            return MonoBehaviourSingleton<SavegameManager>.instance.GetLevelAttempts(mWorldID, mLevelState); 
        }
        // The assigned value is ignored: any assignment adds one to the saved count.
        set 
        { 
            MonoBehaviourSingleton<SavegameManager>.instance.IncrementLevelAttempts(mWorldID, mLevelState); 
        }
    }
    
    /// <summary>
    /// Gets the stored value of the number of successful attempts the player has made
    /// at this level.
    /// </summary>
    public int LevelSuccessfulAttempts
    {
        get 
        {
            if (!DestroyableMonoBehaviourSingleton<WorldInfo>.instance.IsScene2D && 
                !LevelEntrance)
                return 0;
            
            return MonoBehaviourSingleton<SavegameManager>.instance.GetLevelSuccessfulAttempts(mWorldID, mLevelState); 
        }
        set 
        { 
            MonoBehaviourSingleton<SavegameManager>.instance.IncrementLevelSuccessfulAttempts(mWorldID, mLevelState); 
        }
    }
    
    /// <summary>
    /// Gets the stored value of the number of times the resolution has occured at
    /// this level.
    /// </summary>
    public int LevelBeatenHandledCount
    {
        // Outside a 2D scene this needs LevelEntrance set, since it goes straight to mWorldID.
        get 
        { 
            return MonoBehaviourSingleton<SavegameManager>.instance.GetLevelBeatenHandledCount(mWorldID, mLevelState); 
        }
        set 
        { 
            MonoBehaviourSingleton<SavegameManager>.instance.IncrementLevelBeatenHandledCount(mWorldID, mLevelState); 
        }
    }

    /// <summary>
    /// The number of Trowza hidden tokens the user has collected in this level.
    /// </summary>
    public int LevelTrowzaTokenCount
    {
        get 
        {
            if (!DestroyableMonoBehaviourSingleton<WorldInfo>.instance.IsScene2D && 
                !LevelEntrance)
                return 0;
            
            return MonoBehaviourSingleton<SavegameManager>.instance.GetLevelTrowzaTokenCount(mWorldID, mLevelState); 
        }
    }

    /// <summary>
    /// Gets whether this Level Entrance is a gym level or a normal level entrance.
    /// </summary>
    public bool IsChallengeLevel
    {
        // Counts KillBaddies and FinalBoss challenges only.
        get
        {
            return IsChallengeType(WorldData.ChallengeType.KillBaddies) ||
                   IsChallengeType(WorldData.ChallengeType.FinalBoss);
        }
    }

    /// <summary>
    /// Gets whether this Level Entrance is a KilLBaddies challenge level.
    /// </summary>
    public bool IsKillBaddiesLevel
    {
        get
        {
            return IsChallengeType(WorldData.ChallengeType.KillBaddies);
        }
    }

    /// <summary>
    /// Gets whether this Level Entrance is a gym level or a normal level entrance.
    /// </summary>
    public bool IsNormal2DLevel
    {
        get
        {
            return IsChallengeType(WorldData.ChallengeType.None);
        }
    }

    /// <summary>
    /// Returns false outside 2D without an entrance, so IsNormal2DLevel is then false as well.
    /// </summary>
    private bool IsChallengeType(WorldData.ChallengeType challengeType)
    {
        WorldInfo wi = DestroyableMonoBehaviourSingleton<WorldInfo>.instance;
        
        if (!wi.IsScene2D && !LevelEntrance)
            return false;
        
        return mWorldID.worldData.challengeType == challengeType;
    }
}
