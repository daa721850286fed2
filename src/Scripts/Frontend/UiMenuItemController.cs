/*
 * Menu item that, on select, starts an automatic conversation from its dialogue using the
 * ActorControllerManager on the same object, and removes that conversation on deselect. Without a
 * dialogue, both steps are skipped.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UiMenuItemController : UiMenuItemControllerBase
{
	[SerializeField]
	private TextData m_dialogue;

	private ActorControllerManager m_actorControllerManager;

	protected override void Start()
	{
		base.Start();
		// Fetched in Start, so a selection that arrives before Start finds no manager and plays no
		// dialogue.
		m_actorControllerManager = GetComponent<ActorControllerManager>();
	}

	public override void OnSelect(BaseEventData eventData)
	{
		base.OnSelect(eventData);
		if ((bool)m_dialogue && (bool)m_actorControllerManager)
		{
			DestroyableMonoBehaviourSingleton<ConversationManager>.instance.StartConversation(m_dialogue, m_actorControllerManager, ConversationManager.Conversation.Progression.Automatic, ConversationManager.Conversation.Priority.Conversation, false, null);
		}
	}

	public override void OnDeselect(BaseEventData eventData)
	{
		base.OnDeselect(eventData);
		if ((bool)m_dialogue)
		{
			// Runs whether or not a conversation was started, since it only needs the dialogue.
			DestroyableMonoBehaviourSingleton<ConversationManager>.instance.RemoveConversation(m_dialogue);
		}
	}
}
