/*
 * Writes value to the static RenderSettings.ambientEquatorColor, changing it for the whole active
 * scene rather than one object, then ends.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;

///<summary>Set RenderSettings.ambientEquatorColor</summary>
[Category("GarriRo")]
public class SetProperty_RenderSettings_ambientEquatorColor : ActionTask{

		public BBParameter<Color> value = new BBParameter<Color>();

		protected override void OnExecute(){
			base.OnExecute();
			RenderSettings.ambientEquatorColor = value.value;
			EndAction();
		}
}
