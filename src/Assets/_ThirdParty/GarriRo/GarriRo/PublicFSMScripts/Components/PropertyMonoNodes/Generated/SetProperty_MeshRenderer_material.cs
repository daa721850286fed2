/*
 * Assigns value to the agent MeshRenderer's material property, the renderer's first material slot,
 * and ends in the same OnExecute call.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;

///<summary>Set MeshRenderer.material</summary>
[Category("GarriRo")]
public class SetProperty_MeshRenderer_material : ActionTask<MeshRenderer>{

		public BBParameter<Material> value = new BBParameter<Material>();

		protected override void OnExecute(){
			base.OnExecute();
			agent.material = value.value;
			EndAction();
		}
}
