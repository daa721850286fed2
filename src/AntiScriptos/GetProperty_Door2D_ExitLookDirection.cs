/*
 * Graph action that copies the door's ExitLookDirection into the bound Vector3 parameter once per
 * run and then ends successfully.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Category("AntiScriptos")]
public class GetProperty_Door2D_ExitLookDirection : ActionTask<Door2D>
{
	public BBParameter<Vector3> value = new BBParameter<Vector3>();

	public GetProperty_Door2D_ExitLookDirection()
	{
	}

	protected override void OnExecute()
	{
		base.OnExecute();
		value.value = agent.ExitLookDirection;
		EndAction();
	}
}
