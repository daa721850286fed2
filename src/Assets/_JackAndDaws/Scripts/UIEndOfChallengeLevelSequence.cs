using System.Collections;
using UnityEngine;

/// <summary>
/// End screen for challenge levels: freezes time, shows the success or failure legend, then returns
/// to the hub or restarts.
/// </summary>
public class UIEndOfChallengeLevelSequence : UIViewController
{
    // Properties

    public float LegendWaitTime = 1f;

    public GameObject SucceededLegend;
    public GameObject FailedLegend;
    public GameObject BossFailedLegend;

    private WaitForUnscaledSeconds mLegendWaitForUnscaledSeconds;

    private bool mDidSucceed;

    private TimeMachineStateID mTimeMachineStateID;

    private bool mRestartFadeOutComplete;

    protected override void Awake()
    {
        base.Awake();

        // Built once from LegendWaitTime, so later changes to that field have no effect.
        mLegendWaitForUnscaledSeconds = new WaitForUnscaledSeconds(LegendWaitTime);

        // Subscribed in Awake rather than Show, because the event is what shows this screen.
        EventDispatcher<LevelEndSequenceChallengeFinishedEvent>.Subscribe(OnLevelEndSequenceChallengeFinishedEvent);
    }

    void OnDestroy()
    {
        EventDispatcher<LevelEndSequenceChallengeFinishedEvent>.Unsubscribe(OnLevelEndSequenceChallengeFinishedEvent);
    }

    void OnLevelEndSequenceChallengeFinishedEvent(LevelEndSequenceChallengeFinishedEvent ev)
    {
        WorldInfo worldInfo = DestroyableMonoBehaviourSingleton<WorldInfo>.instance;

        mDidSucceed = ev.Success;

        if (mDidSucceed)
        {
            // Counted before the screen appears. A count above zero removes the bee prison on the
            // challenge info panel.
            MonoBehaviourSingleton<SavegameManager>.instance.IncrementLevelSuccessfulAttempts(worldInfo.worldID,worldInfo.levelState);
        }

        // Freeze the game
        mTimeMachineStateID = DestroyableMonoBehaviourSingleton<TimeMachine>.instance.FreezeTime(TimeStateFlag.None);

        PauseMenuControllerBase.DisablePause();

        // All legends stay hidden during the wait, so none left over from a previous run shows.
        SucceededLegend.SetActive(false);
        FailedLegend.SetActive(false);
        BossFailedLegend.SetActive(false);

        Show();
    }

    protected override void OnUIViewShown()
    {
        base.OnUIViewShown();

        // Only the UI and player layers render while the screen is up. This is cleared at the end
        // of the hub fade or the restart.
        DestroyableMonoBehaviourSingleton<CameraManager>.instance.SetCullingMaskOverride(Layers.LayerUI.Mask | Layers.LayerPlayer.Mask);

        if (mDidSucceed)
        {
            StartCoroutine(DoChallengeSucceeded());
        }
        else
        {
            StartCoroutine(DoChallengeFailed());
        }
    }

    IEnumerator DoChallengeSucceeded()
    {
        // Reset so every run waits the full LegendWaitTime again.
        mLegendWaitForUnscaledSeconds.Reset();
        yield return mLegendWaitForUnscaledSeconds;

        SucceededLegend.SetActive(true);

        Rewired.Player player = SystemManager.instance.GetInput(PlayerType.MainPlayer);

        // Wait for the player to press any button to return to the hub
        bool isWaitingForInput = true;

        while (isWaitingForInput)
        {
            // GetButtonDown fires only on the press frame, so the loop yields every frame until
            // then.
            if (player.GetButtonDown((int)RewiredConsts.Action.MenuSubmit))
            {
                isWaitingForInput = false;
                ReturnToHub();
            }
            else
            {
                yield return null;
            }
        }
    }

