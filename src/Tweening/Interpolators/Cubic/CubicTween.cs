/*
 * Cubic easing in, out and in-out. GetInvert swaps In and Out and leaves InOut unchanged. Any
 * other ease yields 0.
 */
using UnityEngine;

public class CubicTween : TweenInterpolator
{
    public override float GetT( float elapsedTime, float duration, ETweens ease )
    {
        switch( ease )
        {
            case ETweens.InCubic:
            {
                float normalized = elapsedTime / duration;
                return Mathf.Pow( normalized, 3 );
            }
            case ETweens.OutCubic:
            {
                float normalized = elapsedTime / duration;
                // Out is (t-1)^3 + 1. At t 0.5 that gives -0.125 + 1 = 0.875.
                normalized--;
                return Mathf.Pow( normalized, 3 ) + 1;
            }
            case ETweens.InOutCubic:
            {
                // Normalises over half the duration, so it runs 0..2. Example: 0.75 of the
                // duration gives 1.5, then -0.5, then 0.5*(-0.125 + 2) = 0.9375.
                float normalized = elapsedTime / ( duration * 0.5f );
                if( normalized < 1 )
                    return 0.5f * Mathf.Pow( normalized, 3 );

                normalized -= 2;
                return 0.5f * ( Mathf.Pow( normalized, 3 ) + 2 );
            }
        }
        return 0.0f;
    }

    public override bool IsSuitableEaseType( ETweens easeType )
    {
        return easeType == ETweens.InCubic
               || easeType == ETweens.OutCubic
               || easeType == ETweens.InOutCubic;
    }

    public override ETweens GetInvert( ETweens easeType )
    {
        if( easeType == ETweens.InCubic )
        {
            return ETweens.OutCubic;
        }
        else if( easeType == ETweens.OutCubic )
        {
            return ETweens.InCubic;
        }
        return easeType;
    }
}
