/*
 * Writes value to the agent Rigidbody's maxAngularVelocity, the cap on its spin in radians per
 * second, and ends in the same call.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;

///<summary>Set Rigidbody.maxAngularVelocity</summary>
[Category("GarriRo")]
public class SetProperty_Rigidbody_maxAngularVelocity : ActionTask<Rigidbody>{

		public BBParameter<float> value = new BBParameter<float>();

		protected override void OnExecute(){
			base.OnExecute();
			agent.maxAngularVelocity = value.value;
			EndAction();
		}
}
