/*
 * Drives a level entrance's flag animator. Setup runs on Start and on each enable unless the game
 * is paused. It hides the flag if the world is locked and clears pending triggers. Unless a reveal
 * is running, it fires an "already active" trigger chosen by the current state and whether both
 * states are unlocked, then writes each state's completion as an integer. An unlock event for the
 * same world reactivates a hidden flag and fires the set-active trigger after
 * WaitBeforeFlagRevealSeconds. A state-changed event for this entrance fires that trigger at once
 * if the state differs from what was last shown.
 */
using UnityEngine;
using System.Collections;

public class LevelEntranceFlagController : MonoBehaviour
{
    /// <summary>
    /// The values are cast straight to the animator integers, so their order is part of the
    /// animator contract.
    /// </summary>
    private enum LevelCompletionStatus
    {
        IncompleteUnbeaten = 0,
        IncompleteBeaten = 1,
        Complete = 2
    }

    private static readonly int mSetState1ActiveHash = Animator.StringToHash("set_stateA_active");
    private static readonly int mSetState2ActiveHash = Animator.StringToHash("set_stateB_active");

    private static readonly int mSetUpState1OnlyHash = Animator.StringToHash("AlreadyActive_StateAonly");
    private static readonly int mSetUpState2OnlyHash = Animator.StringToHash("AlreadyActive_StateBonly");
    private static readonly int mSetUpState1Hash = Animator.StringToHash("AlreadyActive_StateA");
    private static readonly int mSetUpState2Hash = Animator.StringToHash("AlreadyActive_StateB");

    private static readonly int mState1CompletionHash = Animator.StringToHash("StateA_completion");
    private static readonly int mState2CompletionHash = Animator.StringToHash("StateB_completion");

    public LevelEntrance LevelEntrance;
    public float WaitBeforeFlagRevealSeconds = 0.5f;

    private Animator mAnimator;
    private LevelState mCurrentLevelState;
    private bool mIsRevealing;

    private void Awake()
    {
        mAnimator = this.GetComponentWithAssert<Animator>();
        // Subscribed in Awake and removed in OnDestroy, so events still arrive while the object is
        // inactive. An unlock can therefore reactivate a hidden flag.
        EventDispatcher<LevelEntranceUnlockedEvent>.Subscribe(OnLevelEntranceUnlockedEvent);
        EventDispatcher<LevelEntranceStateChangedEvent>.Subscribe(OnLevelEntranceStateChangedEvent);
    }

    private void OnDestroy()
    {
        EventDispatcher<LevelEntranceUnlockedEvent>.Unsubscribe(OnLevelEntranceUnlockedEvent);
        EventDispatcher<LevelEntranceStateChangedEvent>.Unsubscribe(OnLevelEntranceStateChangedEvent);
    }

    private void OnEnable()
    {
        // Skips setup when re-enabled while paused. Start still runs it once on first activation.
        if(Singleton<PauseController>.instance.IsPaused)
            return;

        Setup();
    }

    private void Start()
    {
        Setup();
    }

    private void Setup()
    {
        SavegameManager saveGameManager = MonoBehaviourSingleton<SavegameManager>.instance;
        WorldID worldID = LevelEntrance.WorldID;

        if(!saveGameManager.IsWorldUnlocked(worldID))
        {
            // A locked world leaves the flag hidden until an unlock event for its world
            // reactivates it.
            gameObject.SetActive(false);
            return;
        }

        // Clears all six state triggers so a stale trigger cannot fire alongside the one chosen
        // below.
        mAnimator.ResetTrigger(mSetState1ActiveHash);
        mAnimator.ResetTrigger(mSetState2ActiveHash);
        mAnimator.ResetTrigger(mSetUpState1Hash);
        mAnimator.ResetTrigger(mSetUpState1OnlyHash);
        mAnimator.ResetTrigger(mSetUpState2Hash);
        mAnimator.ResetTrigger(mSetUpState2OnlyHash);

        // When the unlock handler calls SetActive(true), OnEnable runs Setup with mIsRevealing
        // set. Setup stops here so that the delayed set-active trigger in DoInitialReveal is the
        // one that plays.
        if(mIsRevealing)
            return;

        bool state1Unlocked = saveGameManager.IsLevelUnlocked(worldID, LevelState.State1);
        bool state2Unlocked = saveGameManager.IsLevelUnlocked(worldID, LevelState.State2);
        bool bothUnlocked = state1Unlocked && state2Unlocked;

        // Recorded so the state-changed handler can ignore events that do not change what the flag
        // shows.
        mCurrentLevelState = LevelEntrance.State;

        // Example: State1 with both states unlocked fires AlreadyActive_StateA, and with only one
        // unlocked fires AlreadyActive_StateAonly. Other states fire no set-up trigger.
        switch(mCurrentLevelState)
        {
            case LevelState.State1:
                mAnimator.SetTrigger(bothUnlocked ? mSetUpState1Hash : mSetUpState1OnlyHash);
                break;

            case LevelState.State2:
                mAnimator.SetTrigger(bothUnlocked ? mSetUpState2Hash : mSetUpState2OnlyHash);
                break;
        }

        UpdateLevelCompletionStatus(LevelState.State1);
        UpdateLevelCompletionStatus(LevelState.State2);
    }

