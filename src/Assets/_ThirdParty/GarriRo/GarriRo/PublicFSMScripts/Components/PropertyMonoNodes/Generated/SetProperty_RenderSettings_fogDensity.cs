/*
 * Sets the static RenderSettings.fogDensity from value; density matters in the Exponential and
 * ExponentialSquared fog modes. Ends immediately.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;

///<summary>Set RenderSettings.fogDensity</summary>
[Category("GarriRo")]
public class SetProperty_RenderSettings_fogDensity : ActionTask{

		public BBParameter<float> value = new BBParameter<float>();

		protected override void OnExecute(){
			base.OnExecute();
			RenderSettings.fogDensity = value.value;
			EndAction();
		}
}
