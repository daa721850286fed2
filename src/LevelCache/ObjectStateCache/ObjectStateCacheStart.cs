/// <summary>
/// Start-state cache that answers both level resets and checkpoint resets by restoring the start
/// state, with no checkpoint snapshot.
/// </summary>
public class ObjectStateCacheStart : ObjectStateCache 
{
    void Start()
    {
        EventDispatcher<LevelResetEvent>.Subscribe( OnLevelResetEvent );
        EventDispatcher<PlayerResetToCheckpointEvent>.Subscribe( OnPlayerResetToCheckpointEvent );
    }

    void OnDestroy()
    {
        EventDispatcher<LevelResetEvent>.Unsubscribe( OnLevelResetEvent );
        EventDispatcher<PlayerResetToCheckpointEvent>.Unsubscribe( OnPlayerResetToCheckpointEvent );
    }

    void OnLevelResetEvent( LevelResetEvent eventParams )
    {
        ResetToStartState();
    }

    private void OnPlayerResetToCheckpointEvent( PlayerResetToCheckpointEvent eventParams )
    {
        // With no checkpoint snapshot of its own, a checkpoint reset returns this object to its
        // start.
        ResetToStartState();
    }
}
