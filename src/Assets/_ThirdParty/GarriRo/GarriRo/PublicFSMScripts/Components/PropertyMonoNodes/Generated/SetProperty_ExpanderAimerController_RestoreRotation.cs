/*
 * Writes the bool in value to the agent ExpanderAimerController's RestoreRotation field and ends
 * at once, in the same frame the task starts.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;

///<summary>Set ExpanderAimerController.RestoreRotation</summary>
[Category("GarriRo")]
public class SetProperty_ExpanderAimerController_RestoreRotation : ActionTask<ExpanderAimerController>{

		public BBParameter<bool> value = new BBParameter<bool>();

		protected override void OnExecute(){
			base.OnExecute();
			agent.RestoreRotation = value.value;
			EndAction();
		}
}
