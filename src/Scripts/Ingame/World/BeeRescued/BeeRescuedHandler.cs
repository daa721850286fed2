/*
 * Plays a one-off rescue cutscene in the hub after a bee has newly been rescued. It keeps the last
 * seen bee guard count as a baseline and compares it with the save on enable after a completed
 * level, or when the level end sequence finishes. A rise of exactly one starts a coroutine that
 * locks input and pause, restarts the tent state machine, waits for a fade-in, spawns the cutscene
 * prefab, then waits for the pause menu's rescue sequence. HasSequenceFinished stays false until
 * that path ends, and leaving the hub clears it again.
 */
using UnityEngine;
using System.Collections;
using NodeCanvas.StateMachines;

/// <summary>
/// Singleton that handles the bee rescued sequence.
/// </summary>
public class BeeRescuedHandler : DestroyableMonoBehaviourSingleton<BeeRescuedHandler>
{
    #region Public Properties
    public bool HasSequenceFinished
    {
        get
        {
            return mHasSequenceFinished;
        }
    }
    #endregion

    #region Unity Methods
    protected override void Awake()
    {
        base.Awake();

        mBeeTentsFSM = this.GetComponentWithAssert<FSMOwner>();

        // The hub exit listener lives for the object's whole lifetime, whereas the level end
        // listener is added on each enable and dropped on hub exit and in OnDestroy.
        EventDispatcher<SceneTransitionExitedHubWorld>.Subscribe(OnSceneTransitionExitedHubWorld);
    }

    protected override void OnDestroy()
    {
        EventDispatcher<SceneTransitionExitedHubWorld>.Unsubscribe(OnSceneTransitionExitedHubWorld);
        EventDispatcher<LevelEndSequenceFinishedEvent>.Unsubscribe(OnLevelEndSequenceFinishedEvent);
        base.OnDestroy();
    }

    private void OnEnable()
    {
        // While paused, enabling does nothing: no count check and no level end subscription.
        if(Singleton<PauseController>.instance.IsPaused)
        {
            return;
        }

        // After a completed level the saved count is compared with the baseline; otherwise the
        // baseline is refreshed and no sequence is pending.
        if (LevelInstanceInfo.instance.CompletedLevelState != LevelState.None)
        {
            CheckNewBeeRescued();
        }
        else
        {
            mBeesRescued = SavegameManager.instance.GetAllBeeGuardCount();
            mHasSequenceFinished = true;
        }

        EventDispatcher<LevelEndSequenceFinishedEvent>.Subscribe(OnLevelEndSequenceFinishedEvent);
    }
    #endregion

    #region Event Listeners
    private void OnSceneTransitionExitedHubWorld(SceneTransitionExitedHubWorld ev)
    {
        EventDispatcher<LevelEndSequenceFinishedEvent>.Unsubscribe(OnLevelEndSequenceFinishedEvent);
        // HasSequenceFinished now reads false until the next check on returning to the hub.
        mHasSequenceFinished = false;
    }
    #endregion

    #region Private Methods
    private void CheckNewBeeRescued()
    {
        // Only a rise of exactly one plays the sequence and moves the baseline, e.g. 3 to 4 plays;
        // 3 to 5 or no change just marks finished and keeps baseline 3.
        int newBeesRescued = SavegameManager.instance.GetAllBeeGuardCount();
        //Check Bee Count and play sequence if new Bee has been rescued
        if (newBeesRescued - mBeesRescued == 1)
        {
            mBeesRescued = newBeesRescued;
            StartCoroutine(DoNewBeeRescuedSequence());
        }
        else
        {
            mHasSequenceFinished = true;
        }
    }

    private IEnumerator DoNewBeeRescuedSequence()
    {
        mHasSequenceFinished = false;

        // Input and pause stay disabled until the pause menu reports its rescue sequence finished.
        SystemManager.instance.EnableAllInputMaps(false);
        PauseMenuControllerBase.DisablePause();
        //Update Tent Array FSM so new Bee Tent activates
        mBeeTentsFSM.StopBehaviour(true);
        mBeeTentsFSM.StartBehaviour();

        // Each wait polls a flag once per frame; the matching listener sets it and unsubscribes
        // itself, so it reacts to a single event.
        EventDispatcher<FadeInEnd>.Subscribe(OnFadeInComplete);
        mIsFadeInComplete = false;
        while (!mIsFadeInComplete)
        {
            yield return null;
        }

        //Spawn Bee cutscene graphics
        Vector3 beeWorldPosition = DestroyableMonoBehaviourSingleton<PlayerManager>.instance.GetPlayer().transform.position;
        // The cutscene object comes from the pooler at the player's position, with no parent.
        DestroyableMonoBehaviourSingleton<GameObjectPooler>.instance.GetPooledGameObject(BeeRescuedPrefab, null, beeWorldPosition);

        yield return Yielders.Seconds(WaitForBeeAnimSeconds);

        EventDispatcher<PauseMenuBeeRescueFinishedEvent>.Subscribe(OnPauseMenuBeeRescueFinishedEvent);
        // Dispatching the started event hands control to the pause menu; the loop below waits for
        // its finished event.
        EventDispatcher<PauseMenuBeeRescueStartedEvent>.Dispatch();
        mIsPauseMenuSequenceComplete = false;
        while (!mIsPauseMenuSequenceComplete)
        {
            yield return null;
        }

        PauseMenuControllerBase.EnablePause();
        SystemManager.instance.EnableAllInputMaps(true);

        mHasSequenceFinished = true;

        //Disable GameObject after last Bee triggered
        if (mBeesRescued == BeeGuardData.MaxBeeGuards)
        {
            // Deactivating also stops OnEnable from running again, so no further sequence can play
            // until the object is reactivated.
            gameObject.SetActive(false);
        }
    }
    #endregion

    #region Event Listeners
    private void OnLevelEndSequenceFinishedEvent(LevelEndSequenceFinishedEvent ev)
    {
        CheckNewBeeRescued();
    }

    private void OnFadeInComplete(FadeInEnd ev)
    {
        mIsFadeInComplete = true;
        EventDispatcher<FadeInEnd>.Unsubscribe(OnFadeInComplete);
    }

    private void OnPauseMenuBeeRescueFinishedEvent(PauseMenuBeeRescueFinishedEvent ev)
    {
        mIsPauseMenuSequenceComplete = true;
        EventDispatcher<PauseMenuBeeRescueFinishedEvent>.Unsubscribe(OnPauseMenuBeeRescueFinishedEvent);
    }
    #endregion

    #region Private Member Data
    /// <summary>
    /// Baseline bee guard count used to detect a single new rescue.
    /// </summary>
    private int mBeesRescued;
    private bool mIsFadeInComplete;
    private bool mIsPauseMenuSequenceComplete;
    private FSMOwner mBeeTentsFSM;
    private bool mHasSequenceFinished;
    #endregion

    #region Public Member Data
    public GameObject BeeRescuedPrefab;
    /// <summary>
    /// Seconds waited after spawning the cutscene before the pause menu sequence starts.
    /// </summary>
    public float WaitForBeeAnimSeconds = 3.0f;
    #endregion
}
