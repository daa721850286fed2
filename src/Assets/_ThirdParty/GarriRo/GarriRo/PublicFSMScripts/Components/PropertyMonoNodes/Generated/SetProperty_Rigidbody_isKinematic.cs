/*
 * Sets the agent Rigidbody's isKinematic flag from value and ends at once; while kinematic, forces
 * and collisions no longer move the body.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;

///<summary>Set Rigidbody.isKinematic</summary>
[Category("GarriRo")]
public class SetProperty_Rigidbody_isKinematic : ActionTask<Rigidbody>{

		public BBParameter<bool> value = new BBParameter<bool>();

		protected override void OnExecute(){
			base.OnExecute();
			agent.isKinematic = value.value;
			EndAction();
		}
}
