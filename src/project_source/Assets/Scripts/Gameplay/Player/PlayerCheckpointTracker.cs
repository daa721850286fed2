/*
 * Remembers where the player should respawn: a start spawn point and the current LevelCheckpoint,
 * falling back to the start point when no checkpoint is set. A death fade-out or a skip request
 * warps the player there behind a screen fade. The warp dispatches
 * PrePlayerResetToCheckpointEvent, GameRestartEvent, PlayerResetToCheckpointEvent and
 * PostPlayerResetToCheckpointEvent, in that order. A level reset clears both spawn references.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class PlayerCheckpointTracker : MonoBehaviour
{
    private LevelCheckpoint mCheckpoint;
    private SpawnPoint mStartSpawnPoint;

    private PlayerAsk mPlayerAsk;
    private PlayerSpawnEffect mPlayerSpawnEffect;

    /// <summary>
    /// These event objects are created once and refilled before each dispatch, so a listener that
    /// holds one sees its fields change on the next dispatch.
    /// </summary>
    private PlayerSetCheckpointEvent           mPlayerSetCheckpointEvent           = new PlayerSetCheckpointEvent();
    private PlayerResetToCheckpointEvent       mPlayerResetToCheckpointEvent       = new PlayerResetToCheckpointEvent();
    private PrePlayerResetToCheckpointEvent    mPrePlayerResetToCheckpointEvent    = new PrePlayerResetToCheckpointEvent();
    private PostPlayerResetToCheckpointEvent   mPostPlayerResetToCheckpointEvent   = new PostPlayerResetToCheckpointEvent();

    private void Awake()
    {
        mPlayerAsk         = ComponentExtensions.GetComponentWithAssert<PlayerAsk>(this);
        mPlayerSpawnEffect = ComponentExtensions.GetComponentWithAssert<PlayerSpawnEffect>(this);
        EventDispatcher<ChallengeDeathFadeOutEvent>.Subscribe(OnPlayerDeathFadeOutFinishedEvent);
        EventDispatcher<LevelResetEvent>.Subscribe(OnLevelResetEvent);
    }
    
    private void OnDestroy()
    {
        EventDispatcher<LevelResetEvent>.Unsubscribe(OnLevelResetEvent);
        EventDispatcher<ChallengeDeathFadeOutEvent>.Unsubscribe(OnPlayerDeathFadeOutFinishedEvent);
    }

    public void SetStartSpawnPoint(SpawnPoint spawnPoint)
    {
        mStartSpawnPoint = spawnPoint;
        // The checkpoint becomes the LevelCheckpoint on or above the spawn point, or null if there
        // is none.
        mCheckpoint = spawnPoint.GetComponentInParent<LevelCheckpoint>();
        MonoBehaviourSingleton<AnalyticsHelper>.instance.LevelStartAttempt();
    }

    public void SetCheckpoint(LevelCheckpoint levelCheckpoint)
    {
        mCheckpoint = levelCheckpoint;
        mPlayerSetCheckpointEvent.Checkpoint = levelCheckpoint.SpawnPoint;
        EventDispatcher<PlayerSetCheckpointEvent>.Dispatch(mPlayerSetCheckpointEvent);
    }

    private void OnPlayerDeathFadeOutFinishedEvent(ChallengeDeathFadeOutEvent eventParams)
    {
        ResetToLastCheckpoint();
    }

    private void ResetToLastCheckpoint()
    {
        WarpToSpawnPointBehindScreenFade(true);
    }

    private SpawnPoint GetSpawnPoint()
    {
        // Unity's null check on mCheckpoint picks the start spawn point when no checkpoint is set
        // or the checkpoint was destroyed.
        return !mCheckpoint ? mStartSpawnPoint : mCheckpoint.SpawnPoint;
    }

    private void OnLevelResetEvent(LevelResetEvent eventParams)
    {
        mStartSpawnPoint = null;
        mCheckpoint = null;
    }

    public bool SkipToNextCheckpoint(LevelCheckpoint currentCheckpoint)
    {
        LevelCheckpoint nextCheckpoint = LevelCheckpointTracker.instance.GetNextSkipToCheckpoint(currentCheckpoint);
        // With no next checkpoint, nothing changes and the caller gets false.
        if (!nextCheckpoint)
        {
            return false;
        }

        ConversationManager.instance.ClearConversationQueue();
        SetCheckpoint(nextCheckpoint);
        // Skips pass isResetTo as false, while a death fade-out passes true. Listeners read the
        // value from the reset events.
        WarpToSpawnPointBehindScreenFade(false);

        return true;
    }

    public bool SkipToNextCheckpoint()
    {
        // Uses the current checkpoint, which may be null before any checkpoint is set.
        return SkipToNextCheckpoint(mCheckpoint);
    }

    private void WarpToSpawnPointBehindScreenFade(bool isResetTo)
    {
        // The struct converts implicitly to a parameterless Action, which carries isResetTo
        // through to WarpToSpawnPoint when the fade calls back.
        HudSilhouetteController.instance.DoActionBehindScreenFade(new WarpToCheckpointCallback(isResetTo, WarpToSpawnPoint));
    }

    private void WarpToSpawnPoint(bool isResetTo)
    {
        SpawnPoint checkpoint = GetSpawnPoint();

        // Dispatched before the warp. PlayerReset handles it by resetting the player object, so
        // the reset happens before the player moves.
        EventDispatcher<PrePlayerResetToCheckpointEvent>.Dispatch(mPrePlayerResetToCheckpointEvent);
        mPlayerAsk.WarpToPosition(checkpoint);
        mPlayerSpawnEffect.ShowDefaultSpawnEffect();
        mPlayerResetToCheckpointEvent.Checkpoint = checkpoint;
        mPlayerResetToCheckpointEvent.IsResetTo = isResetTo;
        EventDispatcher<GameRestartEvent>.Dispatch();
        EventDispatcher<PlayerResetToCheckpointEvent>.Dispatch(mPlayerResetToCheckpointEvent);
        mPostPlayerResetToCheckpointEvent.Checkpoint = checkpoint;
        mPostPlayerResetToCheckpointEvent.IsResetTo = isResetTo;
        EventDispatcher<PostPlayerResetToCheckpointEvent>.Dispatch(mPostPlayerResetToCheckpointEvent);
    }

    /// <summary>
    /// Binds a bool argument to an Action&lt;bool&gt; so it can be passed where a parameterless
    /// Action is expected. The conversion binds the delegate to a boxed copy of the struct.
    /// </summary>
    private struct WarpToCheckpointCallback
    {
        public bool IsResetTo;
        public System.Action<bool> Action;

        public WarpToCheckpointCallback(bool isResetTo, System.Action<bool> action)
        {
            IsResetTo = isResetTo;
            Action = action;
        }

        public void Callback()
        {
            Action(IsResetTo);
        }

        public static implicit operator System.Action(WarpToCheckpointCallback callback)
        {
            return callback.Callback;
        }
    }
}
