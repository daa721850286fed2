/*
 * Player action that adds the given movement settings override to the player's object surface
 * tracker, then ends immediately.
 */
using ParadoxNotion.Design;

/// <summary>
/// Ask the player to apply the movement override setting.
/// </summary>
[Category("Scriptos/Player")]
[Name("Apply Object Surface Movement Override")]
public class ApplyObjectSurfaceMovementOverride : PlayerActionTask
{
	public NodeCanvas.Framework.BBParameter<ObjectSurfaceMovementSettingsOverride> Override;

	protected override string info
	{
		get
		{
			return string.Format("Apply override {0}", Override);
		}
	}

	protected override void OnExecute()
	{
		base.OnExecute();

		mPlayerLogic.ObjectSurfaceTracker.AddMovementSettingsOverride(Override.value);

		EndAction();
	}
}
