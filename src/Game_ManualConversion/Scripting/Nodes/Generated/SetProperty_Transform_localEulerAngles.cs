/*
 * Graph action that writes a blackboard Vector3 into the agent Transform's localEulerAngles, so
 * the rotation is relative to the parent, and ends at once.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;


namespace NodeCanvas.Tasks.Actions{

	[Category("AntiScriptos")]
	public class SetProperty_Transform_localEulerAngles : ActionTask<UnityEngine.Transform>{
		public BBParameter<Vector3> value = new BBParameter<Vector3>();
		protected override void OnExecute(){
			base.OnExecute();
			agent.localEulerAngles = value.value;
			EndAction();
		}
	}
}
