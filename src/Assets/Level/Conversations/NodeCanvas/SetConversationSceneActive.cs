/*
 * Sends the begin or end conversation event to the owner's graph, then waits for a conversation
 * transition before ending. WaitForTransitionToEnd picks which transition event finishes the
 * action: the ended event when true, the started event when false. InteractionManager's
 * MidConversation flag is raised when activating and lowered only when a deactivation run
 * completes.
 */
using NodeCanvas.Framework;
using NodeCanvas.Framework.Internal;
using ParadoxNotion.Design;
using UnityEngine;

[Name("Activate/Deactivate Conversation Scene"), Category("Scriptos/Conversation")]
public class SetConversationSceneActive : ActionTask<GraphOwner>
{

    public BBParameter<bool> Active;
    public BBParameter<bool> WaitForTransitionToEnd = true;
    public BBParameter<string> ConvoBeginEvent = "CONVO_BEGIN";
    public BBParameter<string> ConvoEndEvent = "CONVO_END";

    /// <summary>
    /// Set after the event is sent and cleared on ending, so transition events that arrive outside
    /// a run are ignored.
    /// </summary>
    private bool waiting;

	protected override string info
    {
        get
        {
            return "Set Conversation Scene Active = "+ Active;
        }
    }

    protected override void OnExecute()
    {
        base.OnExecute();
        EventDispatcher<ConversationTransitionStartedEvent>.Subscribe(OnConversationTransitionStartedEvent);
        EventDispatcher<ConversationTransitionEndedEvent>.Subscribe(OnConversationTransitionEndedEvent);

        if (Active.value)
        {
            agent.SendEvent(ConvoBeginEvent.value);
            InteractionManager.Instance.MidConversation = true;
        }
        else
        {
            agent.SendEvent(ConvoEndEvent.value);
        }

        waiting = true;
    }

    private void OnConversationTransitionStartedEvent(ConversationTransitionStartedEvent ev)
    {
        // Any transition event counts here, whichever conversation raised it.
        if(waiting && !WaitForTransitionToEnd.value)
        {
            EndConversation();
        }
    }

    private void OnConversationTransitionEndedEvent(ConversationTransitionEndedEvent ev)
    {
        if (waiting && WaitForTransitionToEnd.value)
        {
            EndConversation();
        }
    }

    private void EndConversation()
    {
        EndAction();
        waiting = false;

        // An activation run leaves MidConversation true after it ends, and only a later
        // deactivation run clears it.
        if(!Active.value)
        {
            InteractionManager.Instance.MidConversation = false;
        }
    }

    protected override void OnStop()
    {
        EventDispatcher<ConversationTransitionStartedEvent>.Unsubscribe(OnConversationTransitionStartedEvent);
        EventDispatcher<ConversationTransitionEndedEvent>.Unsubscribe(OnConversationTransitionEndedEvent);
        base.OnStop();
    }
}
