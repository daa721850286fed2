/*
 * Sine easing in, out and in-out over a quarter or half cosine wave. GetInvert swaps In and Out.
 * Any other ease yields 0.
 */
using UnityEngine;

public class SinTween : TweenInterpolator
{
    public override float GetT( float elapsedTime, float duration, ETweens ease )
    {
        float time = elapsedTime / duration;

        switch( ease )
        {
            case ETweens.InSine:
            {
                // One minus a quarter cosine: it starts flat and ends at 1 when t is 1.
                return ( -Mathf.Cos( time * ( Mathf.PI * 0.5f ) ) + 1 );
            }
            case ETweens.OutSine:
            {
                return Mathf.Sin( time * ( Mathf.PI * 0.5f ) );
            }
            case ETweens.InOutSine:
            {
                // Half a cosine wave raised to 0..1. At t 0.5 it gives exactly 0.5.
                return ( -0.5f * ( Mathf.Cos( Mathf.PI * time ) - 1 ) );
            }
        }
        return 0.0f;
    }

    public override bool IsSuitableEaseType( ETweens easeType )
    {
        return easeType == ETweens.InSine
               || easeType == ETweens.OutSine
               || easeType == ETweens.InOutSine;
    }

    public override ETweens GetInvert( ETweens easeType )
    {
        if( easeType == ETweens.InSine )
            return ETweens.OutSine;
        else if( easeType == ETweens.OutSine )
            return ETweens.InSine;

        return easeType;
    }
}
