/*
 * Removes a given surface-movement settings override from the player's surface tracker, then ends.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Remove Object Surface Movement Override")]
[Category("Scriptos/Player")]
public class RemoveObjectSurfaceMovementOverride : PlayerActionTask
{
	public BBParameter<ObjectSurfaceMovementSettingsOverride> Override;

	protected override string info
	{
		get { return string.Format("Remove override {0}", Override); }
	}

	protected override void OnExecute()
	{
		base.OnExecute();

		mPlayerLogic.ObjectSurfaceTracker.RemoveMovementSettingsOverride(Override.value);

		EndAction();
	}
}
