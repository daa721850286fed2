/*
 * Replaces the agent MeshRenderer's sharedMaterials array with value, setting every slot from the
 * array's length and order, and then ends in the same call.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;

///<summary>Set MeshRenderer.sharedMaterials</summary>
[Category("GarriRo")]
public class SetProperty_MeshRenderer_sharedMaterials : ActionTask<MeshRenderer>{

		public BBParameter<Material[]> value = new BBParameter<Material[]>();

		protected override void OnExecute(){
			base.OnExecute();
			agent.sharedMaterials = value.value;
			EndAction();
		}
}
