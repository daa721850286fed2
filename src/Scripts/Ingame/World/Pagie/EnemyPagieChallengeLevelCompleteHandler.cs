/*
 * Challenge entrance whose completion and failure play through state machines before the base
 * handling. A win starts LevelCompleteFSM and runs PostLevelComplete only from its callback; a
 * failure starts LevelFailedFSM and re-enables entry from its callback. The public methods set the
 * player's exit path along this object's forward, and the completed state snaps the visual's
 * animator to the end of its Die state.
 */
using UnityEngine;
using NodeCanvas.StateMachines;

/// <summary>
/// Extends the ChallengeLevelCompleteHandler to set the player's post level complete animation for each state.
/// </summary>
public class EnemyPagieChallengeLevelCompleteHandler : ChallengeLevelCompleteHandler
{
    #region Public Methods
    public void SetPlayerLevelCompletePath()
    {
        PlayerManager.instance.GetPlayer().MyPlayerAsk.SetExitLevelSuccessState(LevelCompletePathParams, transform.forward);
    }

    public void SetPlayerLevelFailedPath()
    {
        PlayerManager.instance.GetPlayer().MyPlayerAsk.SetExitLevelFailState(LevelFailPathParams, transform.forward);
    }
    #endregion

    #region Extend Methods
    protected override void Awake()
    {
        base.Awake();

        mPathBlocker = GetComponentInParent<PathBlocker>();
        // LevelCompleteVisual must carry an Animator.
        mLevelCompleteVisualAnimator = LevelCompleteVisual.GetComponentWithAssert<Animator>();
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        if(Singleton<PauseController>.instance.IsPaused)
        {
            return;
        }

        // base.OnEnable has already subscribed by now; the optional path blocker, found on this
        // object or a parent, is reset on each unpaused enable.
        if (mPathBlocker)
        {
            mPathBlocker.ResetPosition();
        }
    }

    protected override void OnLevelComplete()
    {
        LevelCompleteFSM.StartBehaviour(LevelCompleteFSMCallback);
    }

    protected override void OnLevelFailed()
    {
        LevelFailedFSM.StartBehaviour(LevelFailedFSMCallback);
    }

    private void LevelCompleteFSMCallback(bool fsmComplete)
    {
        // The fsmComplete flag is ignored; both callbacks proceed whatever it holds.
        PostLevelComplete();
    }

    private void LevelFailedFSMCallback(bool fsmComplete)
    {
        ReEnableLevelEntranceTriggerAfterLevelFailAnimComplete();
    }

    protected override void SetLevelCompleteState()
    {
        base.SetLevelCompleteState();

        // Normalized time 1.0 on layer 0 jumps to the last frame, so an entrance already complete
        // on load shows the end pose without replaying it.
        mLevelCompleteVisualAnimator.Play(mPagieDieHash, 0, 1.0f);
    }
    #endregion

    #region Public Member Data
    public PathFollower.InitialiseParams LevelCompletePathParams;
    public PathFollower.InitialiseParams LevelFailPathParams;
    public FSMOwner LevelCompleteFSM;
    public FSMOwner LevelFailedFSM;
    #endregion

    #region Private Member Data

    private PathBlocker mPathBlocker;
    private Animator mLevelCompleteVisualAnimator;

    /// <summary>
    /// Hashed once and shared by all instances.
    /// </summary>
    private static readonly int mPagieDieHash = Animator.StringToHash("Die");
    #endregion
}
