/*
 * Graph action that turns the agent's SphereCollider on or off from a blackboard bool and ends in
 * the same frame, in Unity's usual enabled sense.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;


namespace NodeCanvas.Tasks.Actions{

	[Category("AntiScriptos")]
	public class SetProperty_SphereCollider_enabled : ActionTask<UnityEngine.SphereCollider>{
		public BBParameter<bool> value = new BBParameter<bool>();
		protected override void OnExecute(){
			base.OnExecute();
			agent.enabled = value.value;
			EndAction();
		}
	}
}
