using ParadoxNotion.Design;

/// <summary>
/// Apply a scale modifier that will work on all 3 axis to the Player and Player detached Laylee model.
/// </summary>
[Category("Scriptos/Player")]
[Name("Add Player Model Scale Modifier")]
public class AddPlayerModelScaleModifier : PlayerActionTask
{
	public NodeCanvas.Framework.BBParameter<ModelHookID> ModelHookID;
	public NodeCanvas.Framework.BBParameter<ModelTransformScale> ModelTransformScale;

	protected override string info
	{
		get
		{
			return string.Format("Add modifier {0} to {1}", ModelTransformScale, ModelHookID);
		}
	}

	protected override void OnExecute()
	{
		base.OnExecute();

		mPlayerLogic.MyModelTransformScaleOverrider.AddScaleModifier(ModelHookID.value, ModelTransformScale.value);

		// The detached Laylee model has its own overrider, so the same modifier is added there
		// under the same hook to keep both models scaled alike.
		UnityEngine.Animator laylAnimator = mPlayerLogic.MyPlayerLayleeHandler.DetachedLaylee.Animator;
		var modelTransformOverrider = laylAnimator.GetComponentWithAssert<ModelTransformScaleOverrider>();
		modelTransformOverrider.AddScaleModifier(ModelHookID.value, ModelTransformScale.value);

		EndAction();
	}
}
