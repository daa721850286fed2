/*
 * Declares two data-free events marking a conversation transition's start and end, each with a
 * dispatch node class.
 */
using UnityEngine;
using ParadoxNotion.Design;

/// <summary>
/// Carries no data; listeners only learn that a transition began.
/// </summary>
public class ConversationTransitionStartedEvent : EventParams
{
}

[Name("Dispatch Conversation Transition Started")]
[Category("Scriptos/Event Dispatcher")]
public class DispatchConversationTransitionStarted : DispatchEvent<ConversationTransitionStartedEvent>
{    
}

public class ConversationTransitionEndedEvent : EventParams
{
}

[Name("Dispatch Conversation Transition Ended")]
[Category("Scriptos/Event Dispatcher")]
public class DispatchConversationTransitionEnded : DispatchEvent<ConversationTransitionEndedEvent>
{
}
