/*
 * Starts a fade on the agent ObjectFade, either in, out, or to an alpha over a duration. The task
 * then finishes at once or stays running through a coroutine until the agent stops fading.
 */
using System.Collections;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Name("FadeObject")]
[Category("Scriptos")]
public class FadeObject : ActionTask<ObjectFade>
{
    public BBParameter<EFadeType> FadeType = EFadeType.FadeOut;
    /// <summary>
    /// DesiredAlpha and Duration are hidden from the default inspector and are only read for
    /// FadeToAlpha.
    /// </summary>
    [HideInInspector] public BBParameter<float> DesiredAlpha;
    [HideInInspector] public BBParameter<float> Duration;
    public BBParameter<bool> WaitForFadeToFinish = false;

    protected override string info
    {
        get
        {
            string final = "Fade " + agent;
            switch (FadeType.value)
            {
                case EFadeType.FadeIn: final += " In"; break;
                default:
                case EFadeType.FadeOut: final += " Out"; break;
                case EFadeType.FadeToAlpha: final += " To Alpha: " + DesiredAlpha; break;
            }
            return final; 
        }
    }

    protected override void OnExecute()
    {
        switch (FadeType.value)
        {
            case EFadeType.FadeIn: agent.StartFadeIn(); break;
            // Any value not matched falls into the FadeOut branch through the stacked default
            // label, the same as in info.
            default:
            case EFadeType.FadeOut: agent.StartFadeOut(); break;
            case EFadeType.FadeToAlpha: agent.StartFadeToAlpha(DesiredAlpha.value, Duration.value); break;
        }

        if (!WaitForFadeToFinish.value)
        {
            EndAction();
        }
        else
        {
            StartCoroutine(WaitForFade());
        }
    }

    /// <summary>
    /// Polls IsFading once per frame, and ends the task on the first frame the agent reports it is
    /// no longer fading.
    /// </summary>
    private IEnumerator WaitForFade()
    {
        while (agent.IsFading())
        {
            yield return null;
        }

        EndAction();
    }

    public enum EFadeType
    {
        FadeIn,
        FadeOut,
        FadeToAlpha
    }
}
