/*
 * Runs a selection-style conversation from the TextData. When it completes, the conversation's
 * itemSelected is written into the value blackboard variable and the action ends. The conversation
 * uses the Conversation priority and does not keep the dialog visible, and stopping the action
 * stops it.
 */
using System.Collections;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using static ConversationManager;

[Name("Show Selection"), Category("Scriptos/Show Selection")]
public class ShowSelection : ActionTask
{

    public BBParameter<TextData> Data;
    public BBParameter<int> value;

    private ConversationManager.Conversation conversationProgress;

    private ActorControllerManager mSpeechAnchorManager;

    protected override string info
    {
        get
        {
            return "Show Selection " + (Data.value == null ? "(null)" : Data.value.name);
        }
    }

    protected override string OnInit()
    {
        // Looked up once, and a missing manager stays null and is passed to StartConversation as
        // is.
        mSpeechAnchorManager = agent.GetComponent<ActorControllerManager>();
        return null;
    }

    protected override void OnExecute()
    {
        base.OnExecute();
        ConversationManager manager = DestroyableMonoBehaviourSingleton<ConversationManager>.instance;
        conversationProgress = manager.StartConversation(Data.value, mSpeechAnchorManager, ConversationManager.Conversation.Progression.Selection, ConversationManager.Conversation.Priority.Conversation, false, null);
        StartCoroutine(WrapCoroutine(conversationProgress));
    }

    private IEnumerator WrapCoroutine(ConversationManager.Conversation _progress)
    {
        yield return _progress;
        // This is written before the isRunning check, so the selection is stored even if the
        // action was stopped in the meantime.
        value.value = _progress.itemSelected;
        if (isRunning)
        {
            EndAction();
        }
    }

    protected override void OnStop()
    {
        if (conversationProgress != null)
        {
            conversationProgress.Stop();
        }
    }
}
