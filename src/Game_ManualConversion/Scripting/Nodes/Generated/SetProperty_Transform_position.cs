/*
 * Graph action that writes a blackboard Vector3 into the agent Transform's world-space position,
 * ignoring the parent's offset, and ends in the same frame.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;


namespace NodeCanvas.Tasks.Actions{

	[Category("AntiScriptos")]
	[Name("Transform : Set Position")]
	public class SetProperty_Transform_position : ActionTask<UnityEngine.Transform>{
		public BBParameter<Vector3> value = new BBParameter<Vector3>();
		protected override void OnExecute(){
			base.OnExecute();
			agent.position = value.value;
			EndAction();
		}
	}
}
