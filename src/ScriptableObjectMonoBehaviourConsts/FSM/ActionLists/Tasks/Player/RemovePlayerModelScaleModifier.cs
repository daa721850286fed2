/*
 * Removes a scale modifier for one model hook from the player's model and from the detached Laylee
 * model, then ends.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Remove Player Model Scale Modifier")]
[Category("Scriptos/Player")]
public class RemovePlayerModelScaleModifier : PlayerActionTask
{
	public BBParameter<ModelHookID> ModelHookID;
	public BBParameter<ModelTransformScale> ModelTransformScale;

	protected override string info
	{
		get { return string.Format("Remove modifier {0} for transform {1}", ModelTransformScale, ModelHookID); }
	}

	protected override void OnExecute()
	{
		base.OnExecute();

		mPlayerLogic.MyModelTransformScaleOverrider.RemoveScaleModifier(ModelHookID.value, ModelTransformScale.value);

		// The detached Laylee has its own overrider, found on its animator, so the same hook and
		// modifier are removed there as well.
		Animator layleeAnimator = mPlayerLogic.MyPlayerLayleeHandler.DetachedLaylee.Animator;

		ModelTransformScaleOverrider layleeOverrider = layleeAnimator.GetComponentWithAssert<ModelTransformScaleOverrider>();
		layleeOverrider.RemoveScaleModifier(ModelHookID.value, ModelTransformScale.value);

		EndAction();
	}
}
