/*
 * Animates SaveAs from From to To over Duration seconds, shaping progress through an
 * AnimationCurve. With WaitActionToFinish the tween runs in OnUpdate and the action ends when it
 * completes; otherwise it registers its own update with MonoManager, ends immediately and
 * unregisters once the curve reaches its end.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using ParadoxNotion.Services;
using UnityEngine;

[Category("✫ Blackboard")]
public class TweenFloatWithCurve : ActionTask {

	protected override string info {
		get {return "Tween Float "+SaveAs; }}

	[RequiredField]
	public BBParameter<float> From;
	[RequiredField]
	public BBParameter<float> To;

	[RequiredField]
	public BBParameter<float> SaveAs;

	[RequiredField]
	public BBParameter<float> Duration;
	[RequiredField]
	public BBParameter<AnimationCurve> Curve;

    public bool WaitActionToFinish = true;
    private float mCurrentTime;

	protected override void OnExecute()
	{
		mCurrentTime = 0f;

		if (!WaitActionToFinish)
        {
			MonoManager.AddUpdateMethod(OnCustomUpdate);

			EndAction();
		}
    }

    protected override void OnUpdate()
    {
		base.OnUpdate();

		OnCustomUpdate();
	}

	void OnCustomUpdate()
	{
		mCurrentTime += Time.deltaTime;

		// At 0.5 s of a 2 s Duration t is 0.25; t is capped at 1 so the final value uses the
		// curve's end point.
		var t = Mathf.Min(mCurrentTime / Duration.value, 1f);
		SaveAs.value = Mathf.Lerp(From.value, To.value, Curve.value.Evaluate(t));

		if (t >= 1f)
		{
            if (!WaitActionToFinish)
            {
				MonoManager.RemoveUpdateMethod(OnCustomUpdate);
			}
            else
            {
				EndAction();
			}
        }
	}
}
