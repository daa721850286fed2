/*
 * Graph action storing Mathf.Sign of the input in a blackboard float; Unity returns 1 for zero or
 * positive input and -1 for negative, so -3.5 gives -1 and 0 gives 1.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Category("AntiScriptos")]
public class ExecuteStaticFunction_Mathf_Sign : ActionTask
{
	public BBParameter<float> fValue = new BBParameter<float>();

	[BlackboardOnly]
	public BBParameter<float> returnValue = new BBParameter<float>();

	public ExecuteStaticFunction_Mathf_Sign()
	{
	}

	protected override void OnExecute()
	{
		base.OnExecute();
		returnValue.value = Mathf.Sign(fValue.value);
		EndAction();
	}
}
