/*
 * Asks the player to enter the play-anim state that fits its situation, then ends.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Set Player Into Play Anim State")]
[Category ("Scriptos/Player")]
public class SetPlayerIntoPlayAnimState : PlayerActionTask
{
	protected override void OnExecute()
	{
		base.OnExecute();
		mPlayerLogic.MyPlayerAsk.SetAppropriatePlayAnimState();
		EndAction();
	}
}
