/*
 * Controls when an object can be interacted with and announces each interaction. CanInteract
 * combines this controller's own flag with checks on the player and on conversation and HUD
 * singletons. StartInteraction clears the flag, stops the player, sends InteractionStartedEvent,
 * and blocks the pause menu for a short time. EndInteraction sends InteractionFinishedEvent and
 * turns the flag back on after a cooldown. Each event goes both to this object's
 * ObjectEventDispatcher and to the global EventDispatcher. The NodeCanvas condition classes at the
 * end react to those global events, and the "With Object" variants react only to one chosen
 * controller.
 */
using UnityEngine;
using System.Collections;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

public class InteractionController : MonoBehaviour
{
    /// <summary>
    /// Cooldown in seconds between EndInteraction and interaction being allowed again. With the
    /// default of 2, CanInteract stays false for 2 seconds after an interaction ends.
    /// </summary>
    public float RepeatInteractionDelay = 2.0f;
    /// <summary>
    /// Seconds that the pause menu stays disabled after StartInteraction.
    /// </summary>
    public float DisablePauseTimeInteractionStart = 1.0f;

    public ObjectEventDispatcher ObjectEventDispatcher;

    public bool InteractionEnabled { get { return mInteractionEnabled; } }

    private bool mInteractionEnabled = true;
    private InteractionStartedEvent mInteractionStartedEvent;
    private InteractionFinishedEvent mInteractionFinishedEvent;
    private Coroutine mEnableAfterDelayCoroutine = null;
    private Coroutine mDisablePauseCoroutine = null;

    protected virtual void Awake()
    {
        // Falls back to the dispatcher on this GameObject when none was assigned.
        // GetComponentWithAssert is expected to flag its absence.
        if(!ObjectEventDispatcher)
        {
            ObjectEventDispatcher = this.GetComponentWithAssert<ObjectEventDispatcher>();
        }
        
        // Both events are built once and reused for every dispatch. Each one carries this
        // controller, so listeners can tell which object sent it.
        mInteractionStartedEvent = new InteractionStartedEvent(this);
        mInteractionFinishedEvent = new InteractionFinishedEvent(this);
    }

    void OnEnable()
    {
        // While the game is paused, enabling leaves the flag and any pending cooldown untouched.
        if(Singleton<PauseController>.instance.IsPaused)
        {
            return;
        }

        // Enabling the component cancels a running cooldown and allows interaction at once.
        if(mEnableAfterDelayCoroutine != null)
        {
            StopCoroutine(mEnableAfterDelayCoroutine);
        }

        mInteractionEnabled = true;
    }

    protected virtual void OnDestroy()
    {
        // The pause-blocking coroutine runs on CoroutineHelper, so it outlives this object. If it
        // is still waiting when this object is destroyed, it is stopped here and pause is turned
        // back on, or pause would stay disabled. The exists check covers the helper already being
        // gone during teardown.
        if (mDisablePauseCoroutine != null)
        {
            if (MonoBehaviourSingleton<CoroutineHelper>.exists)
            {
                MonoBehaviourSingleton<CoroutineHelper>.instance.StopCoroutine(mDisablePauseCoroutine);
            }

            mDisablePauseCoroutine = null;
            PauseMenuControllerBase.EnablePause();
        }
    }

    public bool CanInteract(PlayerLogic interactor)
    {
        // All five conditions must hold. One in progress interaction keeps mInteractionEnabled
        // false until the cooldown after EndInteraction runs out.
        return mInteractionEnabled
               && interactor.MyPlayerAsk.CanInteract()
               && InteractionManager.Instance.MidConversation == false
               && DestroyableMonoBehaviourSingleton<ConversationManager>.instance.IsMidConversation() == false
               && DestroyableMonoBehaviourSingleton<HudSilhouetteController>.instance.IsAnimating == false;
    }

