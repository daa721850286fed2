/*
 * Closes a given conversation and waits for it to complete. With no TextData set, it instead
 * clears the whole conversation queue and ends at once. If the given conversation isn't found, the
 * action also ends immediately.
 */
using System.Collections;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using static ConversationManager;

[Name("Hide Conversation"), Category("Scriptos/Hide Conversation")]
public class HideConversation : ActionTask
{

    public BBParameter<TextData> Data;

    private ConversationManager.Conversation conversationProgress;

    protected override string info
    {
        get
        {
            return "Hide Conversation " + (Data.value == null ? "(all)" : Data.value.name);
        }
    }

    protected override void OnExecute()
    {
        base.OnExecute();
        ConversationManager manager = DestroyableMonoBehaviourSingleton<ConversationManager>.instance;
        TextData data = Data.value;
        if(data != null)
        {
            conversationProgress = manager.FindConversation(data);
            if (conversationProgress != null)
            {
                // Finish asks the conversation to wind down, and the coroutine below ends the
                // action once the yielded conversation lets it resume.
                conversationProgress.Finish();
                StartCoroutine(WrapCoroutine(conversationProgress));
            }
            else
            {
                EndAction();
            }
        }
        else
        {
            manager.ClearConversationQueue();
            EndAction();
        }
    }

    private IEnumerator WrapCoroutine(ConversationManager.Conversation _progress)
    {
        yield return _progress;

        // If the graph has already stopped the action, ending it again is skipped.
        if(isRunning)
        {
            EndAction();
        }
    }

    protected override void OnStop()
    {
        if(conversationProgress != null)
        {
            conversationProgress.Stop();
        }
    }
}
