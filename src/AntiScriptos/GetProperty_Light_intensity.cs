/*
 * Graph action that copies the agent Light's current intensity into the bound float parameter once
 * per run, then ends.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Category("AntiScriptos")]
public class GetProperty_Light_intensity : ActionTask<Light>
{
	public BBParameter<float> value = new BBParameter<float>();

	public GetProperty_Light_intensity()
	{
	}

	protected override void OnExecute()
	{
		base.OnExecute();
		value.value = agent.intensity;
		EndAction();
	}
}