    IEnumerator DoChallengeFailed()
    {
        mLegendWaitForUnscaledSeconds.Reset();
        yield return mLegendWaitForUnscaledSeconds;

        // We don't want to show the "Whoops! Not quite, try again?" screen in boss levels due to 
        // players thinking they can retry as many times as they like
        bool isBossLevel = DestroyableMonoBehaviourSingleton<WorldInfo>.instance.worldData.challengeType == WorldData.ChallengeType.FinalBoss;

        FailedLegend.SetActive(!isBossLevel);
        BossFailedLegend.SetActive(isBossLevel);

        Rewired.Player player = SystemManager.instance.GetInput(PlayerType.MainPlayer);

        // Wait for the player to press a button to either return to the hub or retry the challenge 
        // (which for collections, just means picking up the collection again)
        bool isWaitingForInput = true;

        while (isWaitingForInput)
        {
            if (player.GetButtonDown((int)RewiredConsts.Action.MenuSubmit))
            {
                isWaitingForInput = false;

                // In boss levels, pressing A returns the player to the hub.
                if (isBossLevel)
                {
                    ReturnToHub();
                }
                // In non-boss levels, pressing A retries the level
                else
                {
                    // This coroutine resumes only after the restart has finished.
                    yield return RestartLevel();
                }
            }
            // The player never gets this option in boss levels. They must go back to the start and try again.
            else if (!isBossLevel && player.GetButtonDown((int)RewiredConsts.Action.MenuCancel))
            {
                isWaitingForInput = false;

                // The player has opted to give up and head back to the hub
                ReturnToHub();
            }
            else
            {
                yield return null;
            }
        }
    }

    /// <summary>
    /// Pause and time are restored right away, but the screen hides only when the fade-out ends.
    /// </summary>
    void ReturnToHub()
    {
        MonoBehaviourSingleton<AnalyticsEngine>.instance.Trigger(AnalyticsEngine.EventTrigger.LevelQuit);

        // Fade out here and listen for the end event
        EventDispatcher<FadeOutEnd>.Subscribe(OnReturnToHubFadeOutEnd);

        DestroyableMonoBehaviourSingleton<LevelLoader>.instance.ReturnToHub();

        PauseMenuControllerBase.EnablePause();
        DestroyableMonoBehaviourSingleton<TimeMachine>.instance.ResetTime(mTimeMachineStateID);
    }

    /// <summary>
    /// Unsubscribed first so that later fade-outs do not hide this screen again.
    /// </summary>
    void OnReturnToHubFadeOutEnd(FadeOutEnd ev)
    {
        EventDispatcher<FadeOutEnd>.Unsubscribe(OnReturnToHubFadeOutEnd);

        DestroyableMonoBehaviourSingleton<CameraManager>.instance.ClearCullingMaskOverride();

        // Hide the UI and disable the UI controller
        Hide(true);
    }

    IEnumerator RestartLevel()
    {
        MonoBehaviourSingleton<AnalyticsEngine>.instance.Trigger(AnalyticsEngine.EventTrigger.LevelRestart);

        // Start the fadeout
        mRestartFadeOutComplete = false;
        // The flag is cleared before subscribing, so only this fade-out ends the wait below.
        EventDispatcher<FadeOutEnd>.Subscribe(OnRestartFadeOutEnd);

        DestroyableMonoBehaviourSingleton<HudSilhouetteController>.instance.Animate(true);

        // Wait for the fadeout to complete
        while (!mRestartFadeOutComplete)
        {
            yield return null;
        }

        // Restart the level
        PauseMenuControllerBase.EnablePause();
        // Time is restored before the restart events are sent. They are sent in the order
        // GameRestart, LevelReset, StartLevel.
        DestroyableMonoBehaviourSingleton<TimeMachine>.instance.ResetTime(mTimeMachineStateID);

        EventDispatcher<GameRestartEvent>.Dispatch();
        EventDispatcher<LevelResetEvent>.Dispatch();
        EventDispatcher<StartLevelEvent>.Dispatch();

        // Animate(true) is undone only after the level has been reset.
        DestroyableMonoBehaviourSingleton<HudSilhouetteController>.instance.Animate(false);

        DestroyableMonoBehaviourSingleton<CameraManager>.instance.ClearCullingMaskOverride();

        // Hide the UI and disable the UI controller
        Hide(true);
    }

    void OnRestartFadeOutEnd(FadeOutEnd ev)
    {
        EventDispatcher<FadeOutEnd>.Unsubscribe(OnRestartFadeOutEnd);

        mRestartFadeOutComplete = true;
    }
}
