/*
 * Tracks which checkpoint interaction trigger the player is inside, via enter and exit events on
 * the player's dispatcher, and enters the 2D screw-this states from it. MyStart must run first
 * since it stores the player logic every other member uses. TryEnterState needs both a current
 * trigger and the screw-this button held, and picks the underwater variant when swimming. Leaving
 * the trigger drops a player in a screw-this state back to fall, idle or motion, and clears the
 * stored trigger.
 */
using System;

[Serializable]
public class PlayerState2DScrewThisCommon
{
    private PlayerLogic mPlayerLogic;

    private LevelCheckpointInteractionTrigger mInteractionTrigger;

    public void MyStart(PlayerLogic playerLogic)
    {
        this.mPlayerLogic = playerLogic;
        this.mPlayerLogic.MyObjectEventDispatcher.Subscribe<EnterCheckpointInteractionTrigger>(new EventDispatcher<EnterCheckpointInteractionTrigger>.EventCallback(this.OnEnterCheckpointInteractionTrigger));
        this.mPlayerLogic.MyObjectEventDispatcher.Subscribe<ExitCheckpointInteractionTrigger>(new EventDispatcher<ExitCheckpointInteractionTrigger>.EventCallback(this.OnExitCheckpointInteractionTrigger));
    }

    public void OnDestroy()
    {
        // New delegates compare equal to the subscribed ones because C# delegate equality uses
        // target and method.
        this.mPlayerLogic.MyObjectEventDispatcher.Unsubscribe<ExitCheckpointInteractionTrigger>(new EventDispatcher<ExitCheckpointInteractionTrigger>.EventCallback(this.OnExitCheckpointInteractionTrigger));
        this.mPlayerLogic.MyObjectEventDispatcher.Unsubscribe<EnterCheckpointInteractionTrigger>(new EventDispatcher<EnterCheckpointInteractionTrigger>.EventCallback(this.OnEnterCheckpointInteractionTrigger));
    }

    public void StateEnterCheck(CharState sourceCharState, CharState enteringCharState)
    {
        // Starts checkpoint interaction and notifies the current trigger; called from the
        // screw-this state's entry.
        this.mPlayerLogic.MyPlayerLevelCheckpointInteractor.StartInteracting();
        this.mInteractionTrigger.PreInteractionStart();
    }

    public void StateExitCheck(CharState destinationCharState, CharState exitingCharState)
    {
        if (this.mInteractionTrigger)
        {
            this.mInteractionTrigger.PreInteractionStop();
        }
        
        this.mPlayerLogic.MyPlayerLevelCheckpointInteractor.StopInteracting();
    }

    public bool IsUsingScrewThis()
    {
        PlayerState activeState = (PlayerState)this.mPlayerLogic.StateLogic.GetState();
        // True only when the active state carries the screw-this flag and the checkpoint
        // interactor is not interacting.
        return activeState.StateFlags.IsMaskFlagAnySet(StateFlagMask.Flags.IsScrewThis) && (this.mPlayerLogic.MyPlayerLevelCheckpointInteractor.IsInteracting == false);
    }

    public bool TryEnterState()
    {
        if (!(this.mInteractionTrigger == null) && this.mPlayerLogic.InputStore.ScrewThis.isHeld)
        {
            PlayerState currentState = (PlayerState)this.mPlayerLogic.StateLogic.GetNewOrCurrentState();
            // The pending or current state's underwater-swimming flag picks the underwater
            // screw-this state over the regular one.
            if (currentState.StateFlags.IsMaskFlagAnySet(StateFlagMask.Flags.IsUnderwaterSwimming))
            {
                this.mPlayerLogic.StateLogic.SetState(this.mPlayerLogic.States.State2DSwimUnderwaterScrewThis);
            }
            else
            {
                this.mPlayerLogic.StateLogic.SetState(this.mPlayerLogic.States.State2DScrewThisInteraction);
            }


            return true;
        }

        return false;
    }

    private void OnEnterCheckpointInteractionTrigger(EnterCheckpointInteractionTrigger eventParams)
    {
        this.mInteractionTrigger = eventParams.InteractionTrigger;
    }

    private void OnExitCheckpointInteractionTrigger(ExitCheckpointInteractionTrigger eventParams)
    {
        // The pending or current state decides whether to force the player out; the active state
        // separately decides whether to stop the trigger's pre-interaction.
        PlayerState currentState = (PlayerState)this.mPlayerLogic.StateLogic.GetNewOrCurrentState();
        if (currentState.StateFlags.IsMaskFlagAnySet(StateFlagMask.Flags.IsScrewThis))
        {
            PlayerState state = (PlayerState)this.mPlayerLogic.StateLogic.GetState();
            if (state.StateFlags.IsMaskFlagAnySet(StateFlagMask.Flags.IsScrewThis))
            {
                this.mInteractionTrigger.PreInteractionStop();
            }

            this.mPlayerLogic.StateLogic.SetState(state.GetPlayerState2DFallIdleOrMotion());
        }

        // Cleared in every case, so TryEnterState fails until another trigger is entered.
        this.mInteractionTrigger = null;
    }
}
