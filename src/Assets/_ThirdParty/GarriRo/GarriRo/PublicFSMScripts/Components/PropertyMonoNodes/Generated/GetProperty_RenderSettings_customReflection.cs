/*
 * Copies the static RenderSettings.customReflection cubemap reference into value and finishes in
 * the same call; whatever cubemap is currently assigned, including none, is stored as is.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;

///<summary>Get RenderSettings.customReflection</summary>
[Category("GarriRo")]
public class GetProperty_RenderSettings_customReflection : ActionTask{

		public BBParameter<Cubemap> value = new BBParameter<Cubemap>();

		protected override void OnExecute(){
			base.OnExecute();
			value.value = RenderSettings.customReflection;
			EndAction();
		}
}
