/*
 * Drives a checkpoint model's skip animation. When IsSkipper is set, it listens for
 * pre-interaction start and stop events on its ObjectEventDispatcher. Start records the
 * interactor, switches the Animator to unscaled time, raises IsDoingSkip and enables Update. Stop
 * restores normal time and clears the interacting flag. Update feeds the interactor's skip
 * progress into DoingSkipTime each frame and switches itself off once the player has let go and
 * progress is back at zero. DoReset returns the model to idle.
 */
using UnityEngine;

public class LevelCheckpointModel : MonoBehaviour, IResettable
{
    /// <summary>
    /// Parameter hashes are computed once and shared by all instances.
    /// </summary>
    private static readonly int IsDoingSkipParameter = Animator.StringToHash("IsDoingSkip");
    private static readonly int DoingSkipTimeParameter = Animator.StringToHash("DoingSkipTime");

    public ObjectEventDispatcher ObjectEventDispatcher;
    public Animator Animator;
    public Renderer BeamRenderer;

    public bool IsSkipper;

    private PlayerLogic mInteractor;
    private bool mIsInteractorInteracting;
    /// <summary>
    /// Delegates are stored once, so Unsubscribe receives the same instances that were subscribed.
    /// </summary>
    private EventDispatcher<CheckpointPreInteractionStart>.EventCallback mOnCheckpointPreInteractionStart;
    private EventDispatcher<CheckpointPreInteractionStop>.EventCallback mOnCheckpointPreInteractionStop;

    private void Awake()
    {
        ObjectEventDispatcher = ObjectEventDispatcher ?? this.GetComponentWithAssert<ObjectEventDispatcher>();

        mOnCheckpointPreInteractionStart = OnCheckpointPreInteractionStart;
        mOnCheckpointPreInteractionStop = OnCheckpointPreInteractionStop;

        // OnDestroy unsubscribes under the same check, so IsSkipper must not change between Awake
        // and OnDestroy.
        if (IsSkipper)
        {
            ObjectEventDispatcher.Subscribe(mOnCheckpointPreInteractionStart);
            ObjectEventDispatcher.Subscribe(mOnCheckpointPreInteractionStop);
        }

        // Update stays off until a start event sets mInteractor and enables it.
        enabled = false;
    }

    private void OnDestroy()
    {
        if (IsSkipper)
        {
            ObjectEventDispatcher.Unsubscribe(mOnCheckpointPreInteractionStart);
            ObjectEventDispatcher.Unsubscribe(mOnCheckpointPreInteractionStop);
        }
    }

    private void Update()
    {
        var interactionProgress = mInteractor.MyPlayerAsk.GetScrewThisInteractionProgress();

        Animator.SetFloat(DoingSkipTimeParameter, interactionProgress);

        // Both conditions must hold. For example, a stop at progress 0.6 keeps Update forwarding
        // progress until it reads approximately 0.
        if (!mIsInteractorInteracting && Mathf.Approximately(interactionProgress, 0f))
        {
            if (Animator.isActiveAndEnabled)
            {
                Animator.SetBool(IsDoingSkipParameter, false);
            }
            mInteractor = null;
            mIsInteractorInteracting = false;
            enabled = false;
        }
    }

    public void DoReset()
    {
        mInteractor = null;
        mIsInteractorInteracting = false;

        if (IsSkipper && Animator.isActiveAndEnabled)
        {
            Animator.SetBool(IsDoingSkipParameter, false);
        }

        enabled = false;
    }

    private void OnCheckpointPreInteractionStart(CheckpointPreInteractionStart eventParams)
    {
        // An inactive model, such as one SetModelRoot has hidden, ignores the event.
        if (!gameObject.activeInHierarchy)
        {
            return;
        }

        // Unscaled time lets the animation advance even when Time.timeScale is slowed or zero.
        Animator.updateMode = AnimatorUpdateMode.UnscaledTime;

        mInteractor = eventParams.Interactor;
        mIsInteractorInteracting = true;

        if (IsSkipper && Animator.isActiveAndEnabled)
        {
            Animator.SetBool(IsDoingSkipParameter, true);
        }
        enabled = true;
    }

    private void OnCheckpointPreInteractionStop(CheckpointPreInteractionStop eventParams)
    {
        if (!gameObject.activeInHierarchy)
        {
            return;
        }

        Animator.updateMode = AnimatorUpdateMode.Normal;

        // Only the flag is cleared here; Update keeps running until progress reaches zero.
        mIsInteractorInteracting = false;
    }
}
