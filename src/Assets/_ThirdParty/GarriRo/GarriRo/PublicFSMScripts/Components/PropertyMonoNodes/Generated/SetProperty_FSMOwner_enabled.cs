/*
 * Sets the enabled flag of the agent FSMOwner, from NodeCanvas.StateMachines, to value and ends
 * the action within the same OnExecute call.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;
using NodeCanvas.StateMachines;

[Category("GarriRo")]
public class SetProperty_FSMOwner_enabled : ActionTask<FSMOwner>{

	public BBParameter<bool> value = new BBParameter<bool>();

		protected override void OnExecute(){
			base.OnExecute();
			agent.enabled = value.value;
			EndAction();
		}
}
