/*
 * Writes the Color in value to the static RenderSettings.fogColor and ends at once; every camera
 * in the scene sees the change.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;

///<summary>Set RenderSettings.fogColor</summary>
[Category("GarriRo")]
public class SetProperty_RenderSettings_fogColor : ActionTask{

		public BBParameter<Color> value = new BBParameter<Color>();

		protected override void OnExecute(){
			base.OnExecute();
			RenderSettings.fogColor = value.value;
			EndAction();
		}
}
