/*
 * Runs the standard level entry. StartInteraction either plays EnterLevelAnimFSM with time frozen,
 * or goes straight to completion when the animation is disabled. Completion ends the interaction,
 * enters the level, dispatches EnteringLevelComplete and waits for the next FadeOutEnd. That
 * fade-out unfreezes time and sets player 0's current animator back to Normal update mode at local
 * origin.
 */
using UnityEngine;
using NodeCanvas.StateMachines;
using NodeCanvas.Framework;

[RequireComponent(typeof(LevelEntrance))]
public class LevelEntranceInteractionController : InteractionController
{
    public bool EnableEnterLevelAnim = true;
	public FSMOwner EnterLevelAnimFSM;

    private LevelEntrance mLevelEntrance;
    private TimeMachineStateID mTimeMachineStateID;

    private LevelEntranceEnteringLevelComplete mLevelEntranceEnteringLevelComplete = new LevelEntranceEnteringLevelComplete();

    protected override void Awake()
    {
        base.Awake();
        mLevelEntrance = this.GetComponentWithAssert<LevelEntrance>();
    }

    protected override void OnDestroy()
    {
        EventDispatcher<FadeOutEnd>.Unsubscribe(OnFadeOutEnd);

        // Resetting here releases the freeze if the object is destroyed before the fade ends. The
        // exists check avoids touching a TimeMachine that is already gone.
        if(DestroyableMonoBehaviourSingleton<TimeMachine>.exists)
        {
            DestroyableMonoBehaviourSingleton<TimeMachine>.instance.ResetTime(mTimeMachineStateID);
        }

        base.OnDestroy();
    }

    public override void StartInteraction(PlayerLogic interactor)
    {
        base.StartInteraction(interactor);

        if(EnableEnterLevelAnim)
        {
            EnterLevelAnimFSM.StartBehaviour(LevelEntranceAnimComplete);
            // The returned ID lets ResetTime undo exactly this freeze.
            mTimeMachineStateID = DestroyableMonoBehaviourSingleton<TimeMachine>.instance.FreezeTime(TimeStateFlag.None);
        }
        else
        {
            // Without the animation, no time freeze is requested and completion runs in the same
            // frame.
            LevelEntranceAnimComplete(false);
        }
    }

    public void LevelEntranceAnimComplete(bool fsmComplete)
    {
        EndInteraction();

        mLevelEntrance.EnterLevelEntrance();

        EventDispatcher<LevelEntranceEnteringLevelComplete>.Dispatch(mLevelEntranceEnteringLevelComplete);
        // Subscribed only after entry, so the handler reacts to the fade-out that follows the
        // level load request.
        EventDispatcher<FadeOutEnd>.Subscribe(OnFadeOutEnd);
    }

    private void OnFadeOutEnd(FadeOutEnd ev)
    {
        // ResetTime uses the ID stored when the animation began.
        DestroyableMonoBehaviourSingleton<TimeMachine>.instance.ResetTime(mTimeMachineStateID);

        PlayerLogic player = DestroyableMonoBehaviourSingleton<PlayerManager>.instance.GetPlayer(0);
        player.MyPlayerXFModels.GetAnimatorCurrent().updateMode = AnimatorUpdateMode.Normal;
        player.MyPlayerXFModels.GetAnimatorCurrent().transform.localPosition = Vector3.zero;

        // Removing itself keeps later fade-outs from repeating this cleanup.
        EventDispatcher<FadeOutEnd>.Unsubscribe(OnFadeOutEnd);
    }
}
