/*
 * Writes value to the static RenderSettings.fogStartDistance and ends at once; Linear fog begins
 * at this distance and grows toward fogEndDistance.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;

///<summary>Set RenderSettings.fogStartDistance</summary>
[Category("GarriRo")]
public class SetProperty_RenderSettings_fogStartDistance : ActionTask{

		public BBParameter<float> value = new BBParameter<float>();

		protected override void OnExecute(){
			base.OnExecute();
			RenderSettings.fogStartDistance = value.value;
			EndAction();
		}
}
