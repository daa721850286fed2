/*
 * Resets a named trigger parameter on the agent Animator, clearing any pending trigger, and ends
 * in the same frame.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace NodeCanvas.Tasks.Actions
{

	[Name("Reset Mecanim Trigger")]
	[Category("Mecanim")]
	public class MecanimResetTrigger : ActionTask<Animator> {

		[RequiredField]
		public BBParameter<string> parameter;

		protected override string info{
			get {return "Mec.ResetTrigger " + parameter;}
		}

		protected override void OnExecute(){
			agent.ResetTrigger(parameter.value);
			EndAction();
		}
	}
}
