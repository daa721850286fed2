/*
 * Sends DockActivated or DockDeactivated, chosen by Activated, as an event to every FSM owner in
 * the Listeners list, then ends.
 */
using System.Collections.Generic;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

/// <summary>
/// Send a event notification that the battery dock has activated or deactivated
/// </summary>
[Name("Notify Battery Dock Status")]
[Category("Scriptos/Interactive Background")]
public class NotifyBatteryDockStatus : ActionTask
{
	public const string EventDockActivated = "DockActivated";
	public const string EventDockDeactivated = "DockDeactivated";

	public BBParameter<bool> Activated;
	public BBParameter<List<NodeCanvas.StateMachines.FSMOwner>> Listeners;

	protected override string info
	{
		get { return "Notify Battery Dock " + (!Activated.value ? "Deactivated" : "Activated"); }
	}

	protected override void OnExecute()
	{
		List<NodeCanvas.StateMachines.FSMOwner> list = Listeners.value;
		// The count is read once before the loop. An empty list sends nothing, and the action
		// still ends.
		for (int index = 0, listCount = list.Count; index < listCount; ++index)
		{
			list[index].SendEvent(!Activated.value ? EventDockDeactivated : EventDockActivated);
		}
		EndAction();
	}
}
