/*
 * Passes the Force value to an AttractForce on the task's agent, then ends; if the agent has no
 * such component, it just ends.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Attract Player")]
[Category ("Scriptos/Player")]
public class AttractPlayer : PlayerActionTask
{
	public BBParameter<float> Force;

	protected override void OnExecute ()
	{
		base.OnExecute ();

		AttractForce attractForce = agent.GetComponent<AttractForce> ();
		if(attractForce != null)
		{
			attractForce.SetForce (Force.value);
		}

		EndAction();
	}
}
