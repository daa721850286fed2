/*
 * Sets RenderSettings.defaultReflectionMode from value, choosing between Skybox and Custom; in
 * Custom mode the scene uses RenderSettings.customReflection instead of the skybox. Ends at once.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;

///<summary>Set RenderSettings.defaultReflectionMode</summary>
[Category("GarriRo")]
public class SetProperty_RenderSettings_defaultReflectionMode : ActionTask{

		public BBParameter<UnityEngine.Rendering.DefaultReflectionMode> value = new BBParameter<UnityEngine.Rendering.DefaultReflectionMode>();

		protected override void OnExecute(){
			base.OnExecute();
			RenderSettings.defaultReflectionMode = value.value;
			EndAction();
		}
}
