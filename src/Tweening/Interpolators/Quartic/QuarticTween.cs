/*
 * Quartic easing in, out and in-out. GetInvert swaps In and Out and leaves InOut unchanged. Any
 * other ease yields 0.
 */
using UnityEngine;

public class QuarticTween : TweenInterpolator
{
    public override float GetT( float elapsedTime, float duration, ETweens ease )
    {
        switch( ease )
        {
            case ETweens.InQuart:
            {
                float normalized = elapsedTime / duration;
                return Mathf.Pow( normalized, 4 );
            }
            case ETweens.OutQuart:
            {
                float normalized = elapsedTime / duration;
                normalized--;
                // Out is 1 - (t-1)^4. At t 0.5 that gives 0.9375.
                return -( Mathf.Pow( normalized, 4 ) - 1 );
            }
            case ETweens.InOutQuart:
            {
                // Normalises over half the duration, so it runs 0..2. Example: 0.75 of the
                // duration gives 1.5, and the second branch gives -0.5*(0.0625 - 2) = 0.96875.
                float normalized = elapsedTime / ( duration * 0.5f );
                if( normalized < 1 )
                    return 0.5f * Mathf.Pow( normalized, 4 );

                normalized -= 2;
                return -0.5f * ( Mathf.Pow( normalized, 4 ) - 2 );
            }
        }
        return 0.0f;
    }

    public override bool IsSuitableEaseType( ETweens easeType )
    {
        return easeType == ETweens.InQuart
               || easeType == ETweens.OutQuart
               || easeType == ETweens.InOutQuart;
    }

    public override ETweens GetInvert( ETweens easeType )
    {
        if( easeType == ETweens.InQuart )
        {
            return ETweens.OutQuart;
        }
        else if( easeType == ETweens.OutQuart )
        {
            return ETweens.InQuart;
        }
        return easeType;
    }
}
