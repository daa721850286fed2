/*
 * Shows reactionName on the actor named actorName through the agent's ActorControllerManager, or
 * hides that actor's reaction when reactionName is empty, then ends in the same frame.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Name("Show Reaction"), Category("Scriptos/Show Reaction")]
public class ShowReaction : ActionTask
{

	[HideInInspector]
	public string reactionName;
	[HideInInspector]
	public string actorName;

	protected override string info
	{
		get
		{
			string str = reactionName;
			string str2 = actorName;
			// For example, an empty reaction with actor A reads Hide Reaction on A, while reaction
			// B with actor A reads Show Reaction B on A.
			string text = (!string.IsNullOrEmpty(str) ? ("Show Reaction " + str + " on " + str2) : ("Hide Reaction on " + str2));
			return text;
		}
	}

	protected override void OnExecute() {
		base.OnExecute();

		// With no actor named there is nothing to target, so the action just ends.
		if (string.IsNullOrEmpty(actorName)) {
			EndAction();
			return;
        }

		string reaction = reactionName;
		string actor = actorName;

		ActorControllerManager actorManager = agent.GetComponent<ActorControllerManager>();
        if (actorManager != null)
        {

			ConversationManager manager = DestroyableMonoBehaviourSingleton<ConversationManager>.instance;
			if (string.IsNullOrEmpty(reaction))
			{
				manager.HideReaction(actor, actorManager);
			}
			else
			{
				manager.ShowReaction(actor, reaction, actorManager);
			}
		}

        EndAction();
	}
}
