/*
 * Graph action that calls Drop on the agent's PlayerThrow with three flags read from its
 * parameters at run time, then ends.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Category("AntiScriptos")]
public class ExecuteFunction_PlayerThrow_Drop : ActionTask<PlayerThrow>
{
	public BBParameter<bool> reenablePickupValue = new BBParameter<bool>();

	public BBParameter<bool> reenablePhysicsValue = new BBParameter<bool>();

	/// <summary>
	/// Unlike the other two flags, which default to false, this one starts as true via the implicit
	/// bool conversion.
	/// </summary>
	public BBParameter<bool> reenableAnimator = true;

	public ExecuteFunction_PlayerThrow_Drop()
	{
	}

	protected override void OnExecute()
	{
		base.OnExecute();
		agent.Drop(reenablePickupValue.value, reenablePhysicsValue.value, reenableAnimator.value);
		EndAction();
	}
}
