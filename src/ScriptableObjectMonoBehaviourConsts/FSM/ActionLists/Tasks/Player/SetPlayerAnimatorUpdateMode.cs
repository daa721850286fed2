/*
 * Sets the update mode of the player's current animator, then ends.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Set Player Animator Update Mode")]
[Category ("Scriptos/Player")]
public class SetPlayerAnimatorUpdateMode : PlayerActionTask
{
	public BBParameter<AnimatorUpdateMode> UpdateMode;

	protected override string info
	{
		get { return "Set Player Animator Update Mode to " + UpdateMode.ToString(); }
	}

	protected override void OnExecute()
	{
		base.OnExecute();
		// Only the animator that is current at this moment is changed.
		mPlayerLogic.MyPlayerXFModels.GetAnimatorCurrent().updateMode = UpdateMode.value;
		EndAction();
	}
}
