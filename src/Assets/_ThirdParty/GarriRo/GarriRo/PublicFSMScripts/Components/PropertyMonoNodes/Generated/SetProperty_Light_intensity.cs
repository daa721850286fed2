/*
 * Sets the agent Light's intensity to the float in value and ends immediately; the value is not
 * clamped before it is assigned.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;

///<summary>Set Light.intensity</summary>
[Category("GarriRo")]
public class SetProperty_Light_intensity : ActionTask<Light>{

		public BBParameter<float> value = new BBParameter<float>();

		protected override void OnExecute(){
			base.OnExecute();
			agent.intensity = value.value;
			EndAction();
		}
}
