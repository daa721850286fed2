/*
 * Reads the static RenderSettings.ambientLight color into value and ends immediately; no agent is
 * needed because RenderSettings belongs to the active scene.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;

///<summary>Get RenderSettings.ambientLight</summary>
[Category("GarriRo")]
public class GetProperty_RenderSettings_ambientLight : ActionTask{

		public BBParameter<Color> value = new BBParameter<Color>();

		protected override void OnExecute(){
			base.OnExecute();
			value.value = RenderSettings.ambientLight;
			EndAction();
		}
}
