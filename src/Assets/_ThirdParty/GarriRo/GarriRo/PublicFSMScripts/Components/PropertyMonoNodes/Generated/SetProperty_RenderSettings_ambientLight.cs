/*
 * Writes the Color in value to the static RenderSettings.ambientLight and ends at once; the change
 * applies to the entire active scene.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;

///<summary>Set RenderSettings.ambientLight</summary>
[Category("GarriRo")]
public class SetProperty_RenderSettings_ambientLight : ActionTask{

		public BBParameter<Color> value = new BBParameter<Color>();

		protected override void OnExecute(){
			base.OnExecute();
			RenderSettings.ambientLight = value.value;
			EndAction();
		}
}
