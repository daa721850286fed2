/*
 * Assigns the cubemap in value to the static RenderSettings.customReflection and ends immediately;
 * the assignment affects the whole active scene.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;

///<summary>Set RenderSettings.customReflection</summary>
[Category("GarriRo")]
public class SetProperty_RenderSettings_customReflection : ActionTask{

		public BBParameter<Cubemap> value = new BBParameter<Cubemap>();

		protected override void OnExecute(){
			base.OnExecute();
			RenderSettings.customReflection = value.value;
			EndAction();
		}
}
