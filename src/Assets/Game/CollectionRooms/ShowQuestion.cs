/*
 * Shows the yes/no question dialog and waits for the player's choice, then sends the Accepted or
 * Declined event named on the blackboard to the graph and ends. The dialog is turned on and the
 * option listener is subscribed in OnExecute. OnStop, which ending the action also reaches, hides
 * the dialog and removes the listener.
 */
using UnityEngine;
using static ConversationManager;
using UnityEngine.Assertions;
using Rewired; using NodeCanvas.Framework;

using NodeCanvas.Framework;
using ParadoxNotion.Design;
[ParadoxNotion.Design.Name("Show Question")]
[ParadoxNotion.Design.Category("Scriptos/Show Question")]
public class ShowQuestion : NodeCanvas.Framework.ActionTask
{
    public NodeCanvas.Framework.BBParameter<string> OptionAccepted;
    public NodeCanvas.Framework.BBParameter<string> OptionDeclined;

    protected override string info
    {
        get
        {
            return "Show Question Yes/No";
        }
    }

    protected override void OnExecute()
    {
        base.OnExecute();
        EventDispatcher<ConversationOptionPicked>.Subscribe(OnConversationOptionPicked);

        QuestionController.instance.EnableDialog(true);
    }
    protected override void OnStop()
    {
        QuestionController.instance.EnableDialog(false);
        EventDispatcher<ConversationOptionPicked>.Unsubscribe(OnConversationOptionPicked);
        base.OnStop();
    }
    public void OnConversationOptionPicked(ConversationOptionPicked ev)
    {
        switch (ev.mOption)
        {
            case Conversation.DialogOption.Accept:
                SendEvent(new ParadoxNotion.EventData(OptionAccepted.value));
                break;
            // Any option other than Accept, including values outside the two named cases, falls
            // through to the declined event.
            case Conversation.DialogOption.Decline:
            default:
                SendEvent(new ParadoxNotion.EventData(OptionDeclined.value));
                break;
        }
        EndAction();
    }
}
