/*
 * Overwrites the agent Rigidbody's angularVelocity with value, in radians per second, and ends at
 * once; this replaces the spin rather than adding torque.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;

///<summary>Set Rigidbody.angularVelocity</summary>
[Category("GarriRo")]
public class SetProperty_Rigidbody_angularVelocity : ActionTask<Rigidbody>{

		public BBParameter<Vector3> value = new BBParameter<Vector3>();

		protected override void OnExecute(){
			base.OnExecute();
			agent.angularVelocity = value.value;
			EndAction();
		}
}
