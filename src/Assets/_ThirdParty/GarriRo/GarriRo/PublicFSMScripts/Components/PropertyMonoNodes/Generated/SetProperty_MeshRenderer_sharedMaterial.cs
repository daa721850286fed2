/*
 * Assigns value to the agent MeshRenderer's sharedMaterial, the renderer's first material slot,
 * and ends at once within OnExecute.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;

///<summary>Set MeshRenderer.sharedMaterial</summary>
[Category("GarriRo")]
public class SetProperty_MeshRenderer_sharedMaterial : ActionTask<MeshRenderer>{

		public BBParameter<Material> value = new BBParameter<Material>();

		protected override void OnExecute(){
			base.OnExecute();
			agent.sharedMaterial = value.value;
			EndAction();
		}
}