    private void UpdateLevelCompletionStatus(LevelState levelState)
    {
        SavegameManager saveGameManager = MonoBehaviourSingleton<SavegameManager>.instance;
        int successfulAttemptCount = saveGameManager.GetLevelSuccessfulAttempts(LevelEntrance.WorldID, levelState);
        LevelCompletionStatus levelCompletionStatus;

        // Example: 3 successful attempts without 100% gives IncompleteBeaten (1), and with 100%
        // gives Complete (2). Zero attempts gives IncompleteUnbeaten (0) without checking the
        // percentage.
        if(successfulAttemptCount > 0)
        {
            bool is100Complete = saveGameManager.IsLevel100PercentComplete(LevelEntrance.WorldID, levelState);
            levelCompletionStatus = is100Complete ? LevelCompletionStatus.Complete : LevelCompletionStatus.IncompleteBeaten;
        }
        else
        {
            levelCompletionStatus = LevelCompletionStatus.IncompleteUnbeaten;
        }

        switch(levelState)
        {
            case LevelState.State1:
                mAnimator.SetInteger(mState1CompletionHash, (int)levelCompletionStatus);
                break;
            
            case LevelState.State2:
                mAnimator.SetInteger(mState2CompletionHash, (int)levelCompletionStatus);
                break;
        }
    }

    private void UpdateLevelState()
    {
        mCurrentLevelState = LevelEntrance.State;

        switch(mCurrentLevelState)
        {
            case LevelState.State1:
                mAnimator.SetTrigger(mSetState1ActiveHash);
                break;
            
            case LevelState.State2:
                mAnimator.SetTrigger(mSetState2ActiveHash);
                break;
        }
    }

    /// <summary>
    /// Clearing mIsRevealing after the trigger lets later Setup calls run in full again.
    /// </summary>
    private IEnumerator DoInitialReveal()
    {
        yield return Yielders.Seconds(WaitBeforeFlagRevealSeconds);
        UpdateLevelState();
        mIsRevealing = false;
    }

    // ------------------------------------------------

    private void OnLevelEntranceUnlockedEvent(LevelEntranceUnlockedEvent ev)
    {
        if(ev.LevelEntrance.WorldID.worldData != LevelEntrance.WorldID.worldData)
            return;

        // One-shot per object lifetime: the handler stops listening once its world matches, even
        // if the flag was already visible.
        EventDispatcher<LevelEntranceUnlockedEvent>.Unsubscribe(OnLevelEntranceUnlockedEvent);

        // Only a hidden flag gets the delayed reveal.
        if(!gameObject.activeInHierarchy)
        {
            mIsRevealing = true;

            gameObject.SetActive(true);
            StartCoroutine(DoInitialReveal());
        }
    }

    private void OnLevelEntranceStateChangedEvent(LevelEntranceStateChangedEvent ev)
    {
        // Skips events for other entrances, events arriving while the flag is hidden, and events
        // that leave the shown state unchanged.
        if(ev.LevelEntrance != LevelEntrance || !gameObject.activeInHierarchy || mCurrentLevelState == LevelEntrance.State)
            return;

        UpdateLevelState();
    }
}
