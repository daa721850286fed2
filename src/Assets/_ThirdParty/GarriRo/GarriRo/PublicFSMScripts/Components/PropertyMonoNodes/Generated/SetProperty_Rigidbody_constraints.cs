/*
 * Replaces the agent Rigidbody's constraints flags with value as a whole, so any freeze flags not
 * set in value are cleared. Ends immediately.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;

///<summary>Set Rigidbody.constraints</summary>
[Category("GarriRo")]
public class SetProperty_Rigidbody_constraints : ActionTask<Rigidbody>{

		public BBParameter<RigidbodyConstraints> value = new BBParameter<RigidbodyConstraints>();

		protected override void OnExecute(){
			base.OnExecute();
			agent.constraints = value.value;
			EndAction();
		}
}
