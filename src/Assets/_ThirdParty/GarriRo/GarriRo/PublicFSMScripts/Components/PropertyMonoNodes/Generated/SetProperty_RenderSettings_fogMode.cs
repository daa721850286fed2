/*
 * Sets the scene's fog mode through the static RenderSettings.fogMode from value and ends
 * immediately, switching between Linear, Exponential and ExponentialSquared.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;

///<summary>Set RenderSettings.fogMode</summary>
[Category("GarriRo")]
public class SetProperty_RenderSettings_fogMode : ActionTask{

		public BBParameter<FogMode> value = new BBParameter<FogMode>();

		protected override void OnExecute(){
			base.OnExecute();
			RenderSettings.fogMode = value.value;
			EndAction();
		}
}
