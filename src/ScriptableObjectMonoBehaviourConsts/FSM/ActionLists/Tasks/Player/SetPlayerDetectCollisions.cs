/*
 * Turns collision detection on the player's rigidbody on or off, then ends.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category ("Scriptos/Player")]
public class SetPlayerDetectCollisions : PlayerActionTask
{
	public BBParameter<bool> Detect;

	protected override string info
	{
		get { return "Set Player Detect Collisions = " + Detect; }
	}

	protected override void OnExecute()
	{
		if (Detect.value)
		{
			mPlayerLogic.MyRigidbody.detectCollisions = true;
		}
		else
		{
			mPlayerLogic.MyRigidbody.detectCollisions = false;
		}

		// Here the base OnExecute runs after the rigidbody has been changed.
		base.OnExecute();
		EndAction();
	}
}
