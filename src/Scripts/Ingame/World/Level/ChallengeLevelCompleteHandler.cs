/*
 * Switches a challenge level entrance to its completed look. On Start, any successful attempt
 * applies the completed state at once. While enabled it listens for player spawns; when the player
 * returns from this entrance's level, State1 counts as a win that applies the state, marks it
 * handled and starts follow-up state machines, and anything else as a failure that re-enables
 * entry. Subclasses can override the complete and fail hooks, and applying the completed state
 * disables the component.
 */
using UnityEngine;
using NodeCanvas.StateMachines;

/// <summary>
/// Handles the state of a challenge level entrance once its level has been completed
/// </summary>
[RequireComponent(typeof(LevelStatsHelper))]
[RequireComponent(typeof(LevelEntrance))]
public class ChallengeLevelCompleteHandler : MonoBehaviour, IResettable
{
    #region Extend Methods
    protected virtual void Awake()
    {
        mLevelStatsHelper = this.GetComponentWithAssert<LevelStatsHelper>();
        mLevelEntrance = this.GetComponentWithAssert<LevelEntrance>();
    }

    protected virtual void OnEnable()
    {
        // Both this and OnDisable skip subscription changes while the game is paused.
        if(Singleton<PauseController>.instance.IsPaused)
        {
            return;
        }

        EventDispatcher<PlayerSpawnedEvent>.Subscribe(OnPlayerSpawnedEvent);
    }

    private void OnDisable()
    {
        if(Singleton<PauseController>.instance.IsPaused)
        {
            return;
        }

        EventDispatcher<PlayerSpawnedEvent>.Unsubscribe(OnPlayerSpawnedEvent);
    }

    void Start()
    {
        Setup();
    }

    private void Setup()
    {
        // Any successful attempt counts: 0 leaves the entrance open, 1 or more applies the
        // completed state on Start.
        mLevelComplete = mLevelStatsHelper.LevelSuccessfulAttempts > 0;

        if (mLevelComplete)
        {
            SetLevelCompleteState();
        }
    }

    private void CheckChallengeLevelComplete()
    {
        var levelInstanceInfo = LevelInstanceInfo.instance;

        // Spawns after leaving other entrances' levels are ignored.
        if (levelInstanceInfo.OverworldLevelEntrance != mLevelStatsHelper.LevelEntrance)
        {
            return;
        }

        // Only State1 counts as completion; None or any other state takes the failure path.
        if (levelInstanceInfo.CompletedLevelState == LevelState.State1)
        {
            OnLevelComplete();
        }
        else
        {
            OnLevelFailed();
        }
    }

    protected virtual void SetLevelCompleteState()
    {
        ChallengeLevelVisual.SetActive(false);
        LevelCompleteVisual.SetActive(true);
        LevelEntranceTrigger.enabled = false;

        for (int behaviourIndex = 0; behaviourIndex < DisableBehavioursOnLevelComplete.Length; behaviourIndex++)
        {
            DisableBehavioursOnLevelComplete[behaviourIndex].enabled = false;
        }

        for (int objectIndex = 0; objectIndex < DisableObjectsOnLevelComplete.Length; objectIndex++)
        {
            DisableObjectsOnLevelComplete[objectIndex].SetActive(false);
        }

        // Recording completion lets DoReset reapply the state; disabling then triggers OnDisable,
        // which drops the spawn listener unless paused.
        mLevelComplete = true;

        //Disable Self After Setting Up Completed Level State
        this.enabled = false;
    }

    protected virtual void OnLevelComplete()
    {
        PostLevelComplete();
    }

    protected virtual void PostLevelComplete()
    {
        SetLevelCompleteState();
        // Set to 1 rather than incremented, so the win is recorded as handled once.
        mLevelStatsHelper.LevelBeatenHandledCount = 1;

        for (int fsmIndex = 0; fsmIndex < PostLevelCompleteStartFSM.Length; fsmIndex++)
        {
            PostLevelCompleteStartFSM[fsmIndex].StartBehaviour();
        }
    }

    protected virtual void OnLevelFailed()
    {
        // The base failure path re-enables entry at once; subclasses may delay it until an
        // animation ends.
        ReEnableLevelEntranceTriggerAfterLevelFailAnimComplete();
    }
    #endregion

    #region Event Listeners
    private void OnPlayerSpawnedEvent(PlayerSpawnedEvent ev)
    {
        CheckChallengeLevelComplete();
    }
    #endregion

    #region Protected Methods
    protected void ReEnableLevelEntranceTriggerAfterLevelFailAnimComplete()
    {
        mLevelEntrance.ToggleActiveOnLevelEnter(true);
    }
    #endregion

    #region IResettable
    public void DoReset()
    {
        // A reset restores the completed look only if the level was complete; otherwise nothing
        // changes.
        if(mLevelComplete)
        {
            SetLevelCompleteState();
        }
    }
    #endregion
    #region Public Member Data

    public GameObject ChallengeLevelVisual;
    public GameObject LevelCompleteVisual;
    public Collider LevelEntranceTrigger;
    /// <summary>
    /// These arrays are iterated without null checks, so a null entry throws when the state is
    /// applied.
    /// </summary>
    public MonoBehaviour[] DisableBehavioursOnLevelComplete;
    public GameObject[] DisableObjectsOnLevelComplete;
    public FSMOwner[] PostLevelCompleteStartFSM;
    #endregion

    #region Protected Member Data

    protected LevelStatsHelper mLevelStatsHelper;
    #endregion

    #region Private Member Data
    private LevelEntrance mLevelEntrance;
    private bool mLevelComplete;
    #endregion
}
