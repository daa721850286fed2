/*
 * Switches scene fog on or off through the static RenderSettings.fog flag from value and ends
 * immediately.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;

///<summary>Set RenderSettings.fog</summary>
[Category("GarriRo")]
public class SetProperty_RenderSettings_fog : ActionTask{

		public BBParameter<bool> value = new BBParameter<bool>();

		protected override void OnExecute(){
			base.OnExecute();
			RenderSettings.fog = value.value;
			EndAction();
		}
}
