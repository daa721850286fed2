/*
 * Event with no data that signals initial user interaction has finished, plus a NodeCanvas
 * condition that is true once user discovery has completed.
 */
using UnityEngine;

using ParadoxNotion.Design;
using NodeCanvas.Framework;


public class InitialInteractionCompleteEvent : EventParams 
{
	public InitialInteractionCompleteEvent() {}
}

[Name("Check Initial Interaction Complete Event")]
[Category("Scriptos/Events/UI")]
public class CheckInitialInteractionCompleteEvent : ConditionTask
{
	protected override bool OnCheck()
	{
		return InitialInteractionControllerBase.IsUserDiscoveryComplete;
	}
}
