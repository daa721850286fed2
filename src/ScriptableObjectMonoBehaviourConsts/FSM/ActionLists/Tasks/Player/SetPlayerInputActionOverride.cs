/*
 * Sets OverrideAction as the override on the player's input button for OriginalAction, then ends.
 * ClearPlayerInputActionOverride removes the override again.
 */
using System;
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Set Player Input Action Override")]
[Category ("Scriptos/Player")]
public class SetPlayerInputActionOverride : PlayerActionTask
{
	public BBParameter<RewiredActionID> OriginalAction;
	public BBParameter<RewiredActionID> OverrideAction;

	protected override string info
	{
		get { return string.Format("Override {0} with {1}", OriginalAction, OverrideAction); }
	}

	protected override void OnExecute ()
	{
		base.OnExecute ();

		// The button is found by the original action, the same key the clear task uses.
		InputButton inputButton = mPlayerLogic.InputStore.GetInputButton (OriginalAction.value);
		inputButton.SetRewiredActionOverride (OverrideAction.value);

		EndAction();
	}
}
