/*
 * Assigns the PostProcessProfile in value to the agent PostProcessVolume's profile property and
 * ends within OnExecute; the parameter's reference is assigned as is.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;

///<summary>Set PostProcessVolume.profile</summary>
[Category("GarriRo")]
public class SetProperty_PostProcessVolume_profile : ActionTask<UnityEngine.Rendering.PostProcessing.PostProcessVolume>{

		public BBParameter<UnityEngine.Rendering.PostProcessing.PostProcessProfile> value = new BBParameter<UnityEngine.Rendering.PostProcessing.PostProcessProfile>();

		protected override void OnExecute(){
			base.OnExecute();
			agent.profile = value.value;
			EndAction();
		}
}
