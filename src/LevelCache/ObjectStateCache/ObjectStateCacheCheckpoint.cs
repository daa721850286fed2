/// <summary>
/// Adds a checkpoint snapshot on top of the start-state cache. Setting a checkpoint captures the
/// current state of the same additional caches. Resetting to a checkpoint restores that snapshot
/// when it is valid, and the start state otherwise. A level reset or a new start state invalidates
/// the checkpoint, so later checkpoint resets fall back to the start.
/// </summary>
public class ObjectStateCacheCheckpoint : ObjectStateCache
{
    private bool isCheckpointValid = false;
    private ObjectDataCache mCheckpointStateCache = new ObjectDataCache();

    protected override void Awake()
    {
        base.Awake();

        // Runs after base.Awake and wraps the same mAdditionalStateCache the base uses, then
        // starts with no valid checkpoint.
        mCheckpointStateCache.Init( mAdditionalStateCache );

        ClearCheckpointResetData();
    }

    public void Start()
    {
        EventDispatcher<LevelResetEvent>.Subscribe( OnLevelResetEvent );
        EventDispatcher<PlayerSetCheckpointEvent>.Subscribe( OnPlayerSetCheckpointEvent );
        EventDispatcher<PlayerResetToCheckpointEvent>.Subscribe( OnPlayerResetToCheckpointEvent );
    }
    
    void OnDestroy()
    {
        EventDispatcher<LevelResetEvent>.Unsubscribe( OnLevelResetEvent );
        EventDispatcher<PlayerSetCheckpointEvent>.Unsubscribe( OnPlayerSetCheckpointEvent );
        EventDispatcher<PlayerResetToCheckpointEvent>.Unsubscribe( OnPlayerResetToCheckpointEvent );
    }

    private void OnPlayerResetToCheckpointEvent( PlayerResetToCheckpointEvent eventParams )
    {
        ResetToCheckpoint();
    }

    private void OnPlayerSetCheckpointEvent( PlayerSetCheckpointEvent eventParams )
    {
        UpdateCheckpointResetData( eventParams.Checkpoint );
    }

    private void OnLevelResetEvent( LevelResetEvent eventParams )
    {
        // Restores the start state, then drops the checkpoint, so a later checkpoint reset also
        // returns to the start.
        ResetToStartState();
        ClearCheckpointResetData();
    }

    public void ResetToCheckpoint()
    {
        if ( isCheckpointValid )
        {
            ResetToState( mCheckpointStateCache );
        }
        else
        {
            ResetToStartState();
        }
    }

    private void ClearCheckpointResetData()
    {
        isCheckpointValid = false;
    }

    private void UpdateCheckpointResetData( SpawnPoint spawnPoint )
    {
        isCheckpointValid = true;
        mCheckpointStateCache.Update();
    }

    /// <summary>
    /// A new start baseline makes the old checkpoint stale, so it is cleared.
    /// </summary>
    public override void UpdateStartState()
    {
        base.UpdateStartState();
        ClearCheckpointResetData();
    }

    public override void UpdateStartStateForComponent( AdditionalStateCache component )
    {
        base.UpdateStartStateForComponent( component );
        ClearCheckpointResetData();
    }

    /// <summary>
    /// Same effect as a PlayerSetCheckpointEvent, for callers outside the event path.
    /// </summary>
    public void UpdateCheckpointState()
    {
        mCheckpointStateCache.Update();
        isCheckpointValid = true;
    }
}
