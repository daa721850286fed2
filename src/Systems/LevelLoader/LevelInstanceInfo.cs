/*
 * Records the outcome of the current level visit from dispatched events, for use when the player
 * returns to the overworld. Entering a level entrance clears the completed state and the secret
 * exit, and records the entrance only when entered from a non-2D scene. Level end, challenge and
 * boss-escape events then set the completed state. GetOverworldSpawnPoint combines the entrance,
 * state and secret exit to choose where the player reappears. Clear resets all three values.
 */
using System;

using UnityEngine;

public class LevelInstanceInfo : MonoBehaviourSingleton<LevelInstanceInfo>
{
    public LevelState CompletedLevelState
    {
        get;
        private set;
    }

    public LevelEntrance OverworldLevelEntrance
    {
        get;
        private set;
    }

    public LevelSecretExit SecretExitTaken
    {
        get;
        set;
    }

    protected override void Awake()
    {
        base.Awake();

        // Handlers are added after base.Awake and removed in OnDestroy, so they stay live for this
        // object's lifetime.
        EventDispatcher<LevelEndSequenceStartedEvent>.Subscribe(OnLevelEndSequenceStartedEvent);
        EventDispatcher<LevelEndSequenceChallengeFinishedEvent>.Subscribe(OnLevelEndSequenceChallengeFinishedEvent);
        EventDispatcher<EnterLevelEntranceEvent>.Subscribe(OnEnterLevelEntranceEvent);
        EventDispatcher<SecretExitTakenEvent>.Subscribe(OnSecretExitTaken);
        EventDispatcher<EscapedFinalBossLevel>.Subscribe(OnEscapedFinalBossLevel);
    }

    protected override void OnDestroy()
    {
        EventDispatcher<LevelEndSequenceStartedEvent>.Unsubscribe(OnLevelEndSequenceStartedEvent);
        EventDispatcher<LevelEndSequenceChallengeFinishedEvent>.Unsubscribe(OnLevelEndSequenceChallengeFinishedEvent);
        EventDispatcher<EnterLevelEntranceEvent>.Unsubscribe(OnEnterLevelEntranceEvent);
        EventDispatcher<SecretExitTakenEvent>.Unsubscribe(OnSecretExitTaken);
        EventDispatcher<EscapedFinalBossLevel>.Unsubscribe(OnEscapedFinalBossLevel);

        base.OnDestroy();
    }

    public void Clear()
    {
        OverworldLevelEntrance = null;
        CompletedLevelState = LevelState.None;
        SecretExitTaken = LevelSecretExit.None;
    }

    private void OnSecretExitTaken(SecretExitTakenEvent eventParams)
    {
        SecretExitTaken = eventParams.SecretExit;
    }

    private void OnLevelEndSequenceStartedEvent(LevelEndSequenceStartedEvent eventParams)
    {
        WorldInfo worldInfo = WorldInfo.instance;
        // Level ends outside 2D scenes are ignored and leave the completed state as it was.
        if (!worldInfo.IsScene2D)
        {
            return;
        }

        CompletedLevelState = eventParams.LevelState;
    }

    private void OnLevelEndSequenceChallengeFinishedEvent(LevelEndSequenceChallengeFinishedEvent eventParams)
    {
        // A failed challenge clears the completed state, so the spawn lookup receives None.
        CompletedLevelState = eventParams.Success ? WorldInfo.instance.levelState : LevelState.None;
    }

    private void OnEnterLevelEntranceEvent(EnterLevelEntranceEvent eventParams)
    {
        // Cleared before a new visit so an earlier result cannot carry into the next level.
        CompletedLevelState = LevelState.None;
        SecretExitTaken = LevelSecretExit.None;

        WorldInfo worldInfo = WorldInfo.instance;
        // Entering from a 2D scene keeps the previously recorded overworld entrance.
        if (!worldInfo.IsScene2D)
        {
            OverworldLevelEntrance = eventParams.LevelEntrance;
        }
    }

    private void OnEscapedFinalBossLevel(EscapedFinalBossLevel eventParams)
    {
        CompletedLevelState = WorldInfo.instance.levelState;
    }

    /// <summary>
    /// Prefers the recorded entrance, then the boss entrance for a final-boss world, then the
    /// scene's default player spawn point.
    /// </summary>
    public SpawnPoint GetOverworldSpawnPoint()
    {
        if (OverworldLevelEntrance == null)
        {
            WorldData worldData = SceneStartParameters.instance.WorldData;
            if (worldData != null && worldData.challengeType == WorldData.ChallengeType.FinalBoss)
            {
                // The boss entrance is stored in the property, so later calls reuse it until Clear
                // or a new entrance replaces it.
                OverworldLevelEntrance = LevelEntranceTracker.instance.GetBossLevelEntrance();
            }
        }

        if (OverworldLevelEntrance != null)
        {
            return OverworldLevelEntrance.GetSpawnPoint(CompletedLevelState, SecretExitTaken);
        }
        else
        {
            return PlayerSpawnPoint.instance.SpawnPoint;
        }
    }
}
