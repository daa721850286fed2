/*
 * Ends the interaction on the InteractionController agent, then finishes at once.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("End Interaction")]
[Category ("Scriptos/Player")]
public class EndInteraction : ActionTask<InteractionController>
{
	protected override string info
	{
		get {
			return "End interaction with " + agentInfo;
		}
	}

	protected override void OnExecute ()
	{
		base.OnExecute ();

		agent.EndInteraction();

		EndAction();
	}
}
