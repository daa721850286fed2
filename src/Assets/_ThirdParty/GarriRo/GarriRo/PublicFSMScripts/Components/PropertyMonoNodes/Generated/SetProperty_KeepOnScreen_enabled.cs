/*
 * Copies value into the agent KeepOnScreen component's enabled flag and ends immediately, so the
 * toggle happens in a single frame.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;

[Category("GarriRo")]
public class SetProperty_KeepOnScreen_enabled : ActionTask<KeepOnScreen>{

	public BBParameter<bool> value = new BBParameter<bool>();

		protected override void OnExecute(){
			base.OnExecute();
			agent.enabled = value.value;
			EndAction();
		}
}
