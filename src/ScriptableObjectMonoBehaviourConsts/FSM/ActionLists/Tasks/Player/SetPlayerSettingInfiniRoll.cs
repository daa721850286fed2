/*
 * Sets whether holding roll keeps the player rolling, then ends.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Set Player Setting InfiniRoll")]
[Category ("Scriptos/Player")]
public class SetPlayerSettingInfiniRoll : PlayerActionTask
{
	public BBParameter<bool> IsInfiniRoll;

	protected override string info
	{
		get { return "Set Player Setting InfiniRoll = " + IsInfiniRoll; }
	}

	protected override void OnExecute()
	{
		base.OnExecute();
		mPlayerLogic.MyPlayerAsk.SetPlayerSettingHoldingRollMaintainsRolling(IsInfiniRoll.value);
		EndAction();
	}
}
