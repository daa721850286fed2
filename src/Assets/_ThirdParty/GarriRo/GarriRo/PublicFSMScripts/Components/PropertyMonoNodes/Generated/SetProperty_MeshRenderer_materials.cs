/*
 * Replaces the agent MeshRenderer's whole materials array with value, so the array's length and
 * order decide the slots, and then ends immediately.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;

///<summary>Set MeshRenderer.materials</summary>
[Category("GarriRo")]
public class SetProperty_MeshRenderer_materials : ActionTask<MeshRenderer>{

		public BBParameter<Material[]> value = new BBParameter<Material[]>();

		protected override void OnExecute(){
			base.OnExecute();
			agent.materials = value.value;
			EndAction();
		}
}
