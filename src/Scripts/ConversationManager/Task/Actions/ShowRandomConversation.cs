/*
 * Picks one TextData from Data at random and plays it as a conversation on the agent's
 * ActorControllerManager, ending once the conversation completes. ExcludeLastChoice is passed to
 * the index selector. The selector is created once per task in OnInit, so any memory it keeps
 * between picks lasts across runs. Stopping the action early stops the conversation.
 */
using System.Collections;
using System.Collections.Generic;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Name("Show Random Conversation"), Category("Scriptos/Show Random Conversation")]
public class ShowRandomConversation : ActionTask
{

    public List<TextData> Data;

    public BBParameter<bool> KeepDialogVisible;
    public BBParameter<bool> ProgressLinesAutomatically;
    public BBParameter<bool> ExcludeLastChoice = true;
    public BBParameter<ConversationManager.Conversation.Priority> priority;
    
    private RandomIndexSelector mRandomHelper;

    private ConversationManager.Conversation conversationProgress;

    private ActorControllerManager mSpeechAnchorManager;

    protected override string info
    {
        get
        {
            return "Show Random Conversation";
        }
    }

    protected override string OnInit()
    {
        mRandomHelper = new RandomIndexSelector();
        mSpeechAnchorManager = agent.GetComponent<ActorControllerManager>();
        return null;
    }

    protected override void OnExecute()
    {
        base.OnExecute();
        // Data must hold at least one entry, since indexing an empty list throws.
        int randomIndex = mRandomHelper.SelectIndex(0, Data.Count, ExcludeLastChoice.value);
        TextData data = Data[randomIndex];
        // Progression follows ProgressLinesAutomatically: Automatic when true, Button otherwise.
        conversationProgress = DestroyableMonoBehaviourSingleton<ConversationManager>.instance.StartConversation(data, mSpeechAnchorManager, ProgressLinesAutomatically.value ? ConversationManager.Conversation.Progression.Automatic : ConversationManager.Conversation.Progression.Button, priority.value, KeepDialogVisible.value, null);
        StartCoroutine(WrapCoroutine(conversationProgress));
    }

    private IEnumerator WrapCoroutine(ConversationManager.Conversation _progress)
    {
        yield return _progress;
        // Skipped when the action was already stopped before the conversation finished.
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
