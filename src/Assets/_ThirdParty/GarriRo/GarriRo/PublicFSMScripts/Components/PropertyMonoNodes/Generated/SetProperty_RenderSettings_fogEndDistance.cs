/*
 * Sets the static RenderSettings.fogEndDistance from value and ends at once; Linear fog mode uses
 * this distance, together with the start distance.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;

///<summary>Set RenderSettings.fogEndDistance</summary>
[Category("GarriRo")]
public class SetProperty_RenderSettings_fogEndDistance : ActionTask{

		public BBParameter<float> value = new BBParameter<float>();

		protected override void OnExecute(){
			base.OnExecute();
			RenderSettings.fogEndDistance = value.value;
			EndAction();
		}
}
