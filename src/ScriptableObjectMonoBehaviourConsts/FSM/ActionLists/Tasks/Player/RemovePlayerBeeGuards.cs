/*
 * Clears all of the player's bee-guard armour, then ends.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Remove Player Bee Guards")]
[Category ("Scriptos/Player")]
public class RemovePlayerBeeGuards : PlayerActionTask 
{
	protected override void OnExecute()
	{
		mPlayerLogic.MyPlayerBeeGuardArmour.ClearArmour();
		EndAction();
	}
}
