/*
 * Asks the player to enter the idle state that fits its situation, then ends.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Set Player Into Idle State")]
[Category ("Scriptos/Player")]
public class SetPlayerIntoIdleState : PlayerActionTask
{
	protected override void OnExecute()
	{
		base.OnExecute();
		mPlayerLogic.MyPlayerAsk.SetAppropriateIdleState();
		EndAction();
	}
}
