/*
 * Sets the agent ObjectBob component's enabled flag from value and ends immediately; a disabled
 * MonoBehaviour no longer receives Update calls.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;

///<summary>Set ObjectBob.enabled</summary>
[Category("GarriRo")]
public class SetProperty_ObjectBob_enabled : ActionTask<ObjectBob>{

		public BBParameter<bool> value = new BBParameter<bool>();

		protected override void OnExecute(){
			base.OnExecute();
			agent.enabled = value.value;
			EndAction();
		}
}
