/*
 * Chooses one of two effect prefabs using the IsUnderwater flag and stores it on the agent
 * BreakableObject; the action then ends in the same call.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;

[Category("GarriRo")]
public class SetProperty_BreakableObject_FX : ActionTask<BreakableObject>{

	public BBParameter<GameObject> NormalFX = new BBParameter<GameObject>();
	public BBParameter<GameObject> WaterFX = new BBParameter<GameObject>();
	public BBParameter<bool> IsUnderwater = new BBParameter<bool>();
		protected override void OnExecute(){
			base.OnExecute();

			// IsUnderwater false assigns NormalFX and true assigns WaterFX, so the unchosen
			// parameter has no effect.
			agent.BreakParticleEffectPrefab = !IsUnderwater.value ? NormalFX.value : WaterFX.value;
			EndAction();
		}
}
