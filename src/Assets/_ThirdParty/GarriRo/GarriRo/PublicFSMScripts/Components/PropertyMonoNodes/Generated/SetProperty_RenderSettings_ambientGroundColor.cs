/*
 * Sets the static, scene-wide RenderSettings.ambientGroundColor from value and ends immediately;
 * no agent is needed because RenderSettings is global.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;

///<summary>Set RenderSettings.ambientGroundColor</summary>
[Category("GarriRo")]
public class SetProperty_RenderSettings_ambientGroundColor : ActionTask{

		public BBParameter<Color> value = new BBParameter<Color>();

		protected override void OnExecute(){
			base.OnExecute();
			RenderSettings.ambientGroundColor = value.value;
			EndAction();
		}
}
