/*
 * Quadratic easing in, out and in-out. GetInvert swaps In and Out and leaves InOut unchanged. Any
 * other ease yields 0.
 */
using UnityEngine;

public class QuadTween : TweenInterpolator
{
    public override float GetT( float elapsedTime, float duration, ETweens ease )
    {
        switch( ease )
        {
            case ETweens.InQuad:
            {
                float normalized = elapsedTime / duration;
                return Mathf.Pow( normalized, 2 );
            }
            case ETweens.OutQuad:
            {
                float normalized = elapsedTime / duration;
                normalized--;
                // Out is 1 - (t-1)^2. At t 0.5 that gives 0.75.
                return -( Mathf.Pow( normalized, 2 ) - 1 );
            }
            case ETweens.InOutQuad:
            {
                // Normalises over half the duration, so it runs 0..2. Example: 0.75 of the
                // duration gives 1.5, and the second branch gives -0.5*(0.25 - 2) = 0.875.
                float normalized = elapsedTime / ( duration * 0.5f );
                if( normalized < 1 )
                    return 0.5f * Mathf.Pow( normalized, 2 );

                normalized -= 2;
                return -0.5f * ( Mathf.Pow( normalized, 2 ) - 2 );
            }
        }
        return 0.0f;
    }

    public override bool IsSuitableEaseType( ETweens easeType )
    {
        return easeType == ETweens.InQuad
               || easeType == ETweens.OutQuad
               || easeType == ETweens.InOutQuad;
    }

    public override ETweens GetInvert( ETweens easeType )
    {
        if( easeType == ETweens.InQuad )
        {
            return ETweens.OutQuad;
        }
        else if( easeType == ETweens.OutQuad )
        {
            return ETweens.InQuad;
        }

        return easeType;
    }
}
