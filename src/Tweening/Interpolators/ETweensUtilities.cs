/*
 * Translates a DOTween Ease into the matching ETweens value, one to one by name for the Linear,
 * Sine, Quad, Cubic, Quart, Elastic and Bounce families. Any Ease value not listed in the switch,
 * such as the Expo, Circ or Back families, comes back as Unset. The GameObject argument is not
 * read.
 */
using System;
using UnityEngine;
using DG.Tweening;
using Object = UnityEngine.Object;

public static class ETweensUtilities
{
    public static ETweens ConvertFromDOTweenEaseType( Ease easeType, GameObject gameObject = null )
    {
        switch( easeType )
        {
            case Ease.Unset:
                return ETweens.Unset;

            case Ease.Linear:
                return ETweens.Linear;

            case Ease.InSine:
                return ETweens.InSine;
            case Ease.OutSine:
                return ETweens.OutSine;
            case Ease.InOutSine:
                return ETweens.InOutSine;

            case Ease.InQuad:
                return ETweens.InQuad;
            case Ease.OutQuad:
                return ETweens.OutQuad;
            case Ease.InOutQuad:
                return ETweens.InOutQuad;

            case Ease.InCubic:
                return ETweens.InCubic;
            case Ease.OutCubic:
                return ETweens.OutCubic;
            case Ease.InOutCubic:
                return ETweens.InOutCubic;

            case Ease.InQuart:
                return ETweens.InQuart;
            case Ease.OutQuart:
                return ETweens.OutQuart;
            case Ease.InOutQuart:
                return ETweens.InOutQuart;

            case Ease.InElastic:
                return ETweens.InElastic;
            case Ease.OutElastic:
                return ETweens.OutElastic;
            case Ease.InOutElastic:
                return ETweens.InOutElastic;

            case Ease.InBounce:
                return ETweens.InBounce;
            case Ease.OutBounce:
                return ETweens.OutBounce;
            case Ease.InOutBounce:
                return ETweens.InOutBounce;

            // DOTween's custom ease marker maps to the interpolator that samples an
            // AnimationCurve.
            case Ease.INTERNAL_Custom:
                return ETweens.AnimationCurve;
        }

        return ETweens.Unset;
    }
}
