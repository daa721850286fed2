/*
 * Stores the static RenderSettings.fogDensity float in value and ends immediately; the task needs
 * no agent because RenderSettings is global to the scene.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;

///<summary>Get RenderSettings.fogDensity</summary>
[Category("GarriRo")]
public class GetProperty_RenderSettings_fogDensity : ActionTask{

		public BBParameter<float> value = new BBParameter<float>();

		protected override void OnExecute(){
			base.OnExecute();
			value.value = RenderSettings.fogDensity;
			EndAction();
		}
}
