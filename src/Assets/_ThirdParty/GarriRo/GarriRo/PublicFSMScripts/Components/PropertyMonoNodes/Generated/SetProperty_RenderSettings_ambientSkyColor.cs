/*
 * Writes value to the static RenderSettings.ambientSkyColor and ends at once; the new color
 * applies scene-wide, not to a single object.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;

///<summary>Set RenderSettings.ambientSkyColor</summary>
[Category("GarriRo")]
public class SetProperty_RenderSettings_ambientSkyColor : ActionTask{

		public BBParameter<Color> value = new BBParameter<Color>();

		protected override void OnExecute(){
			base.OnExecute();
			RenderSettings.ambientSkyColor = value.value;
			EndAction();
		}
}
