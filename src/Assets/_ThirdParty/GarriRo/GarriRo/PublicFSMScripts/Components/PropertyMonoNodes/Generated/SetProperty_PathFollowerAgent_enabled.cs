/*
 * Writes value into the agent PathFollowerAgent's enabled flag and ends the action in the same
 * frame it started.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;

[Category("GarriRo")]
public class SetProperty_PathFollowerAgent_enabled : ActionTask<PathFollowerAgent>{

	public BBParameter<bool> value = new BBParameter<bool>();

		protected override void OnExecute(){
			base.OnExecute();
			agent.enabled = value.value;
			EndAction();
		}
}
