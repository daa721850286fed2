/*
 * Writes the bool in value to the agent ExpanderAimerController's RestorePosition field and ends
 * immediately, so the flag changes in the frame the state runs it.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;

///<summary>Set ExpanderAimerController.RestorePosition</summary>
[Category("GarriRo")]
public class SetProperty_ExpanderAimerController_RestorePosition : ActionTask<ExpanderAimerController>{

		public BBParameter<bool> value = new BBParameter<bool>();

		protected override void OnExecute(){
			base.OnExecute();
			agent.RestorePosition = value.value;
			EndAction();
		}
}
