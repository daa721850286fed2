/*
 * Adjusts the player's squishy-death-disabled count by +1 when IsDisabled is true or by -1 when it
 * is false, then ends.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Set Player Squishy Death Disable")]
[Category ("Scriptos/Player")]
public class SetPlayerSquishyDeathDisable : PlayerActionTask
{
	public BBParameter<bool> IsDisabled;

	protected override string info
	{
		get { return "Player SquishyDeathDisabled Count: " + (IsDisabled.value ? "Add" : "Subtract"); }
	}

	protected override void OnExecute()
	{
		base.OnExecute();
		// Each true run needs a matching false run to bring the count back.
		mPlayerLogic.MyPlayerAsk.SquishyDeathDisabledCountAdd (IsDisabled.value ? 1 : -1);
		EndAction();
	}
}
