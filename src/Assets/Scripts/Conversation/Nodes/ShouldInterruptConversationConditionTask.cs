using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Should Interrupt Conversation?")]
[Category("Scriptos/Conversation")]
public class ShouldInterruptConversation : ConditionTask
{
    /// <summary>
    /// Priority of the conversation that wants to start; ConversationManager decides whether it is
    /// blocked.
    /// </summary>
    public BBParameter<ConversationManager.Conversation.Priority> priority;

    protected override bool OnCheck()
    {
        // Only interrupt if we're NOT currently blocked, i.e. we're free for an interrup
        return !ConversationManager.instance.IsConversationBlocked(priority.value);
    }
}
