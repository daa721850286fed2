/*
 * Sets the scene's RenderSettings.ambientMode, such as Skybox, Trilight, Flat or Custom, from
 * value; this mode decides which ambient color settings take effect. Ends immediately.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;

///<summary>Set RenderSettings.ambientMode</summary>
[Category("GarriRo")]
public class SetProperty_RenderSettings_ambientMode : ActionTask{

		public BBParameter<UnityEngine.Rendering.AmbientMode> value = new BBParameter<UnityEngine.Rendering.AmbientMode>();

		protected override void OnExecute(){
			base.OnExecute();
			RenderSettings.ambientMode = value.value;
			EndAction();
		}
}
