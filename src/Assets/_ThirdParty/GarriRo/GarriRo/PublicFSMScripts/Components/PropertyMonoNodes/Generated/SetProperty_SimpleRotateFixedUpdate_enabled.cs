/*
 * Copies value into the agent SimpleRotateFixedUpdate component's enabled flag and ends at once; a
 * disabled MonoBehaviour stops receiving FixedUpdate calls.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;

///<summary>Set SimpleRotateFixedUpdate.enabled</summary>
[Category("GarriRo")]
public class SetProperty_SimpleRotateFixedUpdate_enabled : ActionTask<SimpleRotateFixedUpdate>{

		public BBParameter<bool> value = new BBParameter<bool>();

		protected override void OnExecute(){
			base.OnExecute();
			agent.enabled = value.value;
			EndAction();
		}
}
