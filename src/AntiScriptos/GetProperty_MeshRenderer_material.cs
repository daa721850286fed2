/*
 * Graph action that reads the agent MeshRenderer's material property into the bound Material
 * parameter once per run, then ends.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Category("AntiScriptos")]
public class GetProperty_MeshRenderer_material : ActionTask<MeshRenderer>
{
	public BBParameter<Material> value = new BBParameter<Material>();

	public GetProperty_MeshRenderer_material()
	{
	}

	protected override void OnExecute()
	{
		base.OnExecute();
		value.value = agent.material;
		EndAction();
	}
}