    public virtual void StartInteraction(PlayerLogic interactor)
    {
        // Cancels a cooldown left over from an earlier interaction, so that it cannot set the flag
        // back to true partway through this one.
        if (mEnableAfterDelayCoroutine != null)
        {
            StopCoroutine(mEnableAfterDelayCoroutine);
        }

        mInteractionEnabled = false;
        interactor.MyPlayerAsk.StopMoving();
        // The object-level dispatch comes first, then the global one, which the NodeCanvas
        // conditions below listen to.
        ObjectEventDispatcher.Dispatch(mInteractionStartedEvent);
        EventDispatcher<InteractionStartedEvent>.Dispatch(mInteractionStartedEvent);

        // Started on CoroutineHelper rather than on this component, so deactivating this object
        // cannot cut it off before EnablePause runs.
        mDisablePauseCoroutine = MonoBehaviourSingleton<CoroutineHelper>.instance.StartCoroutine(DisablePauseJustAsInteractionStarts());
    }

    public virtual void EndInteraction()
    {
        ObjectEventDispatcher.Dispatch(mInteractionFinishedEvent);
        EventDispatcher<InteractionFinishedEvent>.Dispatch(mInteractionFinishedEvent);
        // Runs on this component. Example: with RepeatInteractionDelay 2, the flag turns true 2
        // seconds after this call, unless OnEnable or StartInteraction stops it first.
        mEnableAfterDelayCoroutine = StartCoroutine(EnableInteractionAfterDelay());
    }

    private IEnumerator DisablePauseJustAsInteractionStarts()
    {
        PauseMenuControllerBase.DisablePause();

        yield return Yielders.Seconds(DisablePauseTimeInteractionStart);

        PauseMenuControllerBase.EnablePause();

        // Cleared so that OnDestroy does not call EnablePause a second time.
        mDisablePauseCoroutine = null;

        yield break;
    }

    private IEnumerator EnableInteractionAfterDelay()
    {
        yield return Yielders.Seconds(RepeatInteractionDelay);
        mInteractionEnabled = true;
    }
}

public class InteractionStartedEvent : EventParams
{
    public InteractionController InteractionController;

    public InteractionStartedEvent() {}

    public InteractionStartedEvent(InteractionController interactionController)
    {
        InteractionController = interactionController;
    }
}

public class InteractionFinishedEvent : EventParams
{
    public InteractionController InteractionController;

    public InteractionFinishedEvent() { }

    public InteractionFinishedEvent(InteractionController interactionController)
    {
        InteractionController = interactionController;
    }
}

[Name("Check Interaction Start")]
[Category("Scriptos/Event Dispatcher")]
public class CheckInteractionStartEvent : CheckEventDispatcherEvent<InteractionStartedEvent> { }

[Name("Check Interaction Finished")]
[Category("Scriptos/Event Dispatcher")]
public class CheckInteractionFinishEvent : CheckEventDispatcherEvent<InteractionFinishedEvent> { }

/// <summary>
/// Condition that fires only for started events whose sender matches the controller bound in its
/// parameter. An unbound parameter (isNull) means it never fires.
/// </summary>
[Name("Check Interaction With Object Start")]
[Category("Scriptos/Event Dispatcher")]
public class CheckInteractionWithObjectStartEvent : CheckEventDispatcherEvent<InteractionStartedEvent>
{
    public BBParameter<InteractionController> InteractionController;

    protected override string info
    {
        // Label shown for this condition in the graph editor.
        get { return "Check Interaction With "  + InteractionController + " Start"; }
    }

    protected override void OnEvent(InteractionStartedEvent ev)
    {
        if (!InteractionController.isNull && InteractionController.value == ev.InteractionController)
        {
            base.OnEvent(ev);
        }       
    }
}

/// <summary>
/// Counterpart of the start condition for finished events, with the same matching rule.
/// </summary>
[Name("Check Interaction With Object Finished")]
[Category("Scriptos/Event Dispatcher")]
public class CheckInteractionWithObjectFinishEvent : CheckEventDispatcherEvent<InteractionFinishedEvent>
{
    public BBParameter<InteractionController> InteractionController;

    protected override string info
    {
        get { return "Check Interaction With " + InteractionController + " Finish"; }
    }

    protected override void OnEvent(InteractionFinishedEvent ev)
    {
        if (!InteractionController.isNull && InteractionController.value == ev.InteractionController)
        {
            base.OnEvent(ev);
        }
    }
}
