/*
 * Sets the enabled flag of the agent RigidbodyClampToMaxXDistanceFromTarget component from value
 * and ends the action within OnExecute, in a single frame.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;

///<summary>Set RigidbodyClampToMaxXDistanceFromTarget.enabled</summary>
[Category("GarriRo")]
public class SetProperty_RigidbodyClampToMaxXDistanceFromTarget_enabled : ActionTask<RigidbodyClampToMaxXDistanceFromTarget>{

		public BBParameter<bool> value = new BBParameter<bool>();

		protected override void OnExecute(){
			base.OnExecute();
			agent.enabled = value.value;
			EndAction();
		}
}
