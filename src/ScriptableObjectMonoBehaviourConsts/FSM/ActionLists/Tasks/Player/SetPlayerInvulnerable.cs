/*
 * Sets whether the player is invulnerable, then ends. AskPlayerSetUseNavMesh also writes this
 * flag.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Set Player Invulnerable")]
[Category ("Scriptos/Player")]
public class SetPlayerInvulnerable : PlayerActionTask
{
	public BBParameter<bool> IsInvulnerable;

	protected override string info
	{
		get { return "Set Player Invulnerable = " + IsInvulnerable; }
	}

	protected override void OnExecute()
	{
		base.OnExecute ();
		mPlayerLogic.MyPlayerAttackable.IsInvulnerable = IsInvulnerable.value;
		EndAction();
	}
}
