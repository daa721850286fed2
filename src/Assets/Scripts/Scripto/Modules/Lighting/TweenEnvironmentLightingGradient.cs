/*
 * Switches ambient lighting to trilight mode and moves the sky, equator and ground colours to
 * targets. It uses three TweenColor instances that share one TweenParams, each starting from the
 * current RenderSettings colour. With WaitActionFinish set, the task stays running and OnUpdate
 * drives the tweens. Otherwise the task ends at once and a MonoManager update callback keeps
 * driving the colours. That callback removes itself when the sky tween finishes in Absolute mode.
 */
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;
using ParadoxNotion.Services;
using UnityEngine;
using UnityEngine.Rendering;

[Category("Lighting")]
public class TweenEnvironmentLightingGradient : ActionTask
{
    public TweenParams TweenParams;
    public BBParameter<Color> SkyColor =
        new BBParameter<Color>(new Color(0.212f, 0.227f, 0.259f, 1f));

    public BBParameter<Color> EquatorColor =
        new BBParameter<Color>(new Color(0.114f, 0.125f, 0.133f, 1f));

    public BBParameter<Color> GroundColor =
        new BBParameter<Color>(new Color(0.047f, 0.043f, 0.035f, 1f));

    public bool WaitActionFinish = true;

    private TweenColor mSkyTween = new TweenColor();
    private TweenColor mEquatorTween = new TweenColor();
    private TweenColor mGroundTween = new TweenColor();

    protected override string info
    {
        get
        {
            SetOwnerSystem(ownerSystem);

            // The summary says Tween when TotalDuration is positive and Set otherwise, and draws
            // colour swatches with rich-text tags. The delay note appears only when TotalDuration
            // differs from Duration, so Duration 2 with TotalDuration 3 gives "over 2 second(s) (3
            // including delay)."
            return (TweenParams.TotalDuration > 0 ? "Tween" : "Set")
                + " environment lighting gradient to: "
                + "<color=#" + ColorUtility.ToHtmlStringRGBA(SkyColor.value) + ">█</color> "
                + "<color=#" + ColorUtility.ToHtmlStringRGBA(EquatorColor.value) + ">█</color> "
                + "<color=#" + ColorUtility.ToHtmlStringRGBA(GroundColor.value) + ">█</color>"
                + (TweenParams.TotalDuration > 0 ? ("\nover " + TweenParams.Duration + " second(s)" + (TweenParams.TotalDuration == TweenParams.Duration ? string.Empty : (" (" + TweenParams.TotalDuration + " including delay).")))
                : string.Empty);
        }
    }

    protected override void OnExecute()
    {
        // Trilight mode makes Unity light the scene with all three gradient colours set below.
        RenderSettings.ambientMode = AmbientMode.Trilight;

        // Each tween captures the current colour as its start, so a later run begins from wherever
        // the lighting was left.
        mSkyTween.ChangeTweenParameters(RenderSettings.ambientSkyColor, SkyColor.value, TweenParams);
        mEquatorTween.ChangeTweenParameters(RenderSettings.ambientEquatorColor, EquatorColor.value, TweenParams);
        mGroundTween.ChangeTweenParameters(RenderSettings.ambientGroundColor, GroundColor.value, TweenParams);

        if (!WaitActionFinish)
        {
            // When not waiting, the update is handed to MonoManager so the tweening outlives the
            // task, which ends right away.
            MonoManager.AddUpdateMethod(OnCustomUpdate);
            EndAction();
        }
    }

    protected override void OnUpdate()
    {
        OnCustomUpdate();
    }

    private void OnCustomUpdate()
    {
        RenderSettings.ambientSkyColor = mSkyTween.TweenValue();
        RenderSettings.ambientEquatorColor = mEquatorTween.TweenValue();
        RenderSettings.ambientGroundColor = mGroundTween.TweenValue();

        // Completion is checked only in Absolute mode, and only on the sky tween, since the three
        // tweens were started with the same TweenParams.
        if (TweenParams.Mode == ETweenMode.Absolute && !mSkyTween.IsTweening())
        {
            if (WaitActionFinish)
            {
                EndAction(true);
            }
            else
            {
                // Unregisters this method so that MonoManager stops calling it once the tween is
                // done.
                MonoManager.RemoveUpdateMethod(OnCustomUpdate);
            }
        }
    }
}
