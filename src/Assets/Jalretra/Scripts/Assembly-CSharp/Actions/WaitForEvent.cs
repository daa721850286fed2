/*
 * Keeps an action running until a custom event whose name matches reaches the graph owner, then
 * ends it.
 */
using UnityEngine;
using ParadoxNotion;
using ParadoxNotion.Design;
using NodeCanvas.Framework;

namespace NodeCanvas.Tasks.Actions{
	[Category("✫ Utility")]
	[Description("Wait for an event to be received")]
	[EventReceiver("OnCustomEvent")]
	public class WaitForEvent : ActionTask<GraphOwner> {

		[RequiredField]
		public BBParameter<string> eventName;

		protected override string info{
			get {return "Wait for event [" + eventName.ToString() + "]";}
		}

		public void OnCustomEvent(ParadoxNotion.EventData receivedEvent){

			// Both names are upper-cased first, so "Door" matches "DOOR"; events that arrive while
			// the task is inactive are ignored.
			if (isActive && receivedEvent.name.ToUpper() == eventName.value.ToUpper()){
				EndAction();
			}
		}
	}
}
