/*
 * Reads the agent Transform's world-space position into value and ends immediately; because
 * Vector3 is a struct, value does not follow later movement.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;

///<summary>Get Transform.position</summary>
[Category("GarriRo")]
public class GetProperty_Transform_position : ActionTask<Transform>{

		public BBParameter<Vector3> value = new BBParameter<Vector3>();

		protected override void OnExecute(){
			base.OnExecute();
			value.value = agent.position;
			EndAction();
		}
}
