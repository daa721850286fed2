/*
 * Interaction trigger for checkpoint skipping. When a player's input is activated or deactivated
 * here, it dispatches enter and exit events on that player's own ObjectEventDispatcher.
 * PreInteractionStart and PreInteractionStop dispatch pre-interaction events, carrying the current
 * interactor, on this object's dispatcher; these are the event types LevelCheckpointModel handles.
 * The interaction counts as pressed while the interactor's PlayerAsk reports IsUsingScrewThis.
 */
using UnityEngine;

public class LevelCheckpointInteractionTrigger : InteractionTrigger
{
    public ObjectEventDispatcher ObjectEventDispatcher;

    /// <summary>
    /// Each event object is created once and reused for every dispatch. Only its field is rewritten
    /// before each send, so listeners should not keep a reference to it.
    /// </summary>
    private EnterCheckpointInteractionTrigger mEnterCheckpointInteractionTrigger = new EnterCheckpointInteractionTrigger();
    private ExitCheckpointInteractionTrigger mExitCheckpointInteractionTrigger = new ExitCheckpointInteractionTrigger();
    private CheckpointPreInteractionStart mCheckpointPreInteractionStart = new CheckpointPreInteractionStart();
    private CheckpointPreInteractionStop mCheckpointPreInteractionStop = new CheckpointPreInteractionStop();

    protected override void Awake()
    {
        base.Awake();

        ObjectEventDispatcher = ObjectEventDispatcher ?? this.GetComponentWithAssert<ObjectEventDispatcher>();
    }

    protected override void ActivateInteractorInput(PlayerLogic interactor)
    {
        // Base activation runs before the enter event is sent.
        base.ActivateInteractorInput(interactor);

        var interactorEventDispatcher = interactor.GetComponentWithAssert<ObjectEventDispatcher>();

        mEnterCheckpointInteractionTrigger.InteractionTrigger = this;
        interactorEventDispatcher.Dispatch(mEnterCheckpointInteractionTrigger);
    }

    protected override void DeactivateInteractorInput(PlayerLogic interactor)
    {
        var interactorEventDispatcher = interactor.GetComponentWithAssert<ObjectEventDispatcher>();

        mExitCheckpointInteractionTrigger.InteractionTrigger = this;
        // The exit event goes out before base deactivation, the reverse of the activation order.
        interactorEventDispatcher.Dispatch(mExitCheckpointInteractionTrigger);

        base.DeactivateInteractorInput(interactor);
    }

    protected override bool IsInteractionPressed()
    {
        // Reads mInteractor from the base class, so it depends on an interactor having been
        // activated.
        return mInteractor.MyPlayerAsk.IsUsingScrewThis();
    }

    public void PreInteractionStart()
    {
        mCheckpointPreInteractionStart.Interactor = mInteractor;
        ObjectEventDispatcher.Dispatch(mCheckpointPreInteractionStart);
    }

    public void PreInteractionStop()
    {
        mCheckpointPreInteractionStop.Interactor = mInteractor;
        ObjectEventDispatcher.Dispatch(mCheckpointPreInteractionStop);
    }
}
