/*
 * Forwards one fade request to every ObjectFade in Fadeables, in list order, with the same target
 * alpha and duration. The three-argument form also sets the alpha each fade starts from.
 */
using UnityEngine;
using System.Collections.Generic;

public class FadeableGroup : MonoBehaviour
{
    public List<ObjectFade> Fadeables = new List<ObjectFade>();

    public void StartFadeToAlpha(float alpha, float duration)
    {
        for (int i = 0; i < Fadeables.Count; i++)
        {
            Fadeables[i].StartFadeToAlpha(alpha, duration);
        }
    }

    public void StartFadeToAlpha(float fromAlpha, float toAlpha, float duration)
    {
        for (int i = 0; i < Fadeables.Count; i++)
        {
            Fadeables[i].StartFadeToAlpha(fromAlpha, toAlpha, duration);
        }
    }
}
