/*
 * Turns the agent BoxCollider on or off from value and ends at once; a disabled collider takes no
 * part in collisions or trigger events.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;

[Category("GarriRo")]
public class SetProperty_BoxCollider_enabled : ActionTask<BoxCollider>{

	public BBParameter<bool> value = new BBParameter<bool>();

		protected override void OnExecute(){
			base.OnExecute();
			agent.enabled = value.value;
			EndAction();
		}
}
