/*
 * Copies the agent MeshRenderer's sharedMaterial reference into value and calls EndAction inside
 * OnExecute, so the task finishes in the frame it starts.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;

///<summary>Get MeshRenderer.sharedMaterial</summary>
[Category("GarriRo")]
public class GetProperty_MeshRenderer_sharedMaterial : ActionTask<MeshRenderer>{

		public BBParameter<Material> value = new BBParameter<Material>();

		protected override void OnExecute(){
			base.OnExecute();
			value.value = agent.sharedMaterial;
			EndAction();
		}
}
