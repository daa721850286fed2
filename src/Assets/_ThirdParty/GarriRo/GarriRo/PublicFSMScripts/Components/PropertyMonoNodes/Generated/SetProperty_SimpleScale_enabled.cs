/*
 * Writes value into the agent SimpleScale component's enabled flag and ends at once, so the toggle
 * happens in a single frame.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;

///<summary>Set SimpleScale.enabled</summary>
[Category("GarriRo")]
public class SetProperty_SimpleScale_enabled : ActionTask<SimpleScale>{

		public BBParameter<bool> value = new BBParameter<bool>();

		protected override void OnExecute(){
			base.OnExecute();
			agent.enabled = value.value;
			EndAction();
		}
}
