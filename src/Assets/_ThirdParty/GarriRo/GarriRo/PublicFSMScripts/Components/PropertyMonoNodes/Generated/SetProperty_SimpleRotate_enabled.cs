/*
 * Sets the agent SimpleRotate component's enabled flag from value and ends immediately; while
 * disabled, Unity no longer calls its Update.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;

///<summary>Set SimpleRotate.enabled</summary>
[Category("GarriRo")]
public class SetProperty_SimpleRotate_enabled : ActionTask<SimpleRotate>{

		public BBParameter<bool> value = new BBParameter<bool>();

		protected override void OnExecute(){
			base.OnExecute();
			agent.enabled = value.value;
			EndAction();
		}
}
