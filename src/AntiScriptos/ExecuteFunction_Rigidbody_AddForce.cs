/*
 * Graph action that applies the force vector from its parameter to the agent's Rigidbody using the
 * chosen ForceMode, reading both values on each run, then ends.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Category("AntiScriptos")]
public class ExecuteFunction_Rigidbody_AddForce : ActionTask<Rigidbody>
{
	public BBParameter<Vector3> forceValue = new BBParameter<Vector3>();

	public BBParameter<ForceMode> modeValue = new BBParameter<ForceMode>();

	public ExecuteFunction_Rigidbody_AddForce()
	{
	}

	protected override void OnExecute()
	{
		base.OnExecute();
		agent.AddForce(forceValue.value, modeValue.value);
		EndAction();
	}
}
