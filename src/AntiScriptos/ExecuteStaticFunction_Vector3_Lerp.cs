/*
 * Graph action storing Vector3.Lerp of two vectors in a blackboard variable; t is clamped to 0..1,
 * so a=(0,0,0), b=(10,0,0), t=0.25 gives (2.5,0,0) and t=2 gives b.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Category("AntiScriptos")]
public class ExecuteStaticFunction_Vector3_Lerp : ActionTask
{
	public BBParameter<Vector3> aValue = new BBParameter<Vector3>();

	public BBParameter<Vector3> bValue = new BBParameter<Vector3>();

	public BBParameter<float> tValue = new BBParameter<float>();

	[BlackboardOnly]
	public BBParameter<Vector3> returnValue = new BBParameter<Vector3>();

	public ExecuteStaticFunction_Vector3_Lerp()
	{
	}

	protected override void OnExecute()
	{
		base.OnExecute();
		returnValue.value = Vector3.Lerp(aValue.value, bValue.value, tValue.value);
		EndAction();
	}
}
