/*
 * Disables or re-enables the player's movement and actions, and optionally the pause menu, then
 * ends.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Ask Disable Player Movement")]
[Category ("Scriptos/Player")]
public class PlayerControlMovement : PlayerActionTask
{
	public BBParameter<bool> MoveEnabled;
	public BBParameter<bool> AndPausing = true;

	protected override string info
	{
		get {
			return "Ask " + (MoveEnabled.value ? "Re-enable" : "Disable") + " Player Movement" + (AndPausing.value ? " and Pausing" : string.Empty);
		}
	}

	protected override void OnExecute()
	{
		base.OnExecute();
		// Both branches stop the player. Enabling drops the disable request first, while disabling
		// stops movement before it registers the request.
		if(MoveEnabled.value)
		{
			mPlayerLogic.UnregisterDisableMovementAndActionsRequest();
			mPlayerLogic.MyPlayerAsk.StopMoving();
		}
		else
		{
			mPlayerLogic.MyPlayerAsk.StopMoving();
			mPlayerLogic.RegisterDisableMovementAndActionsRequest();
		}

		// AndPausing defaults to true, so pausing follows the movement setting unless it is
		// switched off.
		if(AndPausing.value)
		{
			if(MoveEnabled.value)
			{
				PauseMenuControllerBase.EnablePause();
			}
			else
			{
				PauseMenuControllerBase.DisablePause();
			}
		}

		EndAction();
	}
}
