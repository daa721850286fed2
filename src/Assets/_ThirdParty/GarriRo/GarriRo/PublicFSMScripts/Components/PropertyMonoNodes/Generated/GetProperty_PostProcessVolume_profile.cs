/*
 * Reads the profile property of the agent PostProcessVolume, from Unity's post-processing package,
 * into value and ends during OnExecute, so value holds whatever profile the volume returned at
 * that moment.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;

///<summary>Get PostProcessVolume.profile</summary>
[Category("GarriRo")]
public class GetProperty_PostProcessVolume_profile : ActionTask<UnityEngine.Rendering.PostProcessing.PostProcessVolume>{

		public BBParameter<UnityEngine.Rendering.PostProcessing.PostProcessProfile> value = new BBParameter<UnityEngine.Rendering.PostProcessing.PostProcessProfile>();

		protected override void OnExecute(){
			base.OnExecute();
			value.value = agent.profile;
			EndAction();
		}
}
