/*
 * Passes Infinite (default true) to the player's bee-guard armour, then ends.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Set Player Infinite Bee Guards")]
[Category ("Scriptos/Player")]
public class SetPlayerMaxBeeGuards : PlayerActionTask 
{
	public bool Infinite = true;

	protected override void OnExecute()
	{
		mPlayerLogic.MyPlayerBeeGuardArmour.SetInfinite(Infinite);
		EndAction();
	}
}
