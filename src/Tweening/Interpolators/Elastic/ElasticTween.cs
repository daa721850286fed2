/*
 * Elastic easing built from a sine wave whose amplitude shrinks with distance from the settled
 * end. Each branch reaches exactly 0 at its start and 1 at its end. GetInvert swaps In and Out.
 */
using UnityEngine;

public class ElasticTween : TweenInterpolator
{
    public override float GetT( float elapsedTime, float duration, ETweens ease )
    {
        float time = elapsedTime / duration;

        switch( ease )
        {
            case ETweens.OutElastic:
            {
                // The guard avoids dividing by zero at t 0. At t 1 the amplitude factor is 0, so
                // the result is exactly 1.
                if( time == 0.0f )
                    return 0.0f;
                return (0.04f - 0.04f / time) * Mathf.Sin( 25 * time ) + 1.0f;
            }
            case ETweens.InElastic:
            {
                // The guard avoids a zero denominator once time is shifted by 1 below.
                if( time == 1.0f )
                    return 1.0f;
                float temp = 0.04f * time;
                time = time - 1;
                return temp / time * Mathf.Sin( 25 * time );
            }
            case ETweens.InOutElastic:
            {
                // Shifts time to centre on the midpoint. At the start (time -0.5) the factor 0.02
                // - 0.02 gives 0, and at the end (time 0.5) it gives 0 + 1.
                time = time - 0.5f;
                if( time < 0.0f )
                    return (0.02f + 0.01f / time) * Mathf.Sin( 50 * time );
                else
                    return (0.02f - 0.01f / time) * Mathf.Sin( 50 * time ) + 1.0f;
            }
        }
        return 0.0f;
    }

    public override bool IsSuitableEaseType( ETweens easeType )
    {
        return easeType == ETweens.InElastic
            || easeType == ETweens.OutElastic
            || easeType == ETweens.InOutElastic;
    }

    public override ETweens GetInvert( ETweens easeType )
    {
        if( easeType == ETweens.InElastic )
        {
            return ETweens.OutElastic;
        }
        else if( easeType == ETweens.OutElastic )
        {
            return ETweens.InElastic;
        }

        return easeType;
    }
}
