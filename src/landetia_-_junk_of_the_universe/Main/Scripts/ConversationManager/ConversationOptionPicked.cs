public class ConversationOptionPicked : EventParams
{
    public ConversationManager.Conversation.DialogOption mOption;

    public ConversationOptionPicked(ConversationManager.Conversation.DialogOption option)
    {
        mOption = option;
    }
}
