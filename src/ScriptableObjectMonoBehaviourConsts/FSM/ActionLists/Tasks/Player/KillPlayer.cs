/*
 * Tells the player to kill itself, then ends at once.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Kill Player")]
[Category ("Scriptos/Player")]
public class KillPlayer : PlayerActionTask
{
	protected override void OnExecute()
	{
		base.OnExecute();
		mPlayerLogic.MyPlayerAsk.KillYourself();
		EndAction();
	}
}
