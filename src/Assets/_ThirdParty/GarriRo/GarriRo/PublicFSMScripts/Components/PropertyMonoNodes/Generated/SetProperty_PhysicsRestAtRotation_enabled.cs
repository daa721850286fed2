/*
 * Sets the agent PhysicsRestAtRotation component's enabled flag from value and ends at once; while
 * disabled, Unity stops calling its update callbacks.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;

///<summary>Set PhysicsRestAtRotation.enabled</summary>
[Category("GarriRo")]
public class SetProperty_PhysicsRestAtRotation_enabled : ActionTask<PhysicsRestAtRotation>{

		public BBParameter<bool> value = new BBParameter<bool>();

		protected override void OnExecute(){
			base.OnExecute();
			agent.enabled = value.value;
			EndAction();
		}
}
