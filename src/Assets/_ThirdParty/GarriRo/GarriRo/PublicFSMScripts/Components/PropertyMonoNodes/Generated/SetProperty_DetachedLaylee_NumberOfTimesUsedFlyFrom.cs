/*
 * Overwrites the agent DetachedLaylee's NumberOfTimesUsedFlyFrom with the int in value, replacing
 * the old count rather than adding to it, then ends.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;

[Category("GarriRo")]
public class SetProperty_DetachedLaylee_NumberOfTimesUsedFlyFrom : ActionTask<DetachedLaylee>{

	public BBParameter<int> value = new BBParameter<int>();

		protected override void OnExecute(){
			base.OnExecute();
			agent.NumberOfTimesUsedFlyFrom = value.value;
			EndAction();
		}
}
