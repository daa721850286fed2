/*
 * Sets the agent Rigidbody's useGravity flag from value and ends immediately; with it off, the
 * body falls only when other forces act on it.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;

///<summary>Set Rigidbody.useGravity</summary>
[Category("GarriRo")]
public class SetProperty_Rigidbody_useGravity : ActionTask<Rigidbody>{

		public BBParameter<bool> value = new BBParameter<bool>();

		protected override void OnExecute(){
			base.OnExecute();
			agent.useGravity = value.value;
			EndAction();
		}
}
