/*
 * Reads ChargePreTime from the agent MiniminionDirectionalController into the float parameter
 * value, then ends at once; a later change to ChargePreTime does not update value until this task
 * runs again.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;

///<summary>Get MiniminionDirectionalController.ChargePreTime</summary>
[Category("GarriRo")]
public class GetProperty_MiniminionDirectionalController_ChargePreTime : ActionTask<MiniminionDirectionalController>{

		public BBParameter<float> value = new BBParameter<float>();

		protected override void OnExecute(){
			base.OnExecute();
			value.value = agent.ChargePreTime;
			EndAction();
		}
}
