/*
 * Reads the agent Transform's localEulerAngles, its rotation in degrees relative to its parent,
 * into value; the Vector3 struct is a snapshot, not a live link.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;

///<summary>Get Transform.localEulerAngles</summary>
[Category("GarriRo")]
public class GetProperty_Transform_localEulerAngles : ActionTask<Transform>{

		public BBParameter<Vector3> value = new BBParameter<Vector3>();

		protected override void OnExecute(){
			base.OnExecute();
			value.value = agent.localEulerAngles;
			EndAction();
		}
}
