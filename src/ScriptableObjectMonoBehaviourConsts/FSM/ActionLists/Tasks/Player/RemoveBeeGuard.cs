/*
 * Subtracts Amount (default 1) from the player's bee-guard armour, then ends.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Remove Bee Guard")]
public class RemoveBeeGuard : PlayerActionTask 
{
	public BBParameter<int> Amount = 1;

	protected override void OnExecute()
	{
		base.OnExecute();
		mPlayerLogic.MyPlayerBeeGuardArmour.SubtractFromArmour(Amount.value);
		EndAction();
	}
}
