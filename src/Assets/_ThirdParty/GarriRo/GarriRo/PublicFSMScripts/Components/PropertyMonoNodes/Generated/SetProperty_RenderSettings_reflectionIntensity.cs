/*
 * Sets the static RenderSettings.reflectionIntensity from the float in value and ends immediately;
 * the value is not clamped before it is assigned.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;

///<summary>Set RenderSettings.reflectionIntensity</summary>
[Category("GarriRo")]
public class SetProperty_RenderSettings_reflectionIntensity : ActionTask{

		public BBParameter<float> value = new BBParameter<float>();

		protected override void OnExecute(){
			base.OnExecute();
			RenderSettings.reflectionIntensity = value.value;
			EndAction();
		}
}
