/*
 * Passes while the ConversationManager reports a conversation in progress.
 */
using ParadoxNotion.Design;
using UnityEngine;
using NodeCanvas.Framework;

[Name("Is Player Mid Conversation Scene?")]
[Category("Scriptos/Conversation")]
public class IsPlayerMidConversationScene : ConditionTask
{
    protected override bool OnCheck()
    {
        return ConversationManager.instance.IsMidConversation();
    }
}
