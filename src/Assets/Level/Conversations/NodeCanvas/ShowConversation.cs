/*
 * Starts a conversation from the TextData on the agent's ActorControllerManager and ends once the
 * conversation has run its course. Lines advance by themselves or on a button press, depending on
 * ProgressLinesAutomatically. The dialog can be placed in a named UI object's RectTransform. If
 * the action is stopped early, the conversation is stopped too, unless KeepDialogVisible is set.
 */
using System.Collections;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using static ConversationManager;

[Name("Show Conversation"), Category("Scriptos/Show Conversation")]
public class ShowConversation : ActionTask
{

    public BBParameter<TextData> Data;
    public BBParameter<bool> KeepDialogVisible;
    public BBParameter<bool> ProgressLinesAutomatically;
    public BBParameter<string> UseRectTransform;
    public BBParameter<ConversationManager.Conversation.Priority> priority;

    private ConversationManager.Conversation conversationProgress;

    private ActorControllerManager mActorControllerManager;

    protected override string info
    {
        get
        {
            return "Show Conversation " + (Data.value == null ? "(null)" : Data.value.name);
        }
    }

    protected override string OnInit()
    {
        mActorControllerManager = agent.GetComponent<ActorControllerManager>();
        return null;
    }

    protected override void OnExecute()
    {
        base.OnExecute();
        TextData data = Data.value;
        ConversationManager manager = DestroyableMonoBehaviourSingleton<ConversationManager>.instance;
        // When a name is given, the scene object with that name is looked up, and its transform is
        // used only if it is a RectTransform. A missing object and a plain Transform both give
        // null.
        if(UseRectTransform.value != null)
        {
            GameObject container = GameObject.Find(UseRectTransform.value);
            RectTransform rectTransform = container != null ? container.transform as RectTransform : null;
            conversationProgress = manager.StartConversation(data, mActorControllerManager, ProgressLinesAutomatically.value ? ConversationManager.Conversation.Progression.Automatic : ConversationManager.Conversation.Progression.Button, priority.value, KeepDialogVisible.value, rectTransform);
        }
        else
        {
            // The cast gives the null argument the RectTransform type, matching the other branch.
            conversationProgress = manager.StartConversation(data, mActorControllerManager, ProgressLinesAutomatically.value ? ConversationManager.Conversation.Progression.Automatic : ConversationManager.Conversation.Progression.Button, priority.value, KeepDialogVisible.value, (RectTransform)null);
        }
        StartCoroutine(WrapCoroutine(conversationProgress));
    }

    private IEnumerator WrapCoroutine(ConversationManager.Conversation _progress)
    {
        yield return _progress;
        if(isRunning)
        {
            EndAction();
        }
    }

    protected override void OnStop()
    {
        if(conversationProgress != null)
        {
            // With KeepDialogVisible set, the conversation is left running after the action stops.
            if(!KeepDialogVisible.value)
            {
                conversationProgress.Stop();
            }
        }
    }
}
