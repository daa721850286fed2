/*
 * Sets the agent Animator's enabled flag from value and ends immediately; while disabled, the
 * Animator stops evaluating its controller each frame.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;

///<summary>Set Animator.enabled</summary>
[Category("GarriRo")]
public class SetProperty_Animator_enabled : ActionTask<Animator>{

		public BBParameter<bool> value = new BBParameter<bool>();

		protected override void OnExecute(){
			base.OnExecute();
			agent.enabled = value.value;
			EndAction();
		}
}
