/*
 * Reads the static RenderSettings.fogMode enum into value and ends at once, so a graph can branch
 * on Linear, Exponential or ExponentialSquared fog.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;

///<summary>Get RenderSettings.fogMode</summary>
[Category("GarriRo")]
public class GetProperty_RenderSettings_fogMode : ActionTask{

		public BBParameter<FogMode> value = new BBParameter<FogMode>();

		protected override void OnExecute(){
			base.OnExecute();
			value.value = RenderSettings.fogMode;
			EndAction();
		}
}
