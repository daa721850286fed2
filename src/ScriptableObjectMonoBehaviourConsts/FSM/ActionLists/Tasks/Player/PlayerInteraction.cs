/*
 * Waits for an interaction to start on its InteractionController agent. When one starts, the task
 * adds itself to InteractionManager's list, and it ends only when SuccessfulInteraction is called.
 */
using System;
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Wait For Interaction")]
[Category ("Scriptos/Player")]
public class PlayerInteraction : ActionTask<InteractionController>
{
	public int Priority;

	protected override string info {
		get {
			return "Wait For Interaction With " + agentInfo;
		}
	}
	
	void OnInteractionStarted(InteractionStartedEvent ev)
	{
		// Events for other controllers are ignored, as are all events when there is no agent.
		if(agent != null && ev.InteractionController == agent)
		{
			InteractionManager.Instance.Interactions.Add(this);
		}
	}

	/// <summary>
	/// OnExecute never ends the task itself, so this is the only way the wait completes.
	/// </summary>
	public void SuccessfulInteraction()
	{
		EndAction ();
	}

	protected override void OnExecute()
	{
		base.OnExecute();
		EventDispatcher<InteractionStartedEvent>.Subscribe(OnInteractionStarted);
	}

	protected override void OnStop()
	{
		EventDispatcher<InteractionStartedEvent>.Unsubscribe(OnInteractionStarted);
		base.OnStop();
	}
}
