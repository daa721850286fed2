/*
 * Looks up the player's input button for the chosen Rewired action and clears its action override,
 * then ends.
 */
using System;
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Clear Player Input Action Override")]
[Category ("Scriptos/Player")]
public class ClearPlayerInputActionOverride : PlayerActionTask
{
	/// <summary>
	/// The override set by SetPlayerInputActionOverride is looked up by the same kind of ID, so
	/// pass the same original action here.
	/// </summary>
	public BBParameter<RewiredActionID> OriginalAction;

	protected override string info
	{
		get { return string.Format("Clear override for {0}", OriginalAction); }
	}

	protected override void OnExecute ()
	{
		base.OnExecute ();

		InputButton inputButton = mPlayerLogic.InputStore.GetInputButton (OriginalAction.value);
		inputButton.ClearRewiredActionOverride ();

		EndAction();
	}
}
