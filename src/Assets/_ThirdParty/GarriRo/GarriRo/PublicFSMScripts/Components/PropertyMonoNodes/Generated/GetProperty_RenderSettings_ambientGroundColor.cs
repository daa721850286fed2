/*
 * Snapshots the static RenderSettings.ambientGroundColor into value and ends at once; Color is a
 * struct, so later scene changes do not flow into value.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;

///<summary>Get RenderSettings.ambientGroundColor</summary>
[Category("GarriRo")]
public class GetProperty_RenderSettings_ambientGroundColor : ActionTask{

		public BBParameter<Color> value = new BBParameter<Color>();

		protected override void OnExecute(){
			base.OnExecute();
			value.value = RenderSettings.ambientGroundColor;
			EndAction();
		}
}
