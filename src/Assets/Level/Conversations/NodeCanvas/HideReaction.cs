/*
 * Hides the reaction on the actor named by actorName through the agent's ActorControllerManager,
 * and always ends in the same frame.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Name("Hide Reaction"), Category("Scriptos/Hide Reaction")]
public class HideReaction : ActionTask
{

	[HideInInspector]
	public string actorName;

	protected override string info
	{
		get
		{
			string actor = actorName;
			string text = "Hide Reaction on " + actor;
			return text;
		}
	}

	protected override void OnExecute() {
		base.OnExecute();

		if (string.IsNullOrEmpty(actorName)) {
			EndAction();
			return;
        }

		string actor = actorName;

		ActorControllerManager actorManager = agent.GetComponent<ActorControllerManager>();
        // Without a manager on the agent nothing is hidden, but the action still ends
        // successfully.
        if (actorManager != null)
        {
			ConversationManager manager = DestroyableMonoBehaviourSingleton<ConversationManager>.instance;
			manager.HideReaction(actor, actorManager);
		}

        EndAction();
	}
}
